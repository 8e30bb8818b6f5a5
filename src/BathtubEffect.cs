/*
 * Exposes a write-only alpha for one bathtub sprite.
 */
using UnityEngine;

public class BathtubEffect : MonoBehaviour
{
	[SerializeField] private UISprite bathTubObj = null;

	//	プロパティ
	public float CoolButhAlpha { set { bathTubObj.alpha = value; } }
}
