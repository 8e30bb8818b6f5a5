/*
 * Component with an inspector-assigned scale object and a status-setting entry point.
 */
using UnityEngine;

public class AshuraGyoraiEffect : MonoBehaviour
{
    [SerializeField]
    private GameObject scaleObj;

    public void SetChrStatus( ChrStatus myStatus )
    {
    }
}
