/*
 * Spawns a DebugToast from a prefab under the singleton's transform, 300 units below its origin,
 * then sets the message and starts the animation.
 */
using Beltelio;
using UnityEngine;

public class DebugToastManager : Singleton<DebugToastManager>
{
    [SerializeField] private DebugToast debugToastPrefab;

    public static void Show(string message)
    {
        // When no instance exists the message is dropped without an error.
        if (Instance != null)
        {
            Instance.ShowInner(message);
        }
    }

    private void ShowInner(string message)
    {
        var obj = Instantiate(debugToastPrefab);
        obj.gameObject.SetParent(transform);
        obj.transform.Identify();
        obj.transform.localPosition = Vector3.down * 300;
        obj.SetMessage(message);
        obj.StartAnimation();
    }
}
