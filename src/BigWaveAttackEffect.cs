/*
 * Stages a stack of cards through division, bridge, break and end phases, calling each
 * BigWaveAttackCard in turn with a small fixed-time stagger. Setup restacks the cards and gives
 * them fresh draw depths and random faces; it is rerun at the start of the division and bridge
 * phases. Each phase starts the per-card animations without waiting for them, so its coroutine
 * finishes about when the last card has started, not when it has stopped. Even indexes are pulled
 * right and odd indexes left.
 */
using System.Collections;
using System.Collections.Generic;
using At.Pkgs.Logging;
using UnityEngine;

public class BigWaveAttackEffect : Beltelio.Scene.BaseScript
{
    [SerializeField]
    private List<BigWaveAttackCard> cardList;

    [ContextMenu("Setup")]
    public void Setup()
    {
        for (int i = 0; i < cardList.Count; ++i)
        {
            // Cards sit 0.8 units apart upward, and the earlier card gets the higher depth: with 5
            // cards, card 0 gets depth 105 and card 4 gets 101.
            cardList[i].transform.localPosition = Vector3.up * (float)i * 0.8f;
            cardList[i].GetComponentInChildren<UIWidget>().depth = 100 + cardList.Count - i;
            cardList[i].Init();
            cardList[i].Setup();
        }
    }

    public void SetCardScale(float scale)
    {
        cardList.ForEach((aCard)=> aCard.transform.localScale = Vector3.one * scale);
    }

    public IEnumerator StartDivisionAnimationCo()
    {
        Setup();

        for (int i = 0; i < cardList.Count; ++i )
        {
            yield return this.WaitForFixedSeconds(0.02f);

            bool isPullRight = (i % 2) == 0;
            float posY = ((float)i) * 25f;

            PlayCardSE();

            cardList[i].StartPullAnimation(isPullRight, cardList.Count - i);
        }

        yield return null;
    }

    public IEnumerator StartBridgeAnimationCo()
    {
        Setup();
 
        for (int i = 0; i < cardList.Count; ++i)
        {
            bool isPullRight = (i % 2) == 0;
            // Bridge heights rise 25 units per card from 70. The sine puts Z at 0 at both ends and
            // 100 at the middle: with 5 cards, card 1 gets about 70.7 and card 2 exactly 100. A
            // single card gets 0 instead of dividing by zero.
            float posY = ((float)i) * 25f + 70f;
            // i is cast to float, and the angle runs from 0 to 180 degrees across the cards.
            float posZ = cardList.Count > 1 ? Mathf.Sin((float)i / (cardList.Count - 1) * 180f * Mathf.Deg2Rad) * 100f : 0f;
            Vector3 targetPos = new Vector3(0f, posY, posZ);

            // All cards are first posed pulled out and invisible, then pushed in one by one in the
            // next loop.
            cardList[i].SetPos(targetPos, isPullRight, cardList.Count - i);
        }

        for (int i = 0; i < cardList.Count; ++i)
        {
            yield return this.WaitForFixedSeconds(0.01f);
            cardList[i].StartPushAnimation();
        }

        yield return null;
    }

    public IEnumerator BreakBridgeAnimationCo()
    {
        yield return this.WaitForFixedSeconds(0.2f);

        for (int i = 0; i < cardList.Count; ++i)
        {
            yield return this.WaitForFixedSeconds(0.01f);

            bool isPullRight = (i % 2) == 0;
            PlayCardSE();
            // Vector3.zero returns each card's root to the stack origin at the end of its turn,
            // with its depth set to Count - i.
            cardList[i].StartCardTurnAnimation(Vector3.zero, isPullRight, cardList.Count - i);
        }

        yield return null;
    }

    public IEnumerator EndDivisionAnimationCo()
    {
        for (int i = 0; i < cardList.Count; ++i)
        {
            yield return this.WaitForFixedSeconds(0.01f);
            PlayCardSE();
            cardList[i].StartPushAnimation();
        }

        yield return null;
    }

    /// <summary>
    /// The timeScale test is an exact match, so any timeScale other than 1, for example 0.5 in slow
    /// motion, also mutes the card sound, not only a pause at 0.
    /// </summary>
    private void PlayCardSE()
    {
        // ポーズ中は鳴らさない
        if(Beltelio.Singleton<SoundManagerUI>.Instance != null && UnityEngine.Time.timeScale == 1f)
        {
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_82);
        }
    }
}
