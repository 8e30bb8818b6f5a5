/*
 * Shows one character sprite, chosen from a list, with a stamp-in and a dissolve-out. Init hides
 * every sprite, picks the one at spriteId and pre-scales it to 10. Stamp then makes it opaque and
 * bounces its scale down to 1, and Dissolve fades it out while growing it from 1 to 1.5.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;
using NORVIRIX;

/// <summary>
/// キャラクターを表示するやつ
/// </summary>
public class IrohaHellTourCharacter : MonoBehaviour {

    [SerializeField]
    protected UIPanel basePanel;

    [SerializeField]
    protected List<UISprite> CharacterSpriteList;

    protected UISprite CharacterSprite;
    protected Transform CharacterTransform {
        get { return CharacterSprite.cachedTransform; }
    }

    public int RenderQueue {
        get {
            return this.basePanel.startingRenderQueue;
        }
        set {
            this.basePanel.renderQueue = UIPanel.RenderQueue.StartAt;
            this.basePanel.startingRenderQueue = value;
        }
    }

    public void Init(int spriteId = 0) {
        this.CharacterSpriteList.ForEach(obj => obj.alpha = 0);

        // An id at or past the list count leaves CharacterSprite as it was, so Stamp and Dissolve
        // keep using the earlier choice; a negative id makes the list index throw.
        if (spriteId < this.CharacterSpriteList.Count) {
            this.CharacterSprite = this.CharacterSpriteList[spriteId];
            // Scale 10 equals Stamp's default startScale, so the sprite does not jump when the
            // stamp begins.
            this.CharacterTransform.localScale = Vector2.one * 10;
        }
    }

    public IEnumerator Stamp(float duration, float startScale = 10f, float endScale = 1f) {
        this.CharacterSprite.alpha = 1;
        yield return this.StartCoroutine(Fade.FloatFade(_t => {
            var scale = NikuEase.Lerp(startScale, endScale, _t, NikuEase.EASING.BounceOut);
            this.CharacterTransform.localScale = Vector2.one * scale;
        }, duration));
    }

    public IEnumerator Dissolve(float duration) {
        yield return this.StartCoroutine(Fade.FloatFade(_t => {
            this.CharacterSprite.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadOut);

            var scale = NikuEase.Lerp(1f, 1.5f, _t, NikuEase.EASING.QuadOut);
            this.CharacterTransform.localScale = Vector2.one * scale;
        }, duration));
    }
}
