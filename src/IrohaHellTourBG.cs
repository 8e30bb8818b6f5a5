/*
 * Controls the stage background: it sets the starting render queues of the back and front panels
 * and fades a comic-line sprite. DramaticPause stops every line particle and then fades the comic
 * line in over 0.2 seconds. DramaticResume does the reverse, fading the line out before restarting
 * the particles.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using NORVIRIX;

/// <summary>
/// 舞台要素の背景部分を制御するやつ
/// </summary>
public class IrohaHellTourBG : CommonBGChange {

    [SerializeField]
    protected UISprite ComicLine;

    [SerializeField]
    protected UIPanel BackPanel;

    [SerializeField]
    protected UIPanel FrontPanel;

    [SerializeField]
    protected List<ParticleSystem> LineParticles;

    public int BackRenderQueue {
        get {
            return BackPanel.startingRenderQueue;
        }
        set {
            // Putting the panel in StartAt mode is what makes the assigned startingRenderQueue
            // apply as the panel's first queue.
            BackPanel.renderQueue = UIPanel.RenderQueue.StartAt;
            BackPanel.startingRenderQueue = value;
        }
    }

    public int FrontRenderQueue {
        get {
            return FrontPanel.startingRenderQueue;
        }
        set {
            FrontPanel.renderQueue = UIPanel.RenderQueue.StartAt;
            FrontPanel.startingRenderQueue = value;
        }
    }

    public Coroutine ShowComicLineEffect(float duration) {
        // The started Coroutine is returned so a caller can yield on it to wait for the fade;
        // QuadIn makes the alpha rise slowly at first.
        return this.StartCoroutine(Fade.FloatFade(_t => {
            this.ComicLine.alpha = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.QuadIn);
        }, duration));
    }

    public Coroutine HideComicLineEffect(float duration) {
        return this.StartCoroutine(Fade.FloatFade(_t => {
            this.ComicLine.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadIn);
        }, duration));
    }

    public IEnumerator DramaticPause() {
        this.LineParticles.ForEach(obj => obj.Stop());
        yield return this.ShowComicLineEffect(0.2f);
    }

    public IEnumerator DramaticResume() {
        yield return this.HideComicLineEffect(0.2f);
        this.LineParticles.ForEach(obj => obj.Play());
    }
}
