/*
 * Plays a stance of alternating arm strikes. Each strike picks one pre-placed arm sprite by index,
 * shows it at the start pose from a fixed table and starts its afterimage. It then sweeps the
 * sprite to the end pose over one second and fades it out from 0.6 seconds. PlayStance fires right
 * and left strikes in turn every half second, each with a sound. Init must run first so the
 * afterimages are configured and every arm starts invisible. An index missing from any of the
 * per-arm lists or the table is skipped.
 */
using System.Collections;
using System.Collections.Generic;

using Beltelio;

using UnityEngine;

public class SeikenStance : Beltelio.Scene.BaseScript
{
	[SerializeField]
	private Transform rightArmBase;

	[SerializeField]
	private List< SeikenAfterImage > rightArmAi;

	[SerializeField]
	private List< Transform > rightArmTransform;

	[SerializeField]
	private List< UISprite > rightArm;

	[SerializeField]
	private float maxAlpha = 0.8f;

	/// <summary>
	/// Each entry holds the start angle, end angle, start position and end position, read as Item1
	/// to Item4 by ArmAnimation; the four entries make right indexes 0 to 3 playable.
	/// </summary>
	private List< SimpleTuple<float,float,Vector3,Vector3> > rightArmAnim = new List<SimpleTuple<float, float, Vector3, Vector3>>() {
		SimpleTuple.Create(40f, 0f, new Vector3(-5f, -15f), new Vector3(5f, -15f) ),
		SimpleTuple.Create(60f, -10f, Vector3.zero, Vector3.zero ),
		SimpleTuple.Create(40f, 0f, new Vector3(-5f, -13f), new Vector3(0f, -13f) ),
		SimpleTuple.Create(-40f, 0f, new Vector3(16f, -5f), new Vector3(25f, -9f) )
	}; 

	[SerializeField]
	private Transform leftArmBase;

	[SerializeField]
	private List< SeikenAfterImage > leftArmAi;

	[SerializeField]
	private List< Transform > leftArmTransform;

	[SerializeField]
	private List< UISprite > leftArm;

	[SerializeField]
	private Color afterImageColor;

	/// <summary>
	/// With only three entries, left index 3 would fail CheckLeftArm.
	/// </summary>
	private List< SimpleTuple<float,float,Vector3,Vector3> > leftArmAnim = new List<SimpleTuple<float, float, Vector3, Vector3>>() {
		SimpleTuple.Create(50f, -10f, Vector3.zero, Vector3.zero ),
		SimpleTuple.Create(40f, 0f, new Vector3(25f, 20f), new Vector3(35f, -17f) ),
		SimpleTuple.Create(40f, 0f, new Vector3(-30f, 15f), new Vector3(-24f, 6f) )
	}; 

	private static Vector3 RightArmPos = new Vector3(30f, -20f);
	private static Vector3 LeftArmPos = new Vector3(-35f, -10f);

	public override void Init ()
	{
		rightArmAi.ForEach( _ai =>
		{
			_ai.Initialize(0.05f, 0.3f, 0.6f, afterImageColor);
		});

		rightArm.ForEach(_sp =>
		{
			_sp.alpha = 0f;
		});

		leftArmAi.ForEach( _ai =>
		{
			_ai.Initialize(0.05f, 0.3f, 0.6f, afterImageColor);
		});
		
		leftArm.ForEach(_sp =>
		{
			_sp.alpha = 0f;
		});
	}

	[ContextMenu("PlayRightArm1")]
	void PlayRightArm1()
	{
		RightArmAnimation(0);
	}
	[ContextMenu("PlayRightArm2")]
	void PlayRightArm2()
	{
		RightArmAnimation(1);
	}
	[ContextMenu("PlayRightArm3")]
	void PlayRightArm3()
	{
		RightArmAnimation(2);
	}
	[ContextMenu("PlayRightArm4")]
	void PlayRightArm4()
	{
		RightArmAnimation(3);
	}

	[ContextMenu("PlayLeftArm1")]
	void PlayLeftArm1()
	{
		LeftArmAnimation(0);
	}
	[ContextMenu("PlayLeftArm2")]
	void PlayLeftArm2()
	{
		LeftArmAnimation(1);
	}
	[ContextMenu("PlayLeftArm3")]
	void PlayLeftArm3()
	{
		LeftArmAnimation(2);
	}

