/*
 * Animates a rocket punch fired on a chain. Init returns the arm, chain and smoke to their start
 * state. PlayAnimetion shows smoke, waits ShotWaitTime and launches the arm outward while the
 * chain sprite fills. It then pulls the arm partly back, holds it and retracts it to the origin
 * before hiding the chain. The launch distance is _power × _rate, and every chain fill target
 * after the start is scaled by _rate. GetShotWaitTime lets a caller time its own display against
 * the wind-up.
 */
using UnityEngine;
using System.Collections;
using NORVIRIX;

public class RocketPunchAnime : Beltelio.Scene.BaseScript
{
	// 右上腕
	[SerializeField]
	Transform Base;

	// 右手首
    [SerializeField]
    Transform ChainBase;

	// 鎖
	[SerializeField]
	UISprite Chain;

	// 右手
	[SerializeField]
	Transform ArmBase;

	// 右手
	[SerializeField]
	UISprite Arm;

	// 鎖の初期Fill
	[SerializeField]
	float ChainStartFill;
	
	// 煙全体のイメージトランス
    [SerializeField]
	GameObject SmokeBase;

	// Baseの初期値
	[SerializeField]
	Vector3 BaseScale = Vector3.one;
    
    // ChainBaseの初期値
	[SerializeField]
	Vector3 ChainBaseScale = Vector3.one;

    // Fillの終了地点
    [SerializeField]
    float ChainEndFill = 1f;

    // Chainの終了点
    [SerializeField]
    Vector3 ChainEndScale = Vector3.one;

    // Fillの経過時間
    [SerializeField]
    float FillSpeedTime = 0.35f;

    // ロケットパンチが戻るときのフィルの大きさ
    [SerializeField]
    float ChainBackEndFill = 0.9f;

    // ロケットパンチが戻る距離係数
    [SerializeField]
    double BackPosValue = 80.0f;

    // ロケットパンチが戻る時の経過時間
    [SerializeField]
    float FillBackSpeedTime = 0.2f;

    // 戻しきって完了するまでに待つ時間
    [SerializeField]
    float StandbyTime = 0.5f;

    // 煙を出して放つまでの時間
    [SerializeField]
    float ShotWaitTime = 0.2f;

    // 煙を足すときの数値
    [SerializeField]
    float SmokeAddPosValue = 30.0f;

    // ショットの数字が出るまでの時間
    public float GetShotWaitTime
    {
        get { return ShotWaitTime; }
    }

    // @override
	public override void Init()
	{
        base.Init();

        // 大きさ初期化
        if (Base)
        {
            // Each reference is checked first, so a field that is not assigned is skipped instead
            // of throwing.
            Base.localScale = BaseScale;
            Base.localPosition = Vector3.zero;
        }

        if (ChainBase)
        {
            ChainBase.localScale = ChainBaseScale;
        }

        // 単純初期化
        if (Chain)
        {
            Chain.fillAmount = ChainStartFill;
            // The chain gets its end scale here, and playback never animates that scale.
            Chain.transform.localScale = ChainEndScale;
            Chain.enabled = false;
        }
        
        if (ArmBase)
        {
            ArmBase.localPosition = Vector3.zero;
        }

        // 煙の初期化
        if (SmokeBase)
        {
            SmokeBase.SetActive(false);
        }

	}

	// アニメーション関数
	public IEnumerator PlayAnimetion(float _power, float _chrSize, bool _isRight, float _rate)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Without the chain or arm sprite the animation ends after one fixed update, and the
		// caller's yield returns at once.
		if (!Chain || !Arm)
		{
			yield break;
		}

        float angle = transform.localRotation.z;

        // 煙出現
        if (SmokeBase)
        {
            var addSmokePos = Vector2.right - NikuMath.GetAng2Vect(SmokeAddPosValue, angle);

            // The smoke sits _chrSize units to the right, plus an offset built from
            // SmokeAddPosValue and the rotation value.
            SmokeBase.transform.localPosition = Vector3.right * _chrSize + (Vector3)addSmokePos;
            SmokeBase.SetActive(true);
        }

		// ちょい溜め
		yield return this.WaitForFixedSeconds(ShotWaitTime);


        // 反転
        if (!_isRight)
        {
            // Negating the x scale mirrors the arm sprite for a shot that does not face right.
            Vector3 aScale = Arm.transform.localScale;
            aScale.x = aScale.x * -1;

            Arm.transform.localScale = aScale;
        }

		// 鎖出現
		Chain.enabled = true;


		// ロケットアーム本体がふっ飛ぶ
		Vector3 endPos = Vector3.right * _power * _rate;
		
		// For example, _power 200 and _rate 0.5 send the arm 100 units along local x with a
		// quart-out ease.
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			ArmBase.localPosition = NikuEase.Lerp(Vector3.zero, endPos, _t, NikuEase.EASING.QuartOut);
            
            // 鎖の伸び
            Chain.fillAmount = NikuEase.Lerp(ChainStartFill, ChainEndFill * _rate, _t, NikuEase.EASING.QuartOut);

		}, FillSpeedTime, false));

        // The pull-back point is BackPosValue units away from the end point, in the direction
        // built from the rotation value.
        Vector3 backPos = (Vector2)endPos - NikuMath.GetAng2Vect(BackPosValue, angle);

        // 鎖の伸び
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			ArmBase.localPosition = NikuEase.Lerp(endPos, backPos, _t, NikuEase.EASING.QuadIn);

            // 鎖の伸び
            Chain.fillAmount = NikuEase.Lerp(ChainEndFill * _rate, ChainBackEndFill * _rate, _t, NikuEase.EASING.QuadIn);
		}, FillBackSpeedTime, false));

		// The arm holds at the pull-back point for StandbyTime before returning.
		yield return this.WaitForFixedSeconds(StandbyTime);

		// The return reuses FillSpeedTime, so the launch and the retract take the same time.
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			ArmBase.localPosition = NikuEase.Lerp(backPos, Vector3.zero, _t, NikuEase.EASING.QuadOut);

			// 鎖の伸び
			Chain.fillAmount = NikuEase.Lerp(ChainBackEndFill * _rate, ChainStartFill * _rate, _t, NikuEase.EASING.CircuOut);
		}, FillSpeedTime, false));

		// The chain is hidden once the arm is back at the origin, which completes the cycle.
		Chain.enabled = false;
	}
}
