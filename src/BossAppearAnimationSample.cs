/*
 * Holds only an inspector reference to a boss appear animation and has no behaviour of its own.
 */
using UnityEngine;

public class BossAppearAnimationSample : MonoBehaviour {

	// Inspector
	[SerializeField]
	BossAppearAnimation bossAppearAnimation;
}
