/*
 * Helpers for the Unity transform hierarchy: cloning a prefab under a parent while copying its
 * local pose, combining the renderer bounds of a subtree, and setting the active state across a
 * subtree. The bounds and active-state helpers recurse depth-first through every child.
 */
using UnityEngine;

namespace Beltelio.Util {
	/// <summary>
	/// ゲームオブジェクトを操作するUtil系のクラス
	/// </summary>
	public static class ObjectUtil {
		/// <summary>
		/// 指定したプレハブからゲームオブジェクトのインスタンスを生成し、
		/// 親も含めて同じ設定をセットして返す
		/// </summary>
		/// <returns>生成したGameObject</returns>
		/// <param name="prefab">複製するプレハブ</param>
		/// <param name="parent">親にするTransform。nullの場合はプレハブと同じParent</param>
		public static GameObject CloneGameObject(GameObject prefab, Transform parent = null)
		{
			GameObject instance = UnityEngine.Object.Instantiate(prefab) as GameObject;
			
			if (parent != null) {
				// Setting Transform.parent keeps the world pose, so the local values below are
				// copied afterwards to match the prefab's placement under the new parent.
				instance.transform.parent = parent;
			} else {
				instance.transform.parent = prefab.transform.parent;
			}
			
			instance.transform.localPosition = prefab.transform.localPosition;
			instance.transform.localRotation = prefab.transform.localRotation;
			instance.transform.localScale = prefab.transform.localScale;
			
			return instance;
		}
		/// <summary>
		/// 指定したプレハブをインスタンス化し、同じ座標・回転・親設定にそろえ、コンポーネントを返す
		/// </summary>
		/// <returns>生成したGameObjectのコンポーネント</returns>
		/// <param name="prefab">プレハブ</param>
		/// <param name="parent">親にするTransform。nullの場合はプレハブと同じParent</param>
		public static T CloneGameObject<T>(T prefab, Transform parent = null) where T : Component {
			GameObject instance = CloneGameObject(prefab.gameObject, parent);
			// Returns the first T on the clone's root object.
			return instance.GetComponent<T>();
		}
		
		/// <summary>
		/// 指定したTransform以下のGameObjectで、
		/// Renderer.boundsから特定の矩形領域の取得し、
		/// pBoundにセットした矩形領域を返す
		/// </summary>
		/// <param name="transform">含まれるRenderer以下</param>
		/// <param name="pBound">返す矩形領域化を渡す</param>
		/// <param name="encapsulate">true なら指定した矩形を含む最小矩形を返す</param>
		public static bool GetBoundWithChildren(Transform transform, ref Bounds pBound , ref bool encapsulate)
		{
			Bounds encapsulateBounds; encapsulateBounds = new Bounds();
			bool isbound = false;

			if (transform.gameObject.GetComponent(typeof(Renderer)))
			{
				encapsulateBounds = transform.gameObject.GetComponent<Renderer>().bounds;
				
				// The caller passes encapsulate as false to start fresh. The first renderer found
				// then overwrites pBound and flips the flag, and later renderers only grow the
				// box; for example, boxes spanning x 0..1 and 3..4 give 0..4.
				if (encapsulate)
				{
					pBound.Encapsulate(encapsulateBounds.min);
					pBound.Encapsulate(encapsulateBounds.max);
				}
				else
				{
					pBound.min = encapsulateBounds.min;
					pBound.max = encapsulateBounds.max;
					encapsulate = true;
				}
				
				isbound = true;
			}
			
			//全ての子Transformに対して再帰的に実行する
			foreach (Transform n in transform)
			{
				// pBound and the flag are shared by ref, so a renderer in any descendant extends
				// the same box.
				if (GetBoundWithChildren(n, ref pBound,ref encapsulate))
				{
					isbound = true;
				}
			}
			
			// Returns false when no renderer exists anywhere in the subtree; pBound is then left
			// untouched.
			return isbound;
		}

		/// <summary>
		/// 指定したTransform以下のGameObjectのアクティブ状態を再帰的に設定する
		/// </summary>
		/// <param name="trans">対象のTransform</param>
		/// <param name="isActive">アクティブかどうか</param>
		public static void SetActiveRecursively(Transform trans, bool isActive)
		{
			// SetActive is skipped when the state already matches, but the recursion into the
			// children still runs.
			if(trans.gameObject.activeSelf != isActive)
			{
				trans.gameObject.SetActive(isActive);
			}
			
			for (int i = 0; i < trans.childCount; i++)
			{
				Transform child = trans.GetChild(i);
				SetActiveRecursively(child, isActive);
			}
		}
	}
}
