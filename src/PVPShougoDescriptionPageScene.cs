/*
 * Page that summarises the player's coliseum title grade with current and highest grade icons, a
 * progress bar toward the next grade, and the medal amount linked to the highest point total.
 * StartScene reads the player's grade data once and fills every widget. At maximum grade the label
 * shows MAX with a looping colour tween, and TermAsync kills that tween when the page ends.
 */
using Holoville.HOTween;
using Niku.Models.Data;
using UnityEngine;

public class PVPShougoDescriptionPageScene : PageSceneRoot
{
	public override string pageCode
	{
		get
		{
			return "pvp-b001";
		}
	}

	public override System.Type defaultGroupScene
	{
		get
		{
			return typeof(BattleGroupScene);
		}
	}

	public override System.Type defaultTransitionSource
	{
		get
		{
			return typeof(PVPMenuPageScene);
		}
	}

	public override string pageTitle
	{
		get
		{
			return "称号";
		}
	}

	[SerializeField]
	private ShougoGradeIcon currentGradeIcon;

	[SerializeField]
	private ShougoGradeIcon highestGradeIcon;

	[SerializeField]
	private UISlider pointSlider;

	[SerializeField]
	private UILabel pointToNextGradeLabel;

	[SerializeField]
	private UILabel medalLabel;

	private Sequence maxAnimSequence;

	public override void StartScene()
	{
		base.StartScene();
		PlayerColiseumGradeData playerColiseumGradeData = PlayerColiseumGradeData.GetPlayerColiseumGradeData();
		// The medal reward is looked up from maxPoint, so it follows the highest grade ever
		// reached, not the current one.
		ColiseumGradeRewardData dataByShougoPoint = ColiseumGradeRewardData.GetDataByShougoPoint(playerColiseumGradeData.maxPoint);
		currentGradeIcon.SetShougoData(playerColiseumGradeData.point, ShougoHelper.IconSize.L);
		highestGradeIcon.SetShougoData(playerColiseumGradeData.maxPoint, ShougoHelper.IconSize.M);
		if (playerColiseumGradeData.isMaxGrade)
		{
			pointToNextGradeLabel.text = "MAX";
			// The bar is full at max grade because there is no next grade to progress toward.
			pointSlider.value = 1f;
			MaxAnimColor(pointToNextGradeLabel);
		}
		else
		{
			pointToNextGradeLabel.text = "次の称号まであと" + playerColiseumGradeData.pointToNextGrade;
			pointSlider.value = playerColiseumGradeData.gradeProgress;
			// Set back to white so that no colour is left on the label from the MAX animation.
			pointToNextGradeLabel.color = Color.white;
		}
		medalLabel.text = $"{dataByShougoPoint.medalAmount}{ItemType.Medal.GetUnit()}";
	}

	public override void TermAsync(System.Action onComplete)
	{
		base.TermAsync(onComplete);
		if (maxAnimSequence != null)
		{
			HOTween.Kill(maxAnimSequence);
		}
	}

	private void MaxAnimColor(UILabel label)
	{
		label.color = new Color(1f, 1f, 0f);
		// Runs on LateUpdate; each loop snaps to yellow in 0.05 seconds, then fades to red and
		// then to cyan over SlideInOutDuration each.
		maxAnimSequence = new Sequence(new SequenceParms().UpdateType(UpdateType.LateUpdate));
		maxAnimSequence.Append(HOTween.To(label, 0.05f, new TweenParms().Prop("color", new Color(1f, 1f, 0f)).Ease(EaseType.Linear)));
		maxAnimSequence.Append(HOTween.To(label, SlideInOutDuration, new TweenParms().Prop("color", new Color(1f, 0f, 0f)).Ease(EaseType.Linear)));
		maxAnimSequence.Append(HOTween.To(label, SlideInOutDuration, new TweenParms().Prop("color", new Color(0f, 1f, 1f)).Ease(EaseType.Linear)));
		// A loops value of -1 repeats the sequence without end, which is why TermAsync has to kill
		// it.
		maxAnimSequence.loops = -1;
		maxAnimSequence.Play();
	}
}
