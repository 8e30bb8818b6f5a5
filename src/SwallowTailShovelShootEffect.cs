/*
 * Exposes a write-only depth setter for one NGUI sprite.
 */
using UnityEngine;

public class SwallowTailShovelShootEffect : MonoBehaviour
{
	[SerializeField] private UISprite imageObj;

	public int setDepth {
		set { imageObj.depth = value; }
	}
}
