/*
 * Launches a given number of bat flights outward or inward, cycling through the bat list when the
 * number exceeds its size. Outward flights start at the origin and fade out along random
 * directions. Inward flights come from a ring toward the centre. Without an enemy hit they use a
 * wave alpha. With a hit they start filled and fade in, then all bats fade together after the last
 * launch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;

public class VampirismBatsMain : MonoBehaviour
{
    #region Serialized.
    [SerializeField] private List<VampirismBat> Bats;
    #endregion

    public Coroutine OutMovement(int batsCount, float duration, float moveDistance = 150)
    {
        var interval = duration / batsCount;
        var totalBatCounts = Bats.Count;
        // Flight time equals the interval times the list size, so a bat's next turn comes just as
        // its previous flight ends. For example, 6 flights over 1.2 s with 4 bats gives a 0.2 s
        // interval and 0.8 s flights.
        var durationPerBat = interval * totalBatCounts;
        return StartCoroutine(OutwardsMovement(batsCount, moveDistance, interval, durationPerBat));
    }

    private IEnumerator OutwardsMovement(int batCount, float moveDistance, float interval, float durationPerBat)
    {
        Bats.ForEach((obj) =>
        {
            obj.SetAlpha(0);
        });

        var index = 0;
        for (int i = 0; i < batCount; i++)
        {
            var bat = Bats[index];
            var angle = UnityEngine.Random.Range(0f, 360f);
            var endPos = Vector2.up.GetRotated(angle) * moveDistance;
            StartCoroutine(MoveOutBats(bat, Vector2.zero, endPos, durationPerBat));

            // The index wraps, so with 4 bats and 6 flights bats 0 and 1 fly twice.
            index = (index + 1) % Bats.Count;

            yield return this.WaitForFixedSeconds(interval);
        }
    }

    private IEnumerator MoveOutBats(VampirismBat targetBat, Vector2 startPos, Vector2 endPos, float duration)
    {
        var batTransform = targetBat.transform;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            targetBat.SetAlpha(NikuEase.Lerp(1f, 0, t));
            batTransform.localPosition = NikuEase.Lerp(startPos, endPos, t, NikuEase.EASING.QuadOut);
        }, duration));
    }

    public Coroutine InMovement(int batsCount, float duration, bool isEnemyHit, float moveDistance = 150)
    {
        var interval = duration / batsCount;
        var totalBatCounts = Bats.Count;
        var durationPerBat = interval * totalBatCounts;
        return StartCoroutine(InwardsMovement(batsCount , moveDistance, interval, durationPerBat, isEnemyHit));
    }

    private IEnumerator InwardsMovement(int batCount, float moveDistance, float interval, float durationPerBat, bool isEnemyHit)
    {
        Bats.ForEach((obj) =>
        {
            obj.SetAlpha(0);
            obj.SetFill(isEnemyHit ? 1 : 0);
        });

        var index = 0;
        for (int i = 0; i < batCount; i++)
        {
            var bat = Bats[index];
            var angle = UnityEngine.Random.Range(0f, 360f);
            var startPos = Vector2.down.GetRotated(angle) * moveDistance;
            // Inward flights stop on the same ray within a quarter of moveDistance from the
            // centre, so 0 to 37.5 for 150.
            var endPos = Vector2.down.GetRotated(angle) * UnityEngine.Random.Range(0, moveDistance / 4);
            StartCoroutine(MoveInBats(bat, startPos, endPos, durationPerBat, isEnemyHit));

            index = (index + 1) % Bats.Count;

            yield return this.WaitForFixedSeconds(interval);
        }


        // The group fade starts right after the last launch without waiting for the flights, so it
        // overlaps the final flights' own alpha tweens.
        if (isEnemyHit)
        {
            StartCoroutine(Fade.FloatFade((_t) =>
            {
                Bats.ForEach((obj) =>
                {
                    obj.SetAlpha(1 - _t);
                });
            }, 0.3f));
        }

    }

    private IEnumerator MoveInBats(VampirismBat targetBat, Vector2 startPos, Vector2 endPos, float duration, bool isEnemyHit)
    {
        var batTransform = targetBat.transform;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            if (!isEnemyHit)
            {
                // Without a hit, alpha follows the wave easing between 0 and 1. With a hit, it
                // rises with quad-out easing and the group fade clears it afterwards.
                targetBat.SetAlpha(NikuEase.LerpWave(0f, 1, t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0));
            }
            else
            {
                targetBat.SetAlpha(NikuEase.Lerp(0f, 1, t, NikuEase.EASING.QuadOut));
            }
            batTransform.localPosition = NikuEase.Lerp(startPos, endPos, t, NikuEase.EASING.QuadOut);
        }, duration));
    }
}
