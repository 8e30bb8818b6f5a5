/*
 * Cycles a label through the labelText of each list entry, fading it in over 0.25 s, holding for
 * 1.75 s and fading it out over 0.25 s. It then starts itself again with the next index, which
 * wraps back to 0 after the last entry, so the texts repeat for as long as the component keeps
 * running coroutines.
 */
using UnityEngine;
using System.Collections;
using Niku.Models.Data;
using System.Collections.Generic;

public class FadeOutLabel : MonoBehaviour
{
	public string text { get { return label.text; } set { label.text = value; } }

	[SerializeField]
	private UILabel label;

	public IEnumerator ChangeText(List<StageSubEventData> stageSubEventDataList, int count)
	{
		// Only an exact match wraps the index, so count must start inside the list. With 3 entries
		// the order is 0, 1, 2, then count 3 becomes 0.
		if (count == stageSubEventDataList.Count)
		{
			count = 0;
		}

		// Alpha is zeroed before the text changes, so the new text never appears at full opacity
		// before its fade-in.
		label.alpha = 0;
		label.text = stageSubEventDataList[count].labelText;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((timer) =>
		                                               {
															label.alpha = Mathf.Lerp(0, 1, timer);
		                                               },
		                   			                   0.25f));

		yield return WaitSec(1.75f);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((timer) =>
		                                               {
															label.alpha = Mathf.Lerp(1, 0, timer);
		                                               },
		                   			                   0.25f));

		++count;
		// The next cycle is started as a fresh coroutine rather than yielded, so this one ends and
		// the chain does not nest deeper with each text.
		StartCoroutine(ChangeText(stageSubEventDataList, count));
	}

	private IEnumerator WaitSec(float sec)
	{
		yield return new WaitForSeconds(sec);
	}
}
