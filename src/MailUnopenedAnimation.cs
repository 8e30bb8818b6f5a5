/*
 * Shakes mail icons using one looping HOTween sequence shared by all instances through a static
 * cache. The sequence only tweens cache.TweenedValue, and each animating instance copies that
 * value into its target's localRotation in LateUpdate, so every unopened icon wiggles in step. The
 * first StartAnimation builds the sequence, and the StopAnimation that removes the last member
 * kills it and drops the cache.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Niku.Models.Data;
using UnityEngine;

public class MailUnopenedAnimation : MonoBehaviour
{
    [SerializeField]
    private Transform target;

    private bool isAnimating;

    public class TweenCache
    {
        public Sequence AnimationSeq;
        public Quaternion TweenedValue = Quaternion.Euler(0F, 0F, 0F);
        public List<MailUnopenedAnimation> Members = new List<MailUnopenedAnimation>();
    }

    static TweenCache cache = null;

    public void StartAnimation()
    {
        if (cache == null) {
            cache = new TweenCache ();

            Sequence seq = new Sequence ();
            // Three shakes, each 0.05 seconds out to -12 degrees and 0.05 seconds back, then a
            // 1.4-second pause: 1.7 seconds per cycle, repeated forever because loops is -1.
            for (int i = 0; i < 3; ++i) {
                seq.Append (HOTween.To (cache, 0.05F, new TweenParms ().Prop ("TweenedValue", Quaternion.Euler (0F, 0F, -12F))));
                seq.Append (HOTween.To (cache, 0.05F, new TweenParms ().Prop ("TweenedValue", Quaternion.Euler (0F, 0F, 0F))));
            }
            seq.AppendInterval (1.4F);
            seq.loops = -1;
            seq.Play ();

            seq.autoKillOnComplete = false;
            cache.AnimationSeq = seq;
            // Members is a list, so calling StartAnimation twice on one instance adds it twice,
            // and each StopAnimation removes only one entry.
            cache.Members.Add (this);
        } else {
            cache.Members.Add (this);
        }
        this.isAnimating = true;
    }

    public void StopAnimation()
    {
        this.isAnimating = false;
        if (this.target != null) {
            // Returns the icon to upright so a stopped icon is never left mid-shake.
            this.target.localRotation = Quaternion.Euler (0F, 0F, 0F);
        }
        if (cache != null) {
            if (cache.Members.Contains (this)) {
                cache.Members.Remove (this);
                // When the last member leaves, the sequence is killed and the cache cleared, so
                // the next StartAnimation rebuilds both.
                if (cache.Members.Count <= 0) {
                    cache.AnimationSeq.Kill ();
                    cache.AnimationSeq = null;
                    cache = null;
                }
            }
        }
    }

    public void LateUpdate()
    {
        if (isAnimating && cache != null) {
            this.target.localRotation = cache.TweenedValue;
        }
    }

    void OnDestroy()
    {
        // Leaves the shared member list on destruction, so a destroyed icon cannot keep the
        // sequence alive.
        this.StopAnimation ();
    }
}
