/*
 * Sets a spider's idle head sprite and aura particle colour from a strength value, using the same
 * sprite-number lookup as the curse animation.
 */
using UnityEngine;

public class BlackWidowSpider : Beltelio.Scene.BaseScript
{
	[SerializeField]
	UISprite spiderHead;
	[SerializeField]
	ParticleSystem aura;

	public void SetStrength(int _strength)
	{
		spiderHead.spriteName = string.Format("Stay_Face_{0}", EnemyGimmick_BlackWidowCurse.GetSpriteNumber(_strength));
		spiderHead.MakePixelPerfect();

		aura.startColor = EnemyGimmick_BlackWidowCurse.GetAuraColor(_strength);
	}
}
