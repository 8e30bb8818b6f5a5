/*
 * Builds positions and tween targets for a fixed number of cuts, keeping their generation order.
 * Each cut starts high above a strike point on the attacker's side, tweens down to that point and
 * returns a little above it, and all three points are shifted by one random offset per cut.
 * InitializeObjects then places each beak at its start, and for WingCutterSingleCut beaks it sets
 * alpha to zero and flips those on the right.
 */
using Holoville.HOTween;
using UnityEngine;

class WingCutterRandomCut : CrowBeakRandomPeck
{
    //--------------------------------------------------
    // implement CrowBeakRandomPeck

    // 生成順の変更を許さないので、シャッフルしない。
    protected override bool IsListShuffled
    {
        get { return false; }
    }

    public override void PrepareVariables()
    {
        this.maskStartingPosition.Clear();
        this.peckMovementParms.Clear();
        this.returnMovementParms.Clear();

        // 攻撃側が画面右側ならTrue。
        var isAttackerOnRight = this.atkStatus.nowpos.x > this.rcvStatus.nowpos.x;

        // The three lists are filled in step, one entry per beak, so index i lines up across them.
        for (var i = 0; i < this.NumberOfBeaks; i++)
        {
			// 攻撃終了時点の位置を取得する。
			Vector3 attackOrigin = (isAttackerOnRight
				? Vector3.right
				: Vector3.left) * 70f * 1.75f;
			// With 70 as the unit, the strike point is 122.5 toward the attacker's side and 140
			// up; the start is 280 higher and the return point 35 higher.
			attackOrigin += Vector3.up * 70f * 2f;

            // 開始位置。
            var startHeight = attackOrigin + Vector3.up * 70f * 4f;

            // 帰還位置。
            var returnHeight = attackOrigin + Vector3.up * 70f * 0.5f;

            // ランダム角度で回したオフセットで位置をずらす。
            var startAngle = UnityEngine.Random.Range(0f, 360f);
            // Random direction with a fixed length of 35; adding the same offset to all three
            // points keeps each cut moving straight up and down.
            var startOffset = Vector3Extensions.GetZRotated(Vector3.right, startAngle) * 70f * 0.5f;

            attackOrigin += startOffset;
            startHeight += startOffset;
            returnHeight += startOffset;

            // 立ち位置を保存。
            this.maskStartingPosition.Add(startHeight);

            // tweenで移動する内容を保存。
            this.peckMovementParms.Add(new TweenParms().Prop("localPosition", attackOrigin));
            this.returnMovementParms.Add(new TweenParms().Prop("localPosition", returnHeight));
        }
    }

    public override void InitializeObjects()
    {
        // クチバシの初期化。
        for (var i = 0; i < this.NumberOfBeaks; i++)
        {
            // Needs maskStartingPosition to have at least NumberOfBeaks entries, as
            // PrepareVariables builds them.
            this.crowBeaks[i].gameObject.transform.localPosition = this.maskStartingPosition[i];

            if (!(this.crowBeaks[i] is WingCutterSingleCut))
                continue;

            var widthPecker = (WingCutterSingleCut)this.crowBeaks[i];

            widthPecker.SetAlpha(0f);

            // Starts with x above 0 are flipped; that sign comes from the attacker's side plus the
            // random offset.
            if (this.maskStartingPosition[i].x > 0)
                widthPecker.FlipSprite();
        }
    }
}
