/*
 * Shows or hides claw-scar objects, which are picked by index through the enum. On enable it hides
 * every scar.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class DinosaurFootNailClaw: MonoBehaviour {

	/// <summary>
	/// Values index G_ClawObj, so the list must hold objects in this order and at least CNT of
	/// them.
	/// </summary>
	public enum ANMTYPE : int
	{
		CLAW_RT = 0,
		CLAW_LT,

		CNT,
	};

	//傷痕
	[ SerializeField ] private List< GameObject > G_ClawObj;
	
	void OnEnable()
	{
		SetupObjects();
	}

	//-- Methods --
	private void SetupObjects()
	{
		foreach( GameObject o in G_ClawObj )
		{	o.gameObject.SetActive( false );  }
	}

	public void SetClawDisp( ANMTYPE _type, bool _mode )
	{
		G_ClawObj[ (int)_type ].SetActive( _mode );
	}
}
