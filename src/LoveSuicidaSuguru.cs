/*
 * Controls a character's face sprite, its heart particles and an offset of its body within a
 * scaled base.
 */
using UnityEngine;

public class LoveSuicidaSuguru : MonoBehaviour {
    [SerializeField]
    protected Transform baseTransform;
    [SerializeField]
    protected Transform bodyTransform;
    [SerializeField]
    protected string NormalSpriteName = "stay_head";
    [SerializeField]
    protected string SukebeSpriteName = "stay_head_2";
    [SerializeField]
    protected UISprite FaceSprite;

    [SerializeField]
    protected ParticleSystemAdapter HeartParticles;



    public void Init()
    {
        FaceSprite.spriteName = NormalSpriteName;
		HeartParticles.ForEach(fx => {
            fx.Stop();
        });
    }

    public void PlayHeartParticle()
    {
        HeartParticles.ForEach(fx => {
            if (fx.isPlaying)
            {
                fx.Stop();
            }
            fx.Play();
        });
    }

    public void StopHeartParticle()
    {
        HeartParticles.ForEach(fx => {
            fx.Stop();
        });
    }

    public void SetFace(bool isNormalFace)
    {
        FaceSprite.spriteName = isNormalFace ? NormalSpriteName : SukebeSpriteName;
    }

    public void SetOffsetPos(Vector2 offsetPos)
    {
        // The offset is divided by the base's scale so that the body moves by offsetPos after
        // scaling. For example, an offset of (100, 50) under a scale of (2, 2) gives a local
        // position of (50, 25).
        var adjustable = new Vector2(offsetPos.x / baseTransform.localScale.x, offsetPos.y / baseTransform.localScale.y);
        bodyTransform.localPosition = adjustable;
    }
}
