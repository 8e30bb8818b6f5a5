/*
 * Shows one speech-bubble line ("serif") either as a one-shot battle effect or as a looping entry
 * in a selection menu. InitSetting loads the data by id, writes the label and asks a helper for
 * the background sprite. StartAnimation and ShowMenuAnimation both build on InitSetting and then
 * run coroutines. The isAnimationPlay flag is shared by both paths: the battle path clears it when
 * its animation ends, and the menu loop runs until HideMenu clears it.
 */
using System;
using System.Linq;
using System.Collections;
using UnityEngine;
using Niku.Models.Data;

[RequireComponent(typeof(Animation))]
public class BattleSerifController : MonoBehaviour {
	[SerializeField]
	UILabel textLabel;
	[SerializeField]
	UISprite backgroundImage;
	[SerializeField]
	UIWidget widget;

	BattleSerifData battleSerifData;

	#region animationname constants
	const string battleSerifFormat = "BattleSerifEffect{0}";
	const string battleSerifSeFormat = "se_{0}";
	
	#endregion

	#region fontsize fieldname constants
	const int minFontSize = 17;
	const int middleFontSize = 18;
	const int maxFontSize = 23;
	const int fontBigSizeBorderLineNum = 5;
	const int fontMiddleSizeBorderLineNum = 6;
	
	#endregion

	const int newLineBorderLineNum = 7;

	bool isAnimationPlay;
	/// <summary>
	/// Only the sprite helper's callback sets this, and ResetFlag clears it. StartAnimation reads
	/// it right after InitSetting, so a result reported later only counts on the next call.
	/// </summary>
	bool initializeSetting;

	public void InitSetting(int battleSerifId)
	{
		battleSerifData = BattleSerifData.GetDataById(battleSerifId);

		SetLabel(battleSerifData.serif);
		BattleSerifIconHelper.SetSprite(backgroundImage, battleSerifData, (_result) => {
			initializeSetting = _result;
		});
	}

	public void ResetFlag()
	{
		initializeSetting = false;
	}

	public void StartAnimation(int battleSerifId, int depth)
	{
		InitSetting(battleSerifId);
		if (initializeSetting && !isAnimationPlay)
		{
			// Counts each bubble that actually starts; the manager compares this counter against a
			// threshold in ShowInner.
			BattleSerifEffectManager.Instance.IncDamarankaSuguruCounter();
			gameObject.SetActive(true);

			widget.depth = depth;
			
			StartCoroutine(_StartAnimation());
		}
	}

	public IEnumerator _StartAnimation()
	{
		isAnimationPlay = true;
		gameObject.GetComponent<Animation>().Play(string.Format(battleSerifFormat, battleSerifData.animationType.ToString()));
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(string.Format(battleSerifSeFormat, battleSerifData.seType), 1f);
		
		// Polls once per frame, so the object is deactivated and the flag cleared only after every
		// clip on the component has stopped.
		while (gameObject.GetComponent<Animation>().isPlaying)
		{
			yield return null;
		}
		
		gameObject.SetActive(false);
		isAnimationPlay = false;
	}

	public void HideAnimation()
	{
		if (!isAnimationPlay)
		{
			return;
		}
		else
		{
			StartCoroutine(_HideAnimation());
		}
	}

	public IEnumerator _HideAnimation()
	{
		Animation anim = gameObject.GetComponent<Animation>();
		// Setting normalizedTime to 1 jumps each clip to its end, so isPlaying drops soon instead
		// of after the full clip length.
		foreach(AnimationState state in anim)
		{
			state.normalizedTime = 1.0f;
		}

		while (anim.isPlaying)
		{
			yield return null;
		}
		
		gameObject.SetActive(false);
		isAnimationPlay = false;
	}

	public void ShowMenuAnimation(int battleSerifId, int depth, bool isPlaySe)
	{
		InitSetting(battleSerifId);

		gameObject.SetActive(true);
		widget.depth = depth;
		StartCoroutine(_ShowMenuAnimation(isPlaySe));
	}

