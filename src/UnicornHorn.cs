/*
 * Turns a single effect object on or off through SetEffect.
 */
using UnityEngine;

public class UnicornHorn : MonoBehaviour
{
	[SerializeField]
	private GameObject effect;

	//	=============================================================================================
	public void SetEffect(bool isActive)
	{
		effect.SetActive(isActive);
	}
}
