/*
 * Switches a remote-control charge display between showing its three bullets and showing its body,
 * and exposes the bullets by index.
 */
using UnityEngine;

/// <summary>
/// リモコン型チャージに使用する制御用
/// </summary>
public class RemoteControlCapEffect : Beltelio.Scene.BaseScript
{
    [SerializeField]
    protected BulletBase main;

    [SerializeField]
    protected BulletBase sub1;

    [SerializeField]
    protected BulletBase sub2;

    /// <summary>
    /// リモコン部分
    /// </summary>
    [SerializeField]
    protected GameObject body;

    /// <summary>
    /// 制御用
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public virtual BulletBase this[int index]
    {
        // Indexes are compared with the integer values of BulletType; any other index, including a
        // negative one, falls back to main.
        get
        {
            switch(index)
            {
                case (int)BulletType.Main: return main;
                case (int)BulletType.Sub1: return sub1;
                case (int)BulletType.Sub2: return sub2;
                default: return main;
            }
        }
    }

    /// <summary>
    /// どっちのモードにするか設定する
    /// </summary>
    /// <param name="_bulletFlag">弾を表示するか</param>
    /// <param name="_scale">大きさ（1を基準）</param>
    public void SelectBulletMode(bool _bulletFlag, float _scale = 1.0f)
    {
        // Bullet mode shows main, sub1 and sub2, hides the body and scales the bullets on X and Y
        // only: _scale 1.5 gives (1.5, 1.5, 1).
        if (_bulletFlag)
        {
            main.gameObject.SetActive(true);
            sub1.gameObject.SetActive(true);
            sub2.gameObject.SetActive(true);
            body.gameObject.SetActive(false);
            Vector3 moddedScale = new Vector3(_scale, _scale, 1f);
            main.transform.localScale = moddedScale;
            sub1.transform.localScale = moddedScale;
            sub2.transform.localScale = moddedScale;
        }
        else
        {
            // Body mode hides the bullets without touching their scale, so the last scale set
            // carries over to the next bullet mode.
            main.gameObject.SetActive(false);
            sub1.gameObject.SetActive(false);
            sub2.gameObject.SetActive(false);
            body.gameObject.SetActive(true);
        }
    }
}
