/*
 * Each time the object is enabled, it hides the listed objects when Config.coopQuestEnable is true
 * and shows them when it is false; a null list is skipped.
 */
using System.Collections.Generic;
using UnityEngine;
using Beltelio.Scene;

public class ActiveOnCoopQuestDisable : BaseScript
{
    [SerializeField] private List<GameObject> targetObjectList;

    public override void OnEnable()
    {
        base.OnEnable();

        if( targetObjectList != null )
        {
            targetObjectList.ForEach( aObj => aObj.SetActive( !Config.coopQuestEnable ) );
        }
    }
}