	public IEnumerator _ShowMenuAnimation(bool isPlaySe)
	{
		isAnimationPlay = true;

		if (isPlaySe)
		{
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_83, 1f);
		}

		backgroundImage.color = Color.white;
		gameObject.GetComponent<Animation>().Play(string.Format(battleSerifFormat, battleSerifData.animationType.ToString()));
		// Starts the clip partway in, at time 0.1, rather than from zero.
		foreach(AnimationState anim in gameObject.GetComponent<Animation>())
		{
			anim.time = 0.1f;
		}

		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		while (isAnimationPlay)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;

			// After the first pass the clip is kept looping: once its time passes the upper bound
			// it is moved back to the lower bound, until HideMenu clears isAnimationPlay.
			foreach(AnimationState anim in gameObject.GetComponent<Animation>())
			{
				const float maxTimeValue = 1.2166667f;
				const float minTimeValue = 0.16666667f;
				if(anim.time > maxTimeValue)
				{
					anim.time = minTimeValue;
				}
			}
		}
	}

	public void HideMenu(bool isSelected = false)
	{
		if (!isAnimationPlay)
		{
			return;
		}
		
		isAnimationPlay = false;

		TempSelectMenu(isSelected);

		if (isSelected)
		{
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(string.Format(battleSerifSeFormat, battleSerifData.seType), 1f);
		}

		// StopAllCoroutines ends the menu loop so it cannot keep rewinding the clip during the
		// fade.
		gameObject.GetComponent<Animation>().Stop();
		StopAllCoroutines();
		StartCoroutine(HideMenuCo(isSelected));
	}
	
	public void TempSelectMenu(bool isSelected = false)
	{
		if (isSelected)
		{
			backgroundImage.color = new Color(1.0f, 0.5f, 0.5f);
		}
		else
		{
			backgroundImage.color = Color.white;
		}
	}
	
	IEnumerator HideMenuCo(bool isSelected)
	{
		// The starting alpha is captured so the linear fade runs from it to zero over 0.2 seconds;
		// a selected entry first stays tinted for 0.2 seconds.
		float alpha = widget.alpha;
		if (isSelected)
		{
			yield return this.WaitForFixedSeconds(0.2f);
		}
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			widget.alpha = NikuEase.Lerp(alpha, 0.0f, _t, NikuEase.EASING.Linear);
		} , 0.2f, false));
		
		gameObject.SetActive(false);
	}

	#region set battleseriftext
	
	int GetTextCount (string text)
	{
		int textLength = text.Length;
		return textLength;
	}
	
	int GetFontSize (string text)
	{
		var textLines = text.Replace("\r\n", "\n").Split('\n');
		// Font size follows the longest line: 5 characters or fewer gives 23, exactly 6 gives 18,
		// and anything longer gives 17. An empty string splits into one empty line of length 0 and
		// gets 23.
		var maxTextCount = textLines.Select(t => GetTextCount(t)).Max();
		
		var fontSize = minFontSize;
		if (maxTextCount <= fontBigSizeBorderLineNum)
		{
			fontSize = maxFontSize;
		}
		else if (maxTextCount == fontMiddleSizeBorderLineNum)
		{
			fontSize = middleFontSize;
		}
		
		return fontSize;
	}
	
	string GetNewLineText (string serifText)
	{
		var textCount = GetTextCount(serifText);
		// Example: a 10-character line becomes its first 7 characters, a line break, then the last
		// 3.
		if (textCount > newLineBorderLineNum)
		{
			serifText = serifText.Insert(newLineBorderLineNum, "\n");
		}
		return serifText;
	}
	
	void SetLabel (string serifText)
	{
		// The size is chosen before any break is inserted, so an unbroken 10-character line gets
		// size 17 even though it shows as lines of 7 and 3.
		textLabel.fontSize = GetFontSize(serifText);

		// Text that already has a break, including "\r\n", is left as written.
		if (!serifText.Contains("\n"))
		{
			serifText = GetNewLineText(serifText);
		}
		
		textLabel.text = serifText;
	}
	
	#endregion
}
