/*
 * Stretches each listed transform to 1.2 times its width while keeping its height and depth.
 */
using UnityEngine;

public class ToppokiCoilEffect : MonoBehaviour
{
	[SerializeField]
	public Transform[] Toppoki;
	
	public void Setup()
	{
		Transform[] toppoki = Toppoki;
		foreach (Transform item in toppoki)
		{
			item.transform.localScale = new Vector3(1.2f, 1f, 1f);
		}
	}
}
