/*
 * Each frame puts the follower's depth one below the target's when the follower has the greater z,
 * and one above otherwise, equal z included.
 */
using UnityEngine;

/// <summary>
/// 基準オブジェクトの深度に対して
/// アタッチしているオブジェクトの深度が+-1の値を代入
/// </summary>
public class DepthZPositonAdjuster : MonoBehaviour
{
	[SerializeField] private UIWidget target;
	[SerializeField] private UIWidget follower;

	void Update ()
	{
		follower.depth = this.target.depth;

		if(target.transform.position.z < follower.transform.position.z) {
			// 手前に補正
			--follower.depth;

		} else {
			++follower.depth;
		}
	}
}
