/*
 * Shows a loading screen with an optional background, two progress gauges and a text label, opened
 * and closed with 0.5 s panel fades. Awake looks up the children and clears the gauges and text.
 * OnOpenUI and OnCloseUI wait while FadeExecF is set, so only one fade runs at a time. FadeStatusF
 * records whether the screen is open, so a repeated open or close skips its fade. OnOpenUI hides
 * all progress elements each time, so callers show them afterwards with the Show methods.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Now loading.
/// </summary>
public class UISystemNowLoading : UIBase
{
	/// <summary>
	/// NonSerialized keeps these runtime flags out of Unity's serialized inspector data.
	/// </summary>
	[NonSerialized]
	public bool		FadeExecF;		// フェード実行中フラグ
	[NonSerialized]
	public bool		FadeStatusF;	// フェードステータスフラグ(true:open false:close)
	[NonSerialized]
	public bool		ShowBG = true;

	//----------------------------------
	// Unityコンポーネント
	//----------------------------------
	UISprite	BackGround;
	UISprite	ProgressMainBase;
	UISprite	ProgressMainGuage;
	UISprite	ProgressSubBase;
	UISprite	ProgressSubGuage;
	UILabel		ProgressLabel;




	#region MonoBehaviour

	protected override void Awake()
	{
		base.Awake();

		TryGetChildComponent<UISprite>( "BackGround", out BackGround );
		TryGetChildComponent<UISprite>( "Layer2/ProgressMain/Base", out ProgressMainBase );
		TryGetChildComponent<UISprite>( "Layer2/ProgressMain/Guage", out ProgressMainGuage );
		TryGetChildComponent<UISprite>( "Layer2/ProgressSub/Base", out ProgressSubBase );
		TryGetChildComponent<UISprite>( "Layer2/ProgressSub/Guage", out ProgressSubGuage );
		TryGetChildComponent<UILabel>( "Layer2/ProgressLabel", out ProgressLabel );

		// Both gauges start empty and the label starts blank.
		ProgressMainGuage.fillAmount = 0.0f;
		ProgressSubGuage.fillAmount = 0.0f;
		ProgressLabel.text = string.Empty;
	}

	protected override void Start()
	{
		base.Start();
	}

	

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
	}

	protected override void LateUpdate()
	{
	}

	protected override void OnEnable()
	{
	}
	protected override void OnDisable()
	{
	}

	protected override void OnDestroy()
	{
	}

	public override void Hide()
	{
		base.Hide();
	}
	public override void Show()
	{
		base.Show();
	}

	#endregion

	public void ShowMainProgress()
	{
		ProgressMainBase.enabled = true;
		ProgressMainGuage.enabled = true;
	}

	public void ShowSubProgress()
	{
		ProgressSubBase.enabled = true;
		ProgressSubGuage.enabled = true;
	}

	public void ShowMSGProgress()
	{
		ProgressLabel.enabled = true;
	}

	public void HideMainProgress()
	{
		ProgressMainBase.enabled = false;
		ProgressMainGuage.enabled = false;
	}

	public void HideSubProgress()
	{
		ProgressSubBase.enabled = false;
		ProgressSubGuage.enabled = false;
	}

	public void HideMSGProgress()
	{
		ProgressLabel.enabled = false;
	}

	public void UpdateMainProgress(float value)
	{
		// The value becomes the sprite's fill fraction, so 0.5 shows half of the main gauge.
		ProgressMainGuage.fillAmount = value;
	}

	public void UpdateSubProgress(float value)
	{
		ProgressSubGuage.fillAmount = value;
	}

	public void UpdateProgressMSG(string _msg)
	{
		ProgressLabel.text = _msg;
	}


	/// <summary>
	/// Open UI.
	/// </summary>
	public override IEnumerator OnOpenUI()
	{
		// Waits for any fade in progress, then claims FadeExecF so a close cannot run until this
		// open finishes.
		while(FadeExecF)
		{
			yield return 0;
		}
		FadeExecF = true;

		Show();

		if( ShowBG ){//瞬き防止
			BackGround.enabled = true;
		}
		else{
			BackGround.enabled = false;
		}
		HideMainProgress();
		HideSubProgress();
		ProgressLabel.enabled = false;

		// When the screen is already open, the fade is skipped and only the elements are reset.
		if( FadeStatusF != true ){

			//ここからフェードイン
			g_Panel.alpha = 0.0f;
			// Each frame adds deltaTime/0.5 to alpha, reaching 1 after about 0.5 s.
			while (g_Panel.alpha < 1.0f)
			{
				g_Panel.alpha += Time.deltaTime / 0.5f;
				if (g_Panel.alpha >= 1.0f)
				{
					g_Panel.alpha = 1.0f;
				}
				yield return 0;
			}
		}
		
		FadeStatusF = true;
		FadeExecF = false;
	}

	/// <summary>
	/// Close UI.
	/// </summary>
	public override IEnumerator OnCloseUI()
	{
		while(FadeExecF)
		{
			yield return 0;
		}
		FadeExecF = true;

		if( ShowBG ){//瞬き防止
			BackGround.enabled = true;
		}
		else{
			BackGround.enabled = false;
		}

		// The screen fades out only if it is currently open; otherwise it is just hidden.
		if( FadeStatusF )
		{
			g_Panel.alpha = 1.0f;
			while (g_Panel.alpha > 0.0f)
			{
				g_Panel.alpha -= Time.deltaTime / 0.5f;
				if (g_Panel.alpha <= 0.0f)
				{
					g_Panel.alpha = 0.0f;
				}
				yield return 0;
			}
		}

		// Marks the screen closed and releases the fade lock so a waiting open can proceed.
		Hide();
		FadeStatusF = false;
		FadeExecF = false;

	}
}
