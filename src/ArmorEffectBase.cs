/*
 * Base for armor effects: every enable calls the overridable AnimationPlay. The other hooks do
 * nothing unless overridden, and UserStatus can only be written.
 */
using UnityEngine;

public abstract class ArmorEffectBase : MonoBehaviour
{
    protected ChrStatus userStatus;

    protected ArmorEffectBase() {}


    public ChrStatus UserStatus
    {
        set { userStatus = value; }
    }


    void OnEnable()
    {
        AnimationPlay();
    }


    public virtual void AnimationPlay() {}
    public virtual void AnimationPlayBack() {}
    public virtual void DispOnOffEffect(bool _b) {}
    public virtual void AnimationHitAction() {}
}
