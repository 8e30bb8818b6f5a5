/*
 * Plays a bat swarm attack in timed phases. GroupUp flies the bats in from a ring, then each bat
 * bobs in place while the whole swarm's fill rises. A callback receives one bat's position per
 * hit, and SpreadOut scatters the bats outward while fading them. Every phase is a fraction of one
 * duration, and several tweens start without being waited on, so phases overlap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class VampirismBatAttack : MonoBehaviour
{
    #region Serialized.
    [SerializeField] private List<VampirismBat> Bats;
    #endregion

    public Coroutine AttackAnimation(int hitCount, float duration, Action<Vector2> callback)
    {
        return StartCoroutine(Animation(hitCount, duration, callback));
    }

    private IEnumerator Animation(int hitCount, float duration, Action<Vector2> callback)
    {
        // With duration 2 and hitCount 4, the gather yields 0.5 s and bobbing runs 1 s from 0.5.
        // The fill rises over 0.5 s from 0.75, and hits fire at 0.75, 0.875, 1.0 and 1.125. A
        // pause runs from 1.25 to 1.5, and the spread then yields for 0.4 s.
        yield return GroupUp(duration / 4, 150);

        var index = 0;
        Bats.ForEach((obj) =>
        {
            StartCoroutine(IdleAnimation(obj, duration / 2));
        });


        yield return this.WaitForFixedSeconds(duration / 8);
        StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            Bats.ForEach((obj) =>
            {
                obj.SetFill(t);
            });
        }, duration / 4));


        for (int i = 0; i < hitCount; i++)
        {
            var bat = Bats[index];
            // Hits cycle through the bats, so 3 bats and 5 hits give positions from bats 0, 1, 2,
            // 0, 1. A null callback is skipped.
            callback?.Call(bat.transform.localPosition);
            index = (index + 1) % Bats.Count;
            // A hitCount of zero skips this loop. Otherwise a quarter of duration is split evenly
            // between the hits.
            yield return this.WaitForFixedSeconds(duration / 4 / hitCount);
        }


        yield return this.WaitForFixedSeconds(duration / 8);
        yield return SpreadOut(duration / 5, 150);
    }

    private IEnumerator IdleAnimation(VampirismBat bat, float duration)
    {
        var batTransform = bat.transform;
        // The integer Random.Range excludes its upper bound, so each bat gets a whole-number
        // amplitude from 1 to 9.
        var movementValue = UnityEngine.Random.Range(1, 10);
        var anchorPos = (Vector2)batTransform.localPosition;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            var _y = NikuEase.LerpWave(-1f, 1f, t, NikuEase.EASINGWAVE.LinearWave, 5, 0.25f) * movementValue;
            batTransform.localPosition = anchorPos + Vector2.up * _y;
        }, duration));
    }

    public Coroutine SpreadOut(float duration, float moveDistance = 150)
    {
        // Launches are spaced by duration divided by the bat count, and each bat's own tween lasts
        // the full duration.
        var interval = duration / Bats.Count;
        return StartCoroutine(OutwardsMovement(moveDistance, interval, duration));
    }

    private IEnumerator OutwardsMovement(float moveDistance, float interval, float durationPerBat)
    {
        var batCount = Bats.Count;
        for (int i = 0; i < batCount; i++)
        {
            var bat = Bats[i];
            // Destinations lie on a circle of radius moveDistance around the local origin, in
            // random directions.
            var angle = UnityEngine.Random.Range(0f, 360f);
            var startPos = (Vector2)bat.transform.localPosition;
            var endPos = Vector2.up.GetRotated(angle) * moveDistance;
            StartCoroutine(MoveOutBats(bat, startPos, endPos, durationPerBat));

            yield return this.WaitForFixedSeconds(interval);
        }
    }

    public Coroutine GroupUp(float duration, float moveDistance = 150)
    {
        var batCount = Bats.Count;
        var interval = duration / batCount;
        return StartCoroutine(InwardsMovement(moveDistance, interval, duration));
    }

    private IEnumerator InwardsMovement(float moveDistance, float interval, float durationPerBat)
    {
        var batCount = Bats.Count;
        Bats.ForEach((obj) =>
        {
            // All bats are hidden and emptied up front, so bats not yet launched stay unseen.
            obj.SetAlpha(0);
            obj.SetFill(0);
        });

        var index = 0;
        for (int i = 0; i < batCount; i++)
        {
            var bat = Bats[index];
            var angle = UnityEngine.Random.Range(0f, 360f);
            var startPos = Vector2.down.GetRotated(angle) * moveDistance;
            // Each bat starts at radius moveDistance and stops on the same ray at a random
            // distance between 0 and 49.
            var endPos = Vector2.down.GetRotated(angle) * UnityEngine.Random.Range(0f, 49f);
            StartCoroutine(MoveInBats(bat, startPos, endPos, durationPerBat));

            index = (index + 1) % Bats.Count;

            yield return this.WaitForFixedSeconds(interval);
        }
    }

    private IEnumerator MoveOutBats(VampirismBat targetBat, Vector2 startPos, Vector2 endPos, float duration)
    {
        var batSprite = targetBat.GetComponent<UISprite>();
        var batTransform = targetBat.transform;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            targetBat.SetAlpha(NikuEase.Lerp(1f, 0, t));
            batTransform.localPosition = NikuEase.Lerp(startPos, endPos, t, NikuEase.EASING.QuadOut);
        }, duration));
    }

    private IEnumerator MoveInBats(VampirismBat targetBat, Vector2 startPos, Vector2 endPos, float duration)
    {
        var batSprite = targetBat.GetComponent<UISprite>();
        var batTransform = targetBat.transform;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            targetBat.SetAlpha(NikuEase.Lerp(0f, 1, t, NikuEase.EASING.QuadOut));
            batTransform.localPosition = NikuEase.Lerp(startPos, endPos, t, NikuEase.EASING.QuadOut);
        }, duration));
    }
}
