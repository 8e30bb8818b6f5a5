/*
 * In Awake, replaces this placeholder object with an instance of prefab at the same position,
 * rotation and parent, then destroys itself.
 */
using UnityEngine;

public class PrefabLink : Beltelio.Scene.BaseScript
{
	/// <summary>
	/// 差し替えたいprefab
	/// </summary>
	public GameObject prefab;

	public override void Awake ()
	{
		GameObject link = Instantiate (this.prefab, this.transform.position, this.transform.rotation) as GameObject;
		link.transform.parent = this.transform.parent;

		Destroy (this.gameObject);
	}
}
