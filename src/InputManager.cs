/*
 * Holds the active input provider in a static field and forwards static calls to it. The
 * component's Start installs a DefaultInputProvider, and its Update drives whichever provider is
 * set, every frame.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    public static IInputProvider inputProvider;

    void Awake()
    {

    }

    void Start()
    {
        inputProvider = new DefaultInputProvider();
    }

    public static void SetInputProvider(IInputProvider inputProvider)
    {
		// The parameter hides the static field, so the class name is needed to assign it. Init
		// then runs on the new provider.
		InputManager.inputProvider = inputProvider;
        inputProvider.Init();
    }

    public static void ReqSmash()
    {
        inputProvider.ReqSmash();
    }

    public static void WaitSmash()
    {
        inputProvider.WaitSmash();
    }

    public static bool GetSmashSts()
    {
        return inputProvider.GetSmashSts();
    }

    public static bool ChkSmashWait()
    {
        return inputProvider.ChkSmashWait();
    }

    public static bool GetArrowPoint(ref Vector2 _vectST, ref Vector2 _vectED)
    {
        return inputProvider.GetArrowPoint(ref _vectST, ref _vectED);
    }

    public static Vector2 GetMouseNow()
    {
        return inputProvider.GetMouseNow();
    }

    public static Vector2 GetMouseNowKKD()
    {
        return inputProvider.GetMouseNowKKD();
    }

    void Update()
    {
        if (inputProvider != null) inputProvider.Update();
    }
}
