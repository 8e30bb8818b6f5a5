/*
 * Plays a UI sound effect on press, click or long press, and each subclass picks which effect. A
 * press plays at once when enabled and schedules a delayed play for long press. A release or
 * drag-out cancels that pending play. Every play clears enableClick, so a click that follows a
 * press which already played stays silent.
 */
using UnityEngine;

public abstract class AbsButtonSound : MonoBehaviour
{
    [SerializeField]
    private bool isPlayOnClick = false; //default
    [SerializeField]
    private bool isPlayOnPress = true;  //default
    [SerializeField]
    private bool isPlayOnLongPress = false; //default
    [SerializeField]
    private float longPressTime = 0.6f;

    /// <summary>
    /// Set on each press and cleared by PlaySound, so one press gives at most one click sound.
    /// </summary>
    private bool enableClick;

    protected abstract SeId playSeId { get; }

    public void OnPress(bool isDown)
    {
        if (isDown) {
            enableClick = true;
            if (isPlayOnPress && Beltelio.Singleton<SoundManagerUI>.Instance != null) {
                PlaySound();
            }
            if (isPlayOnLongPress) {
                // Invoke finds the method by its string name, so renaming PlaySound silently
                // breaks this and CancelPlaySound.
                Invoke("PlaySound", longPressTime);
            }
        } else {
            CancelPlaySound();
        }
    }

    public void OnClick()
    {
        if (isPlayOnClick && enableClick && Beltelio.Singleton<SoundManagerUI>.Instance != null) {
            PlaySound();
        }
    }

    public void OnDragOut(GameObject obj)
    {
        CancelPlaySound();
    }

    void PlaySound()
    {
        enableClick = false;
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(playSeId, 1.0f);
    }

    void CancelPlaySound()
    {
        CancelInvoke("PlaySound");
    }
}

public class ButtonSound : AbsButtonSound
{
    // デフォルトのボタンSE（アタッチしただけで動作するようにデフォルトをセット）
    [SerializeField]
    private SeId seId = SeId.SE_81;

    protected override SeId playSeId
    {
        get
        {
            return seId;
        }
    }
}

public class ButtonSoundCancel : AbsButtonSound
{
    protected override SeId playSeId
    {
        get
        {
            return SeId.SE_82;
        }
    }
}

public class ButtonSoundOk : AbsButtonSound
{
    protected override SeId playSeId
    {
        get
        {
            return SeId.SE_81;
        }
    }
}
