/*
 * Chains two success stages. Setup, one frame later, gives the first stage PlayKKDSecond as its
 * finish callback and starts it. That callback hides the first stage and starts the second. Update
 * latches KKDSuccesAnimFlg to true once the second stage reports OnFinishFlg. Setup and
 * PlayKKDSecond clear it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class KKDSuccessAnimation : MonoBehaviour
{
    [SerializeField]
    KKDSuccessFirst kkdFirst;

    [SerializeField]
    KKDSuccessSecond kkdSecond;

    public bool KKDSuccesAnimFlg = false;

    public void OnEnable()
    {

    }

    public void Awake()
    {
        KKDSuccesAnimFlg = false;
    }

    void Update()
    {
        if (kkdSecond.OnFinishFlg)
        {
            if (!KKDSuccesAnimFlg)
            {
                KKDSuccesAnimFlg = true;
            }
        }
    }

    [ContextMenu("Execute")]
    //ここから
    public void Setup()
    {
        KKDSuccesAnimFlg = false;
        StartCoroutine(CoPlayAnimation());
    }

    IEnumerator CoPlayAnimation()
    {
        yield return null;
        // The callback must be assigned before SetUp, because the first stage invokes it when its
        // fade completes.
        kkdFirst.OnFinish = PlayKKDSecond;
        kkdFirst.SetUp();

    }

    public void PlayKKDSecond()
    {
        KKDSuccesAnimFlg = false;
        kkdFirst.gameObject.SetActive(false);
        kkdSecond.SetUp();
    }

    /// <summary>
    /// Forwards the second stage's shockwave flag for callers that poll it.
    /// </summary>
    public bool GetSecondShockWaveFlg()
    {
        return kkdSecond.ShockWaveFlg;
    }
}
