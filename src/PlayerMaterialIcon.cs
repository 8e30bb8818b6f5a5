/*
 * Shows a material icon with its owned amount, optionally pulsing the amount label between cyan
 * and yellow when the material can evolve.
 */
using Niku.Models.Data;
using UnityEngine;

public class PlayerMaterialIcon : Beltelio.Scene.BaseScript
{
    [SerializeField] private MaterialIcon materialIcon;
    [SerializeField] private UILabel amountLabel;
    [SerializeField] private GameObject glowSprites;
    public System.Action<PlayerMaterialData> onClick;

    public PlayerMaterialData playerMaterialData { get; private set; }

    public void SetPlayerMaterialData(PlayerMaterialData playerMaterialData, bool showEvolutionHintIfPossible = false)
    {
        this.playerMaterialData = playerMaterialData;
        materialIcon.SetMaterialData(playerMaterialData.materialData);
        amountLabel.text = string.Format("{0}個", playerMaterialData.amount);
        if (showEvolutionHintIfPossible && this.playerMaterialData.canEvolute)
        {
            if (glowSprites != null)
            {
                glowSprites.SetActive(true);
            }

            // Killing any running tween first keeps repeated calls from stacking tweens. The loop
            // is an endless yoyo at 0.3 s per leg.
            Holoville.HOTween.HOTween.Kill(amountLabel);
            amountLabel.color = Color.cyan;
            Holoville.HOTween.HOTween.To(amountLabel, 0.3f, new Holoville.HOTween.TweenParms().Prop("color", Color.yellow).Ease(Holoville.HOTween.EaseType.Linear).Loops(-1, Holoville.HOTween.LoopType.Yoyo));
        }
        else
        {
            if (glowSprites != null)
            {
                glowSprites.SetActive(false);
            }

            // Reused icons stop pulsing here and return to white.
            Holoville.HOTween.HOTween.Kill(amountLabel);
            amountLabel.color = Color.white;
        }
    }

    public void OnClickIcon()
    {
        // Passes the data stored by the last SetPlayerMaterialData call to the click handler.
        onClick.Call(playerMaterialData);
    }
}
