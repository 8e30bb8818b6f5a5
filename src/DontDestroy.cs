/*
 * Keeps the object this is attached to alive across scene loads, marked once in Awake.
 */
using UnityEngine;

/// <summary>
/// シーンをまたいでも破棄しないオブジェクト
/// </summary>
public class DontDestroy : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