	[ContextMenu("PlayAllStance")]
	void PlayAllStance()
	{
		StartCoroutine(PlayStance() );
	}	

	/// <summary>
	/// The order runs right 0, left 0, right 1, left 1, right 2, left 2, right 3. The final
	/// one-second wait covers the last strike's one-second sweep, so the whole stance takes about 4
	/// seconds.
	/// </summary>
	public IEnumerator PlayStance()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122, 1f);
		RightArmAnimation(0);
		yield return this.WaitForFixedSeconds(0.5f);

		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122, 1f);
		LeftArmAnimation(0);
		yield return this.WaitForFixedSeconds(0.5f);

		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122, 1f);
		RightArmAnimation(1);
		yield return this.WaitForFixedSeconds(0.5f);

		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122, 1f);
		LeftArmAnimation(1);
		yield return this.WaitForFixedSeconds(0.5f);

		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122, 1f);
		RightArmAnimation(2);
		yield return this.WaitForFixedSeconds(0.5f);

		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122, 1f);
		LeftArmAnimation(2);
		yield return this.WaitForFixedSeconds(0.5f);

		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122, 1f);
		RightArmAnimation(3);

		yield return this.WaitForFixedSeconds(1f);
	}

	void RightArmAnimation(int _index)
	{
		if(CheckRightArm(_index) == false) return;

		var _tr = rightArmTransform[_index];
		var _sp = rightArm[_index];
		var _ai = rightArmAi[_index];

		// The strike is started but not awaited, so successive strikes overlap.
		StartCoroutine( ArmAnimation(_tr, _sp, _ai, rightArmAnim[_index]) );
	}

	void LeftArmAnimation(int _index)
	{
		if(CheckLeftArm(_index) == false) return;

		var _tr = leftArmTransform[_index];
		var _sp = leftArm[_index];
		var _ai = leftArmAi[_index];

		StartCoroutine( ArmAnimation(_tr, _sp, _ai, leftArmAnim[_index]) );
	}

	IEnumerator ArmAnimation(Transform _tr, UISprite _sp, SeikenAfterImage _ai, SimpleTuple<float,float,Vector3,Vector3> _var)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var spPos = _tr.localPosition;

		// Snapping to the start pose before the sprite is shown keeps it from appearing at its
		// previous pose.
		_tr.localPosition = _var.Item3;
		_tr.localRotation = Quaternion.AngleAxis(_var.Item1, Vector3.forward);

		_sp.alpha = maxAlpha;
		_ai.Play();

		// The sweep runs alongside the fade-out: the fade starts at 0.6 seconds and ends at 0.9,
		// while the sweep ends at 1 second.
		var co = StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {

				var angle = NikuEase.Lerp(_var.Item1, _var.Item2, _t, NikuEase.EASING.QuadOut);
				var pos = NikuEase.Lerp(_var.Item3, _var.Item4, _t, NikuEase.EASING.Linear);

				_tr.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
				_tr.localPosition = pos;
			} 
		, 1f));

		yield return this.WaitForFixedSeconds(0.6f);

		_ai.Stop(false);
		yield return NORVIRIX.Fade.FloatFade(_t => {

				var alpha = NikuEase.Lerp(maxAlpha, 0f, _t, NikuEase.EASING.CircuIn);
				_sp.alpha = alpha;
			} 
		, 0.3f);

		// Waiting on the sweep keeps this coroutine alive until the arm's motion is finished.
		yield return co;
	}

	bool CheckRightArm(int index)
	{
		// Short-circuiting checks each list's Count before reading that index, so a too-large
		// index returns false instead of throwing.
		return rightArmAi.Count > index && rightArmAi[index] != null
			&& rightArm.Count > index && rightArm[index] != null
			&& rightArmAnim.Count > index && rightArmAnim[index] != null
			&& rightArmTransform.Count > index && rightArmTransform[index] != null;
	}

	bool CheckLeftArm(int index)
	{
		return leftArmAi.Count > index && leftArmAi[index] != null
			&& leftArm.Count > index && leftArm[index] != null
			&& leftArmAnim.Count > index && leftArmAnim[index] != null
			&& leftArmTransform.Count > index && leftArmTransform[index] != null;
	}
}
