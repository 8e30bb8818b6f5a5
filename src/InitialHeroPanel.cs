/*
 * Character card used on the initial hero selection page. It shows one hero's full texture and the
 * effect for that hero's attribute, and reports clicks through the onClick callback. It tweens
 * itself between three layouts: default, selected and hidden. Each layout change runs four
 * parallel 0.2-second linear tweens, over the content, the texture base, the effect page and the
 * name plate.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Beltelio.Scene;

/// <summary>
/// 初期化するためのキャラクターカード用コンポーネント
/// </summary>
public class InitialHeroPanel : BaseScript
{
	/// <summary>
	/// キャラクターを構成するオブジェクト。展開するために使います
	/// </summary>
	[SerializeField] GameObject content;
	
	/// <summary>
	/// キャラクター用
	/// </summary>
	[SerializeField] UITexture heroTexture;
	
	/// <summary>
	/// キャラクター用
	/// </summary>
	[SerializeField] GameObject heroTextureBase;

	/// <summary>
	/// 名前の額
	/// </summary>
	[SerializeField] GameObject namePlateObj;
	
	/// <summary>
	///	属性ごとのエフェクト
	/// </summary>
	[SerializeField] GameObject effectPage;
	[SerializeField] List<GameObject> effectList;

	/// <summary>
	///	キャラクターの収まる位置
	/// </summary>
	[SerializeField] GameObject hiddenCharacterPositionObj;

	/// <summary>
	/// 主役になった時の名前の額の位置
	/// </summary>
	[SerializeField] GameObject selectedNamePlatePositionObj;
	
	/// <summary>
	/// クリックされた時に発生するコールバック
	/// </summary>
	public System.Action<InitialHeroPanel> onClick;

	/// <summary>
	/// キャラクターIDを取得する
	/// </summary>
	public int heroId {
		get;
		private set;
	}

	#region 初期化

	/// <summary>
	/// キャラクターIDを初期化する
	/// </summary>
	public void SetHeroId (int heroId)
	{
		this.heroId = heroId;
		heroTexture.SetHeroFullTexture (heroId);
		
		effectPage.SetActive (true);
		// Attribute values 1 to 5 map to effectList entries 0 to 4, so the list needs at least
		// five entries. For example, attribute 3 enables effectList[2] and disables the other
		// four.
		for (int i = 1; i <= 5; i++) {
			bool isActive =  i == (int)MasterDataManager.instance.GetDataById<Niku.Models.Data.HeroData> (heroId).heroAttribute;
			effectList [i - 1].SetActive (isActive);
		}
	}

	#endregion
	#region ユーザー操作
	
	/// <summary>
	/// 候補が選択されたような表現にする
	/// </summary>
	public void SetSelected (System.Action onFinish)
	{
		// Moving the content by the negative of the panel's own local position brings the card to
		// its parent's origin. For example, a panel at (200,0,0) slides its content to (-200,0,0).
		// The texture base is also scaled up to 1.2.
		MoveTransForm (-transform.localPosition, Vector3.one * 1.2f, selectedNamePlatePositionObj.transform.localPosition);
		
		// The 0.2-second wait equals the tween duration in MoveTransForm, so onFinish runs when
		// the move has had time to end.
		StartCoroutine (WaitAndCall (0.2f, () => {
			onFinish.Call();
		}));
	}

	/// <summary>
	/// デフォルトの見た目にする
	/// </summary>
	public void SetDefault ()
	{
		MoveTransForm (Vector3.zero, Vector3.one, Vector3.zero);
	}

	/// <summary>
	/// 隠れた非表示にする
	/// </summary>
	public void SetHideen ()
	{
		MoveTransForm (hiddenCharacterPositionObj.transform.localPosition, Vector3.one, Vector3.zero);
	}

	void MoveTransForm (Vector3 charPos, Vector3 charScale, Vector3 namePlatePos)
	{
		float duration = 0.2f;
		
		HOTween.To (content.transform, duration, new TweenParms ().Prop ("localPosition", charPos).Ease (EaseType.Linear));
		HOTween.To (heroTextureBase.transform, duration, new TweenParms ().Prop ("localScale", charScale).Ease (EaseType.Linear));
		HOTween.To (effectPage.transform, duration, new TweenParms ().Prop ("localPosition", charPos).Ease (EaseType.Linear));
		HOTween.To (namePlateObj.transform, duration, new TweenParms ().Prop ("localPosition", namePlatePos).Ease (EaseType.Linear));
	}

	#endregion
	#region UI callback
	
	/// <summary>
	/// UI Viewを押した時の反応
	/// </summary>
	public void OnClick ()
	{
		Debug.Log (name + "#OnClick -in-");
		
		onClick.Call (this);
	}

	#endregion
}
