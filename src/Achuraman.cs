/*
 * Shows and hides a sprite object and a sweat object on request; sweating and crying reuse the
 * same sweat object.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;

public class Achuraman : BaseScript
{
	[SerializeField] private GameObject spriteBase;
	[SerializeField] private GameObject sweatBase;

    public void ShowSprite()
    {
		spriteBase.SetActive(true);
    }

    public void HideSprite()
    {
		spriteBase.SetActive(false);
    }

    public void StopSweat()
    {
		sweatBase.SetActive(false);
    }

    public void StartSweat()
    {
		sweatBase.transform.localPosition = (Vector3.up * 48.3f);
		sweatBase.SetActive(true);
    }

	public void StopCrying()
	{
		StopSweat();
	}

	public void StartCrying()
	{
		// Crying puts the sweat object at the origin, whereas StartSweat lifts it 48.3 units up;
		// both are turned off through StopSweat.
		sweatBase.transform.localPosition = (Vector3.zero);
		sweatBase.SetActive(true);
	}
}
