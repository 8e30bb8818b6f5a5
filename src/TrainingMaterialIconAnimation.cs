/*
 * Shows the heroes used up as training materials as icons, then slides them into place.
 * SetHeroTrainSectionData fills one icon per selected hero in list order and hides any spare
 * icons. PlayAnimation first moves every icon 450 units below its slot, waits a frame, then tweens
 * each icon back with staggered delays. SkipAnimation forces the tweens to finish and hides every
 * icon.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
using Niku.Models.Data;
using System.Collections;
using System.Collections.Generic;
using Beltelio.Scene;

public class TrainingMaterialIconAnimation : BaseScript
{
	[SerializeField]
	private List<HeroIcon> materialIconList;

	public void SetHeroTrainSectionData(HeroTrainSectionData heroTrainSectionData)
	{
		var selectedHeroDataList = heroTrainSectionData.selectedHeroDataList;

		for (var i = 0; i < materialIconList.Count; i++)
		{
			var heroIcon = materialIconList[i];

			// Icons beyond the number of selected heroes are hidden; with no selection, all icons
			// are hidden.
			if (i < selectedHeroDataList.Count)
			{
				var heroData = selectedHeroDataList[i].heroData;

				heroIcon.SetHeroData(heroData);
				heroIcon.SetEquipmentIconActive(false);
				heroIcon.gameObject.SetActive(true);
			}
			else
			{
				heroIcon.gameObject.SetActive(false);
			}
		}
	}

	private void InitAnimation()
	{
		materialIconList.ForEach(aIcon =>
		{
			// The drop is applied to every icon in the list, hidden ones included.
			aIcon.transform.localPosition = Vector3.down * 450.0f;
		});
	}

	public IEnumerator PlayAnimation()
	{
		InitAnimation();

		yield return YieldInstructionCache.WaitForEndOfFrame;

		Tweener tweener = null;
		for (var i = 0; i < materialIconList.Count; i++)
		{
			var aMaterialIcon = materialIconList[i];

			// Each icon starts 0.05 s after the previous one; for example, the third icon (i = 2)
			// starts 0.1 s late and lands 0.3 s after the start.
			tweener = HOTween.To(aMaterialIcon.transform, 0.2f, new TweenParms().
			                     Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutBack).Delay(0.05f * i));
			// The sound plays once per icon, all in the same frame, not on each icon's delay.
			SoundManagerUI.Instance.PlaySE(SeId.SE_83);
		}

		// The tween of the last icon has the largest delay, so waiting for it covers every icon.
		yield return StartCoroutine(tweener.WaitForCompletion());
	}
	
	public void SkipAnimation()
	{
		for (var i = 0; i < materialIconList.Count; i++)
		{
			HOTween.Complete(materialIconList[i].transform);
			
			materialIconList[i].gameObject.SetActive(false);
		}
	}
}
