using UnityEngine;

public class ShuttleChance_Picture : MonoBehaviour {

    [SerializeField]
    private CommonBodyDouble    bd;
    [SerializeField]
    public UIPanel              clippingPanel;
    [SerializeField]
    public UIPanel              framePanel;

	/// <summary>
	/// Passes false as the second argument to bd.Initialize.
	/// </summary>
	public void setPicture( ChrStatus targetStatus ) {
        bd.Initialize(targetStatus,false);
	}

}
