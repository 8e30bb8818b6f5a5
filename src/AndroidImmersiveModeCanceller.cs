/// <summary>
/// Androidのフルスクリーン表示をオフにするスクリプト
/// </summary>
public class AndroidImmersiveModeCanceller : UnityEngine.ScriptableObject
{
    /// <summary>
    /// Unity calls this when the asset is loaded or enabled.
    /// </summary>
    void OnEnable()
    {
        UnityEngine.Screen.fullScreen = false;
    }
}
