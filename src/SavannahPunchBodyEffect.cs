/*
 * Builds afterimages of a character's head and body. The userStatus setter clones the head and
 * body sprites in pairs through UISpriteChangeShader and tints each pair with afterImageColor at
 * lower alpha and depth. It also scales their offsets by the character scale and bases the panel's
 * render queue on the character's draw call. PlayAfterImage shows every afterimage at the
 * character's current position, rotation and body scale. FixedUpdate then snaps afterimage i back
 * onto the character each time its countdown from waitFrame[i] runs out, so each one trails by its
 * own interval.
 */
using System;
using System.Collections.Generic;
using Beltelio;

using UnityEngine;

public class SavannahPunchBodyEffect : Beltelio.Scene.BaseScript
{
	#region Constants
	private readonly Color afterImageColor = new Color(0.30980393f, 0.77254903f, 1f);
	#endregion Constants

	#region Serialize Variables
	[SerializeField]
	private List<Transform> normalizer;
	[SerializeField]
	private List<UISpriteChangeShader> spriteChangeShader;
	[SerializeField]
	private List<Transform> afterImage;

	[SerializeField]
	private List<int> waitFrame;
	#endregion Serialize Variables

	#region Normal Variables
	private List<int> curWaitFrame = new List<int>();
	#endregion Normal Variables

	#region Privete Variables
	[SerializeField]
	private Shader shaderToUse;
	private ChrStatus _userStatus;
	private bool isAfterImagePlaying = false;
	#endregion Privete Variables

	#region Properties
	public ChrStatus userStatus
	{
		set 
		{
			this._userStatus = value;
			// 画像数は数えられるもののうち、少ないほうに足並みを揃える
			int spriteNum = spriteChangeShader.Count;
			if ( normalizer.Count < spriteNum ) spriteNum = normalizer.Count;
			// The count is cut to the shorter list, then to an even number so heads and bodies
			// pair up, then to two per waitFrame entry. For example, 7 shaders, 8 normalizers and
			// 2 waits give 7, then 6, then 4.
			spriteNum = (spriteNum % 2 == 0) ? spriteNum : spriteNum - 1;
			int waitFrameNum = waitFrame.Count * 2;
			if ( waitFrameNum < spriteNum ) spriteNum = waitFrameNum;

			// まず画像のスケールを補正しないといけない
			float scale = value.chrScale;
			float alpha = 1;
			// Each pair loses 1/(spriteNum+2) of alpha. With 4 sprites the pairs get about 0.833
			// and 0.667, so none reaches zero.
			float alphaDif = 1f / (spriteNum + 2);
			int depth = 0;
			int depthDif = 2;
			UISprite originalSprite = value.chrBall.headSprite;

			for (int i = 0; i < spriteNum; i++)
			{
				// スプライトを偶数番目と奇数番目に分ける
				if (i % 2 == 0)
				{
					// このときは頭
					alpha -= alphaDif;
					// Depth drops by 2 per pair (-2, -4, …), so later pairs draw behind earlier
					// ones; head and body of one pair share a depth.
					depth -= depthDif;
					originalSprite = value.chrBall.headSprite;
				}
				else
				{
					// このときは身体
					originalSprite = value.chrBall.bodySprite;
				}

				Color color = afterImageColor;
				color.a = alpha;

				// とりあえずシェーダ対応
				this.spriteChangeShader[i].Init(originalSprite, shaderToUse, "SavannahBody", depth);
				this.spriteChangeShader[i].clonedSprite.color = color;
				// 位置はスケールを補正してあげないといけない
				this.normalizer[i].localPosition *= scale;
			}

			// 初期化をしておく
			for (int i = 0; i < (spriteNum / 2); i++)
			{
				// One countdown per pair, seeded from waitFrame. FixedUpdate treats entry i as the
				// countdown for afterImage[i].
				curWaitFrame.Add(waitFrame[i]);
			}

			// 他のものの上にならないようにいい感じにする
			var panel = this.SafeGetComponent<UIPanel>();
			panel.renderQueue = UIPanel.RenderQueue.Explicit;
			// Explicit mode starting at the character widget's draw-call queue ties the afterimage
			// panel's render order to the character.
			panel.startingRenderQueue = value.chrBall.BallWidget.drawCall.renderQueue;
		}
	}
	#endregion Properties

	#region Unity Methods
	void FixedUpdate()
	{
		int itemNum = Mathf.Min(waitFrame.Count, afterImage.Count, curWaitFrame.Count);
		for (int i = 0; i < itemNum; i++)
		{
			// 一個の残像にはwaitFrameの二つの残像があるので
			if (curWaitFrame[i]-- <= 0)
			{
				// 位置
				afterImage[i].localPosition = _userStatus.nowpos + (Vector3)_userStatus.chrBall.GetOffsetPos();
				// 角度
				afterImage[i].localRotation = Quaternion.AngleAxis(_userStatus.chrBall.GetOffsetRotZ(), Vector3.forward);
				// スケール
				Vector2 scale = _userStatus.chrBall.GetBodyScale();
				afterImage[i].localScale = new Vector3(scale.x, scale.y, 1f);
				curWaitFrame[i] = waitFrame[i];
			}
		}
	}
	#endregion Unity Methods

	#region Own Methods
	public void PlayAfterImage()
	{
		afterImage.ForEach(_t =>
		{
			_t.gameObject.SetActive(true);
			// 座標
			_t.localPosition = _userStatus.nowpos + (Vector3)_userStatus.chrBall.GetOffsetPos();
			// 角度
			_t.localRotation = Quaternion.AngleAxis(_userStatus.chrBall.GetOffsetRotZ(), Vector3.forward);
			// スケール
			Vector2 scale = _userStatus.chrBall.GetBodyScale();
			_t.localScale = new Vector3(scale.x, scale.y, 1f);

		});
		isAfterImagePlaying = true;
	}

	public void StopAfterImage()
	{
		isAfterImagePlaying = false;
		afterImage.ForEach(_t =>
		{
			_t.gameObject.SetActive(false);
		});
	}
	#endregion Own Methods
}
