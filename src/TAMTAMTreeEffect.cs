/*
 * Runs a tree's life on screen in three steps. ShowAnimation grows the tree upward, CutAnimation
 * swaps the whole tree for a stump and a flying branch, and HideAnimation shrinks it away. Init
 * must run first so that growth starts from zero height.
 */
using System.Collections;
using NORVIRIX;
using UnityEngine;

public class TAMTAMTreeEffect : MonoBehaviour
{
	[SerializeField]
	private UIWidget baseWidget;
	
	[SerializeField]
	private UIWidget treeWidget;
	
	[SerializeField]
	private UIWidget stumpWidget;
	
	[SerializeField]
	private UIWidget branchWidget;
	
	[SerializeField]
	private GameObject hitEffect;
	
	public UIPanel panel
	{
		get
		{
			return GetComponent<UIPanel>();
		}
	}
	
	public void Init()
	{
		// Flattens the tree to zero height while keeping full width.
		baseWidget.transform.localScale = new Vector3(1f, 0f, 1f);
	}
	
	public IEnumerator ShowAnimation()
	{
		SoundManagerUI.Instance.PlaySE(SeId.SE_29);
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			// The BackOut ease overshoots a height of 1 before settling, which gives the tree a
			// springy pop-up.
			float y = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.BackOut);
			baseWidget.transform.localScale = new Vector3(1f, y, 1f);
		}, 0.5f, false));
	}

	/// <summary>
	/// Hides the whole tree, shows the stump, branch and hit effect, plays SE_33 and shakes the
	/// screen. Over 1 s the branch then spins 1800 degrees (five turns) while rising from y = 200
	/// to 800.
	/// </summary>
	public IEnumerator CutAnimation()
	{
		treeWidget.gameObject.SetActive(false);
		stumpWidget.gameObject.SetActive(true);
		branchWidget.gameObject.SetActive(true);
		hitEffect.gameObject.SetActive(true);
		SoundManagerUI.Instance.PlaySE(SeId.SE_33);
		BoundEffect.instance.SetBoundEx(45.0, 0.4f, false, 15, false);
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			float rot = NikuEase.Lerp(0f, 1800f, _t, NikuEase.EASING.Linear);
			float y = NikuEase.Lerp(200f, 800f, _t, NikuEase.EASING.QuadOut);
			branchWidget.transform.localRotation = Quaternion.Euler(0f, 0f, rot);
			branchWidget.transform.localPosition = new Vector3(1f, y, 1f);
		}, 1f, false));
	}

	/// <summary>
	/// Squashes the tree back to zero height over 0.2 s.
	/// </summary>
	public IEnumerator HideAnimation()
	{
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			float y = NikuEase.Lerp(1f, 0f, _t);
			baseWidget.transform.localScale = new Vector3(1f, y, 1f);
		}, 0.2f, false));
	}
}
