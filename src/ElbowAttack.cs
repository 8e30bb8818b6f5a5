/*
 * Shows either a left or a right elbow image. Start hides both and raises InitFlg, and
 * ElbowObjSwitch, run as a coroutine, waits in fixed-update steps until that flag is set, so a
 * switch requested before Start is not undone by the reset.
 */
using System.Collections;
using NORVIRIX;
using UnityEngine;
	
public class ElbowAttack : MonoBehaviour 
{
	[SerializeField]
	private				GameObject		ElbowRightObj;
	[SerializeField]
	private				GameObject		ElbowLeftObj;
	//--------- private
	private				bool			InitFlg;
	
	void Awake()
	{
	}
	
	void Start()
	{
		this.Initialize();
	}
	
	/*
	 * Init
	 */
	private bool Initialize()
	{
		// Flag Reset
		InitFlg = false;
		
		// Reset Setting
		ElbowRightObj.SetActive( false );
		ElbowLeftObj.SetActive( false );
		
		// Flag UP
		InitFlg = true;
		
		return InitFlg;
	}
	
	/*
	 * Elbow画像の切り替え[ 左真ん中下 / 右真ん中下 ]
	 */		
	public IEnumerator ElbowObjSwitch( bool _leftflg )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		while( !InitFlg )
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		if( _leftflg )
		{
			ElbowRightObj.SetActive( false );
			ElbowLeftObj.SetActive( true );
		}
		else
		{
			ElbowRightObj.SetActive( true );
			ElbowLeftObj.SetActive( false );
		}
	}
}
