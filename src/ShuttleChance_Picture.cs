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
        targetChr = targetStatus;
        bd.Initialize(targetStatus,false);
	}

	/// <summary>
	/// The character this picture was taken of, set by setPicture.
	/// </summary>
	public ChrStatus targetChr { get; private set; }
}
