/*
 * Switches between the normal and gold object sets for the draw's decision effect; each call sets
 * the two lists to opposite active states.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaEffectTypeController : MonoBehaviour
{

        [SerializeField]
        List<GameObject> normalObjectList;
        [SerializeField]
        List<GameObject> goldObjectList;

        public void SetDecisionEffect(bool isDecisionEffect)
        {
            normalObjectList.ForEach(aObj =>
            {
                    aObj.SetActive(!isDecisionEffect);
            });
            goldObjectList.ForEach(aObj =>
            {
                    aObj.SetActive(isDecisionEffect);
            });
        }
}
