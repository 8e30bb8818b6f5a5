/*
 * A hero detail screen that passes one PlayerHeroData to its name, parameter, skill, combo and
 * equipment sub-panels and runs two animations. MoveUiPosition slides the whole panel between a
 * default position and a name-only position using a 0.2 s tween. UpdateDescriptionDisplay scales
 * the description transforms open or shut. canAnimation blocks a new animation until the running
 * one ends. While descriptions are showing, MoveUiPosition closes them instead of sliding.
 */
using UnityEngine;
using System.Collections;
using Niku.Models.Data;
using System.Collections.Generic;
using Holoville.HOTween;

public class HeroDetailPanel : Beltelio.Scene.BaseScript
{
	[SerializeField]
	protected HeroDetailNamePanel heroDetailNamePanel;
	[SerializeField]
	protected HeroDetailParameterPanel heroDetailParameterPanel;
	[SerializeField]
	protected SpecialPanel specialPanel;
	[SerializeField]
	protected AbstractSkillPanel tagSpecialPanel;
	[SerializeField]
	protected ComboPanel comboPanel;
	[SerializeField]
	protected EquipmentPanel equipmentPanel;
	[SerializeField]
	protected List<Transform> descriptionTransforms;
	[SerializeField]
	private UIWidget descriptionWidget;
	
	protected PlayerHeroData playerHeroData = new PlayerHeroData();
	private readonly Vector3 defaultUiPosition = new Vector3(0, 268, 0);
	private readonly Vector3 nameOnlyUiPosition = new Vector3(0, -475, 0);
	/// <summary>
	/// The name-only target moves with the description height; for example, a height of 300 gives y
	/// = 85 - 300 = -215.
	/// </summary>
	private Vector3 nameOnlyWhenHideDescription {
		get { return new Vector3(0f, 85f - descriptionHeight, 0f); }
	}
	private float descriptionHeight {
		get { return descriptionWidget.height; }
	}
	private bool canAnimation = true;
	private bool isShowingDescription = true;

	public override void Init ()
	{
		base.Init();
		// Descriptions start collapsed, which overrides the field's initial value of true.
		isShowingDescription = false;
		
		foreach (Transform descriptionTransform in descriptionTransforms) {
			descriptionTransform.localScale = new Vector3(1, 0, 1);
		}
	}

	public void SetPlayerHeroData(PlayerHeroData playerHeroData, bool isShowEquipmentIcon = true)
	{
		this.playerHeroData = playerHeroData;
		
		UpdateDisplay();
		// equipmentPanel and heroDetailNamePanel are null-checked wherever they are used; the
		// other panels are called directly.
		if (equipmentPanel != null) {
			equipmentPanel.SetActiveIcon(isShowEquipmentIcon);
			equipmentPanel.SetSlot2HeadTexture(isShowEquipmentIcon);
		}
	}

	public void ResetUiPosition()
	{
		heroDetailParameterPanel.gameObject.SetActive(true);
		transform.localPosition = defaultUiPosition;
		canAnimation = true;
	}

	public void MoveUiPosition() {
		if (isShowingDescription) {
			UpdateDescriptionDisplay();
			return;
		}
		if (!canAnimation) {
			return;
		}

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_83);
		canAnimation = false;
		// True when the panel sits below y 100, as at -475. In that case it slides back up to 268
		// and shows the parameters. Otherwise it slides down and hides the parameters when the
		// tween completes.
		bool isDefaultPosition = transform.localPosition.y < 100f;

		// Because of the early return above, isShowingDescription is false here, so this always
		// picks nameOnlyWhenHideDescription.
		Vector3 destination = isShowingDescription ? nameOnlyUiPosition : nameOnlyWhenHideDescription;

		if(isDefaultPosition) {
			destination = defaultUiPosition;
			heroDetailParameterPanel.gameObject.SetActive(true);
		}
		
		HOTween.To(transform, 0.2f, new TweenParms()
			.Prop("localPosition",destination)
			.Ease(EaseType.EaseOutQuad)
			.OnComplete(() => {
				if(!isDefaultPosition) {
					heroDetailParameterPanel.gameObject.SetActive(false);
				}
				canAnimation = true;
		}));
	}

	public void UpdateDescriptionDisplay() {
		if (!canAnimation) {
			return;
		}

		// The state flips before the coroutine starts, so successive calls alternate between
		// opening and closing.
		isShowingDescription = !isShowingDescription;
		StartCoroutine(DescriptionAnimation(isShowingDescription));
	}

	IEnumerator DescriptionAnimation(bool isShowDescription) {
		float scaleY = 0;
		// Opening shows the open head texture before scaling up. Closing hides the icons first and
		// swaps the head texture only after the scale finishes.
		if (isShowDescription) {
			scaleY = 1;
			if (equipmentPanel != null) {
				equipmentPanel.SetSlot2HeadTexture(true);
			}
		}
		else {
			if (equipmentPanel != null) {
				equipmentPanel.SetActiveIcon(false);
			}
		}

		canAnimation = false;
		foreach (Transform descriptionTransform in descriptionTransforms) {
			HOTween.To(descriptionTransform, 0.2f, new TweenParms()
				.Prop("localScale", new Vector3(1, scaleY, 1))
				.Ease(EaseType.Linear));
		}

		// Waits the tween's length of 0.2 s instead of tracking when the tweens complete.
		yield return new WaitForSeconds(0.2f);
		if (isShowDescription) {
			if (equipmentPanel != null) {
				equipmentPanel.SetActiveIcon(true);
			}
		}
		else {
			if (equipmentPanel != null) {
				equipmentPanel.SetSlot2HeadTexture(false);
			}
		}
		canAnimation = true;
	}
	protected virtual void UpdateDisplay()
	{
		if (heroDetailNamePanel != null) {
			heroDetailNamePanel.SetPlayerHeroData(playerHeroData);
		}
		heroDetailParameterPanel.SetPlayerHeroData(playerHeroData);
		specialPanel.SetPlayerHeroData(playerHeroData);
		tagSpecialPanel.SetPlayerHeroData(playerHeroData);
		comboPanel.SetPlayerHeroData(playerHeroData);
		if (equipmentPanel != null) {
			equipmentPanel.SetPlayerHeroData(playerHeroData);
		}
	}
}
