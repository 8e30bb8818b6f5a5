/*
 * Offers a shared loader over Unity's Resources folder, whose texture helper tries candidate paths
 * in order.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Resources以下を読み込むクラス.
/// 各シーンあるいはUIを開いたときに必要なリソースは、Resourcesフォルダ以下に置く.
/// </summary>
public class ResourceLoader
{
    /// <summary>
    /// ResourceLoaderのインスタンス
    /// </summary>
    public static ResourceLoader instance{ get { return SingletonContainer.GetInstance<ResourceLoader>(); } }

    private Texture LoadTexture(List<string> pathList)
    {
        Object result = null;
        // Stops at the first path that loads; if none does, result stays null and the method
        // returns null.
        foreach (var path in pathList)
        {
            result = Resources.Load(path);
            if (result != null)
            {
                break;
            }
        }
        return (Texture)result;
    }
}
