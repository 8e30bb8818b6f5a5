/*
 * A single shared panel that lays out up to five SDChara slots as a group picture and can fade
 * them out. SetupPhoto resets the panel's alpha and render queue, then puts slot ii at the offset
 * from the table row chosen by the list size. SetFadeOut later drives alpha to zero, and
 * PhotoCharaON and PhotoCharaOFF toggle as many slots as the list has entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SDPicture : MonoBehaviour
{
	private const int CHARA_MAX = 5;

	/// <summary>
	/// Row n holds the offsets for n+1 characters. A three-character list uses row 2: left
	/// (-120,-30), right (120,-30), centre (0,-45).
	/// </summary>
	public static Vector2[][] CharaOfsPos = {
		new Vector2[] {					new Vector2(  0.0f, -30.0f) },
		new Vector2[] {	new Vector2(-85.0f, -30.0f),	new Vector2( 85.0f, -30.0f) },
		new Vector2[] {	new Vector2(-120.0f, -30.0f),	new Vector2(120.0f, -30.0f),	new Vector2(  0.0f, -45.0f) },
		new Vector2[] {	new Vector2(-200.0f, -30.0f),	new Vector2(200.0f, -30.0f),	new Vector2(-70.0f, -45.0f),	new Vector2(70.0f, -45.0f) },
		new Vector2[] {	new Vector2(-105.0f, 0.0f),		new Vector2(105.0f, 0.0f),		new Vector2(-215.0f, -75.0f),	new Vector2(0.0f, -75.0f),	new Vector2(215.0f, -75.0f) },
	};

	[SerializeField] private SDChara[]	G_SDChara = null;
	[SerializeField] private UIPanel	G_SDPanel = null;

	private static SDPicture	G_instance = null;
	public static SDPicture		Instance { get { return G_instance; } }

	/// <summary>
	/// Reads and writes the panel of the registered instance, which is not necessarily this object.
	/// </summary>
	public int						RenderQue
	{
		get { return G_instance.G_SDPanel.startingRenderQueue; }
		set { G_instance.G_SDPanel.startingRenderQueue = value; }
	}

	private void Awake()
	{
		// A later copy destroys its own game object, so Instance keeps pointing at the first one.
		if(G_instance != null)
		{
			Destroy(this.gameObject);
			return;
		}
		G_instance = this;
	}

	private void OnDestroy()
	{
		if(G_instance == this)
		{
			G_instance	= null;
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	// 外部呼び出しパーツ -------------------------
	public void			SetPosition(Vector2 _pos)
	{
		this.transform.localPosition	= _pos;
	}
	public void			SetScale(float _scale)
	{
		this.transform.localScale		= new Vector3(_scale, _scale, 1.0f);
	}
	public void			SetRotation(float _zz)
	{
		this.transform.localRotation	= Quaternion.Euler(0, 0, _zz);
	}

	public void			SetupPhoto(List<SeqBattle.PhotoChrList> _chrlist, int _renderque)
	{
		int cnt							= _chrlist.Count - 1;
		// Alpha goes back to 1, so a picture faded out earlier shows again.
		G_SDPanel.alpha					= 1.0f;

		RenderQue						= _renderque;

		// An empty list (cnt -1) or one with more than five entries skips the layout entirely.
		// G_SDChara must have at least as many slots as the list has entries.
		if(CharaOfsPos.Length > cnt && cnt >= 0)
		{
			for(int ii = 0; ii < _chrlist.Count; ii++)
			{
				G_SDChara[ii].SetupChara(ii, _chrlist[ii].ChrID, CharaOfsPos[cnt][ii]);
			}
		}
	}

	public void			SetFadeOut(float _time)
	{
		StartCoroutine(_FadeOut(_time));
	}
	
	private IEnumerator	_FadeOut(float _time)
	{
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => G_SDPanel.alpha = NORVIRIX.Fade.Lerp(1.0f, 0.0f, _t, NORVIRIX.Easing.Linear),
			_time,
			false
		));
	}

	public void			PhotoCharaOFF(List<SeqBattle.PhotoChrList> _chrlist)
	{
		for(int ii = 0; ii < _chrlist.Count; ii++)
		{
			G_SDChara[ii].DispOFF();
		}
	}

	public void			PhotoCharaON(List<SeqBattle.PhotoChrList> _chrlist)
	{
		for(int ii = 0; ii < _chrlist.Count; ii++)
		{
			G_SDChara[ii].DispON();
		}
	}
}
