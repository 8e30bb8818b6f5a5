/*
 * Draws up to three trailing copies of a character that replay recorded poses, each lagging by a
 * different number of steps. ChrImageSet skins each copy from a ChrBall and resets progress.
 * SetAfteraImageBuffer records one pose at a time into three parallel lists. The SetAfterImage
 * coroutine walks those lists once per fixed step, moves each copy along the trail, and hides a
 * copy once it runs past the last recorded pose.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AfterImageChara : MonoBehaviour
{
	[SerializeField] private Shader ChangeShader = null;
	[SerializeField] private List<UISpriteChangeShader> headChangerList = new List<UISpriteChangeShader>();
	[SerializeField] private List<UISpriteChangeShader> bodyChangerList = new List<UISpriteChangeShader>();

	/// <summary>
	/// Number of fixed steps a copy stays on a recorded pose before it starts advancing, so larger
	/// values make that copy trail further behind.
	/// </summary>
	[SerializeField] int afterImage1Delay = 5;
	[SerializeField] int afterImage2Delay = 10;
	[SerializeField] int afterImage3Delay = 15;
	/// <summary>
	/// Index into the recorded pose lists that each copy is currently showing.
	/// </summary>
	private int afterImage1Count = 0;
	private int afterImage2Count = 0;
	private int afterImage3Count = 0;

	[SerializeField] private List<Transform> spriteScaleTransList = new List<Transform>();
	[SerializeField] private List<Transform> spriteTransList = new List<Transform>();
	[SerializeField] private List<GameObject> spriteObjectList = new List<GameObject>();
	/// <summary>
	/// These three lists are filled together, so one index always refers to the same recorded pose
	/// in all of them.
	/// </summary>
	private List<Vector3> afterImageNextPosList = new List<Vector3>();
	private List<Vector2> afterImageNextOffsetPosList = new List<Vector2>();
	private List<Vector3> afterImageNextRotList = new List<Vector3>();

	private bool afterImageEndFlg = false;

	/// <summary>
	/// キャラImage設定
	/// </summary>
	/// <param name="_chrball">Chrball</param>
	public void ChrImageSet(ChrBall _chrball,string _DictName)
	{
		// headChangerList sets the loop count, so bodyChangerList and spriteScaleTransList must
		// hold at least as many entries.
		for (int i = 0; i < headChangerList.Count; ++i)
		{
			headChangerList[i].Init(_chrball.headSprite, ChangeShader,_DictName, 2);
			bodyChangerList[i].Init(_chrball.bodySprite, ChangeShader,_DictName, 2);
			spriteScaleTransList[i].localScale = Vector2.one * RingCashManager.GetCharaSize(_chrball.G_ObjIndex);
		}
        
        // Resetting the indices makes every copy start again from the first recorded pose.
        afterImageEndFlg = false;
		afterImage1Count = 0;
		afterImage2Count = 0;
		afterImage3Count = 0;
	}

	public void SetAfteraImageBuffer(Vector3 _position, Vector2 _offsetPos, Vector3 _rotation)
	{
		afterImageNextPosList.Add(_position);
		afterImageNextOffsetPosList.Add(_offsetPos);
		afterImageNextRotList.Add(_rotation);
	}

	public IEnumerator SetAfterImage(ChrStatus _chrsts)
	{
		while (afterImageEndFlg == false)
		{
			if (afterImageNextPosList.Count > afterImage1Count)
			{
				// The recorded position minus the character's current nowpos, plus the recorded
				// offset, places the copy relative to where the character is now. Example: with
				// delay 5 the copy shows pose 0 for six steps (five decrements, then the
				// increment) and then advances one pose per step.
				spriteTransList[0].localPosition = afterImageNextPosList[afterImage1Count] - _chrsts.nowpos + (Vector3)afterImageNextOffsetPosList[afterImage1Count];
				spriteTransList[0].localEulerAngles = afterImageNextRotList[afterImage1Count];

				if (afterImage1Delay > 0)
				{
					afterImage1Delay--;
				}
				else
				{
					afterImage1Count++;
				}
			}
			else
			{
				// A copy whose index has reached the end of the recorded poses is hidden.
				spriteObjectList[0].SetActive(false);
			}

			if (afterImageNextPosList.Count > afterImage2Count)
			{
				spriteTransList[1].localPosition = afterImageNextPosList[afterImage2Count] - _chrsts.nowpos + (Vector3)afterImageNextOffsetPosList[afterImage2Count];
				spriteTransList[1].localEulerAngles = afterImageNextRotList[afterImage2Count];

				if (afterImage2Delay > 0)
				{
					afterImage2Delay--;
				}
				else
				{
					afterImage2Count++;
				}
			}
			else
			{
				spriteObjectList[1].SetActive(false);
			}

			if (afterImageNextPosList.Count > afterImage3Count)
			{
				spriteTransList[2].localPosition = afterImageNextPosList[afterImage3Count] - _chrsts.nowpos + (Vector3)afterImageNextOffsetPosList[afterImage3Count];
				spriteTransList[2].localEulerAngles = afterImageNextRotList[afterImage3Count];

				if (afterImage3Delay > 0)
				{
					afterImage3Delay--;
				}
				else
				{
					afterImage3Count++;
				}
			}
			else
			{
				// Only the third copy running out ends the loop; with the default delays of 5, 10
				// and 15 it is the one furthest behind.
				spriteObjectList[2].SetActive(false);
				afterImageEndFlg = true;
			}

			// Exactly one pass over all three copies runs per fixed update.
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}
}
