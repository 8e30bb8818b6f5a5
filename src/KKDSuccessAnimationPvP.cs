/*
 * Wraps a single PvP success stage. PlayKKD clears KKDPvPAnimFlg and starts the stage. Update
 * latches the flag to true once the stage reports it has finished. GetSecondShockWaveFlg forwards
 * the stage's shockwave flag.
 */
using UnityEngine;
using Holoville.HOTween;

public class KKDSuccessAnimationPvP : MonoBehaviour
{
    [SerializeField]
    KKDSuccessPvP kkdPvP;

    public bool KKDPvPAnimFlg = false;

    public void OnEnable()
    {

    }

    public void Awake()
    {
        KKDPvPAnimFlg = false;
    }

    void Update()
    {
        if (kkdPvP.OnFinishFlg)
        {
            if (!KKDPvPAnimFlg)
            {
                KKDPvPAnimFlg = true;
            }
        }
    }

    public void PlayKKD()
    {
        KKDPvPAnimFlg = false;
        kkdPvP.SetUp();
    }

    public bool GetSecondShockWaveFlg()
    {
        return kkdPvP.ShockWaveFlg;
    }
}
