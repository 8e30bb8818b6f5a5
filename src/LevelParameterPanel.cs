/*
 * Drives the small label panel on a hero grid icon. SetSortParameter picks the text for the
 * current sort key and a display state, and LateUpdate turns that state into label alphas every
 * frame. In the Toggle state, the level label and the parameter labels take their alphas from the
 * shared SortParameterToggleManager, so all panels alternate together. The Icon state hides every
 * label and relies on the combo or attack-type sprite instead.
 */
using Niku.Models.Data;
using Beltelio.Scene;
using UnityEngine;

public class LevelParameterPanel : BaseScript
{
	public enum State
	{
		Hidden,
		Level,
		Parameter,
		LongParameter,
		Toggle,
		Icon
	}

	public enum MainLabelShowType
	{
		Level,
		HeroNumber,
		Kizuna,
		PlayerHeroCount
	}

	[SerializeField]
	private UILabel levelLabel;

	[SerializeField]
	private UILabel anyParameterLabel;

	[SerializeField]
	private UILabel longParameterLabel;

	[SerializeField]
	private UISprite comboIconSprite;

	[SerializeField]
	private UISprite attackTypeIconSprite;

	[SerializeField]
	private GameObject maxIconGameObject;

	[SerializeField]
	private UILabel kizunaParameterLabel;

	/// <summary>
	/// Setting this property directly changes the state without the label colour update that
	/// SetState applies.
	/// </summary>
	public State state { get; set; }

	public UISprite comboIcon
	{
		get
		{
			return comboIconSprite;
		}
	}

	public void LateUpdate()
	{
		if (state == State.Toggle)
		{
			levelLabel.alpha = SortParameterToggleManager.instance.alphaA;
			anyParameterLabel.alpha = SortParameterToggleManager.instance.alphaB;
			longParameterLabel.alpha = SortParameterToggleManager.instance.alphaB;
		}
		else if (state == State.Icon)
		{
			levelLabel.alpha = 0f;
			anyParameterLabel.alpha = 0f;
			longParameterLabel.alpha = 0f;
		}
		else
		{
			// For Level, Parameter and LongParameter, exactly one of the three labels is opaque.
			// Hidden leaves all three at 0.
			levelLabel.alpha = ((state == State.Level) ? 1 : 0);
			anyParameterLabel.alpha = ((state == State.Parameter) ? 1 : 0);
			longParameterLabel.alpha = ((state == State.LongParameter) ? 1 : 0);
		}
	}

	public void SetState(State state)
	{
		this.state = state;
		// The Parameter state shows white text, and every other state, Toggle included, turns the
		// parameter label cyan.
		anyParameterLabel.color = ((state == State.Parameter) ? Color.white : Color.cyan);
	}

	public void SetSortParameter(SortParameter sortParameter, PlayerHeroData playerHeroData, MainLabelShowType mainLabelShowType, PlayerHeroGridIcon.State iconState)
	{
		// In card-number mode the level label is overwritten, so toggling alternates between the
		// card number and the sort value.
		if (mainLabelShowType == MainLabelShowType.HeroNumber)
		{
			levelLabel.text = "No." + playerHeroData.cardNumber;
			maxIconGameObject.SetActive(false);
		}
		// Defaults to the level, which stays as the parameter text for cases that do not set their
		// own.
		string text = playerHeroData.level.ToString();
		string longText = string.Empty;
		kizunaParameterLabel.text = string.Empty;
		// Both icon sprites start disabled, so only the Combo or ReflectAndPierce case turns one
		// back on.
		comboIconSprite.enabled = false;
		if (attackTypeIconSprite != null)
		{
			attackTypeIconSprite.enabled = false;
		}
		switch (sortParameter)
		{
		case SortParameter.Rarity:
			text = playerHeroData.rarity.ToString();
			SetState(State.Toggle);
			break;
		case SortParameter.Hp:
			text = playerHeroData.hp.ToString();
			SetState(State.Toggle);
			break;
		case SortParameter.Attack:
			text = playerHeroData.attack.ToString();
			SetState(State.Toggle);
			break;
		case SortParameter.Kizuna:
			text = playerHeroData.kizunaText;
			SetState(State.Toggle);
			break;
		case SortParameter.HeroNo:
			text = "No." + playerHeroData.cardNumber;
			// When the level label already shows the number, the parameter label alone is shown in
			// white instead of toggling between identical texts.
			if (mainLabelShowType == MainLabelShowType.HeroNumber)
			{
				SetState(State.Parameter);
			}
			else
			{
				SetState(State.Toggle);
			}
			break;
		case SortParameter.Combo:
			if (comboIconSprite != null)
			{
				comboIconSprite.enabled = true;
				ComboIconHelper.SetSpriteName(comboIconSprite, playerHeroData.comboData);
			}
			// The Combo, Ability, HeroGroup, ReflectAndPierce and default cases assign state
			// directly, so the parameter label keeps the colour from the last SetState call.
			state = State.Icon;
			break;
		case SortParameter.Ability:
			state = State.Level;
			break;
		case SortParameter.HeroGroup:
			longText = playerHeroData.heroCategoryName;
			state = State.LongParameter;
			break;
		case SortParameter.ReflectAndPierce:
			if (attackTypeIconSprite != null)
			{
				maxIconGameObject.SetActive(false);
				levelLabel.text = string.Empty;
				attackTypeIconSprite.enabled = true;
				// Heroes with the normal attack type get the reflect icon, and every other type
				// gets the pierce icon.
				attackTypeIconSprite.spriteName = ((playerHeroData.heroData.attackTypeEnum == AttackType.Normal) ? "icn_reflect" : "icn_through");
			}
			state = State.Icon;
			break;
		default:
			state = State.Level;
			// In Kizuna mode the state ends as Parameter, so the parameter label shows the level
			// text while the kizuna label carries the prefixed kizuna value. In PlayerHeroCount
			// mode the state stays Level.
			if (mainLabelShowType == MainLabelShowType.Kizuna)
			{
				kizunaParameterLabel.gameObject.SetActive(true);
				maxIconGameObject.SetActive(false);
				kizunaParameterLabel.text = "絆" + playerHeroData.kizuna;
				SetState(State.Parameter);
			}
			else if (mainLabelShowType == MainLabelShowType.PlayerHeroCount)
			{
				kizunaParameterLabel.gameObject.SetActive(true);
				maxIconGameObject.SetActive(false);
				kizunaParameterLabel.text = "×" + PlayerHeroData.GetCollectionCountList(playerHeroData);
			}
			break;
		}
		anyParameterLabel.text = text;
		longParameterLabel.text = longText;
	}
}
