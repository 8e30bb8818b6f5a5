/*
 * Runs the first success stage. Awake hides every part. SetUp shows the optional Base and
 * blackPanel, the panel at 0.6 alpha. One frame later the mark and fire appear, and after 1.5 s
 * the container fades to 0 over 0.3 s. Then OnFinish runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Beltelio;

public class KKDSuccessFirst : MonoBehaviour
{
    [SerializeField]
    GameObject nikuMark;

    [SerializeField]
    GameObject fireEffect;

    [SerializeField]
    GameObject Base;

    [SerializeField]
    UIPanel container;

    [SerializeField]
    ColorObject blackPanel;

    public Action OnFinish;

    public void OnEnable()
    {
    }

    public void Awake()
    {
        // Base and blackPanel may be left unassigned, so both are null-checked here and in SetUp.
        if (Base != null)
        {
            Base.SetActive(false);
        }

        nikuMark.SetActive(false);
        fireEffect.SetActive(false);

        if (blackPanel != null)
        {
            blackPanel.gameObject.SetActive(false);
        }
        container.alpha = 1f;
    }

    [ContextMenu("Execute")]
    //ここから
    public void SetUp()
    {
        nikuMark.SetActive(false);
        fireEffect.SetActive(false);

        if (blackPanel != null)
        {
            blackPanel.gameObject.SetActive(true);
            blackPanel.alpha = 0.6f;
        }
        // The container is restored to full alpha because the previous run left it at 0.
        container.alpha = 1f;

        if (Base != null)
        {
            Base.SetActive(true);
        }

        StartCoroutine(CoPlayAnimation());
    }

    IEnumerator CoPlayAnimation()
    {
        yield return null;

        nikuMark.SetActive(true);
        fireEffect.SetActive(true);

        yield return new WaitForSeconds(1.5f);

        // OnFinish runs only when the fade completes, about 1.8 s after SetUp.
        HOTween.To(container, 0.3f, new TweenParms().Prop("alpha", 0.0f).Ease(EaseType.Linear).OnComplete(() =>
        {
            OnFinish.Call();
        }));
    }
}
