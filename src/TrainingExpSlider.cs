/*
 * Wraps a UISlider and a label so that setting progress in 0..1 also shows the hero's experience
 * within the current level as "current/end". TweenProgressTo lets HOTween drive the progress
 * property by name, so the label updates on every tween step.
 */
using Holoville.HOTween;
using UnityEngine;
using Niku.Models.Data;
using Beltelio.Scene;

public class TrainingExpSlider : BaseScript
{
	[SerializeField]
	private UISlider expSlider;

	[SerializeField]
	private UILabel expLabel;

	private PlayerHeroData playerHeroData = PlayerHeroData.Null;

	public float progress
	{
		get
		{
			return expSlider.value;
		}
		set
		{
			expSlider.value = value;
			var beginExp = playerHeroData.prevLevelupExp;
			// At max level the range collapses to beginExp, so the label shows begin/begin
			// whatever the progress.
			var endExp = !playerHeroData.isLevelMax ? playerHeroData.nextLevelupExp : beginExp;
			// For example, begin 100, end 300 and value 0.5 give 200, so the label reads
			// "200/300".
			var currentExp = (int)(beginExp + (endExp - beginExp) * value) ;

			expLabel.text = currentExp + "/" + endExp;
		}
	}

	public void SetProgress(PlayerHeroData playerHeroData, float targetProgress)
	{
		this.playerHeroData = playerHeroData;
		progress = targetProgress;
	}

	public Tweener TweenProgressTo(PlayerHeroData playerHeroData, float targetProgress, float timescale = 1.0f)
	{
		this.playerHeroData = playerHeroData;
		// An empty-to-full fill lasts one second at timescale 1, and a half fill lasts half a
		// second.
		var duration = (targetProgress - expSlider.value) * timescale;
		var tweener = HOTween.To(this, duration, new TweenParms().
			Prop("progress", targetProgress));
		return tweener;
	}
}
