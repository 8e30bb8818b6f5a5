/*
 * Shows a character's attack head and body sprites, scaled by that character's chrScale, with the
 * atlases taken from its ball sprites.
 */
using UnityEngine;

public class SdCharacterPanel : MonoBehaviour
{
	[SerializeField]
	private UISprite headSprite;
	
	[SerializeField]
	private UISprite bodySprite;
	
	/// <summary>
	/// Fetches the UIPanel with GetComponent on every access rather than caching it.
	/// </summary>
	public UIPanel panel
	{
		get
		{
			return GetComponent<UIPanel>();
		}
	}
	
	public void Awake()
	{
	}
	
	/// <summary>
	/// The atlases are copied from chrStatus.chrBall, so the "attack_head" and "attack_body" sprite
	/// names must exist in those atlases.
	/// </summary>
	public void SetChrStatus(ChrStatus chrStatus)
	{
		base.transform.localScale = Vector3.one * chrStatus.chrScale;
		headSprite.atlas = chrStatus.chrBall.headSprite.atlas;
		headSprite.MakePixelPerfect();
		headSprite.spriteName = "attack_head";
		bodySprite.atlas = chrStatus.chrBall.bodySprite.atlas;
		bodySprite.MakePixelPerfect();
		bodySprite.spriteName = "attack_body";
	}
}
