/// <summary>
/// staticインスタンス
/// </summary>
public class DebugStaticCoroutine : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake or by the lazy lookup in the instance property, whichever runs first.
    /// </summary>
    private static DebugStaticCoroutine mInstance = null;

    private static DebugStaticCoroutine instance
    {
        get
        {
            if (mInstance == null)
            {
                // An existing component in the scene is reused before a new one is created.
                mInstance = (DebugStaticCoroutine)FindObjectOfType(typeof(DebugStaticCoroutine));

                if (mInstance == null)
                {
                    // If none is found, a new GameObject named StaticCoroutine is created to host
                    // the coroutines.
                    mInstance = new UnityEngine.GameObject("StaticCoroutine").AddComponent<DebugStaticCoroutine>();
                }
            }

            return mInstance;
        }
    }
    /// <summary>
    /// コルーチンを実行
    /// </summary>
    /// <param name="coroutine"></param>
    public static void DoCoroutine(System.Collections.IEnumerator coroutine)
    {
        // Outside debug builds the coroutine is dropped and never started.
        if (Config.isDebug)
        {
            instance.StartCoroutine(instance.Perform(coroutine));
        }
    }
    //---------------------------------------------------------
    // private methods
    //---------------------------------------------------------
    void Awake()
    {
        // Only the first instance to wake registers itself; later ones do not replace it.
        if (mInstance == null)
        {
            mInstance = this;
        }
    }

    private System.Collections.IEnumerator Perform(System.Collections.IEnumerator coroutine)
    {
        // The wrapper runs the given coroutine on this component, so it stops if this host is
        // disabled or destroyed.
        yield return StartCoroutine(coroutine);
    }
}
