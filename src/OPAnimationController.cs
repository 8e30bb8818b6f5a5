/*
 * Drives the opening animation on the title screen. Start silences the BGM, hides the start and
 * bottom buttons and plays the clip, and Update shows both buttons once the clip is no longer
 * playing. Skip starts the game through the title page once isSkipTitleZone is set. Otherwise it
 * jumps the clip to its end and plays a delayed sound and BGM instead. After Skip sets
 * isSkipAnimation, the PlayBGM and PlaySe helpers do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OPAnimationController : MonoBehaviour
{
    private const string OP_ANIMATION_NAME = "OPAnimation";

    [SerializeField]
    private  Animation opAnimation;

    [SerializeField]
    private GameObject tapToStartButton;

    [SerializeField]
    private GameObject bottomButton;

    [SerializeField]
    private TitlePageScene titlePageScene;

    bool isSkipAnimation;
    bool isSkipTitleZone;

    private void Start()
    {
        if( SoundManagerUI.Instance != null ) {
            SoundManagerUI.Instance.StopBGM();
        }
        isSkipTitleZone = false;
        isSkipAnimation = false;
        bottomButton.SetActive(false);
        tapToStartButton.SetActive(false);

        opAnimation.Play(OP_ANIMATION_NAME);
    }

    private void SetSkipTitleZone()
    {
        isSkipTitleZone = true;
    }

    private void Update()
    {
        // This check runs every frame after the clip ends, so the buttons are re-activated each
        // frame rather than once.
        if (!opAnimation.isPlaying)
        {
            SetButton();
        }
    }

    private void PlayBGM(BgmId bgmId)
    {
        if (isSkipAnimation) return;
        SoundManagerUI.Instance.PlayBGM(bgmId, SoundManagerUI.CrossFadeTypes.Mute, 0.5f);
    }

    private void SetButton() {
        tapToStartButton.SetActive(true);
        bottomButton.SetActive(true);
    }

    private void CheckAutoLogin()
    {
        if (!GooglePlusManager.instance.firstTimeSignIn)
        {
            titlePageScene.GooglePlusSignin(()=> MobageAdEventSender.SendLaunchEventWithFox());
        }
        GooglePlusManager.instance.firstTimeSignIn = true;
    }

	private void PlaySe(SeId seId)
	{
		if(isSkipAnimation)return;
		SoundManagerUI.Instance.PlaySE(seId, 1.0f);
	}

   private  IEnumerator StartDelaySound()
   {
       SoundManagerUI.Instance.StopSE();
       yield return null;
       SoundManagerUI.Instance.PlaySE(SeId.SE_186, 1.0f);
       // The coroutine holds 2.5 seconds of unscaled time between the sound effect and the BGM, so
       // a zero time scale does not stall it.
       yield return TimeUtils.WaitForSecondsIgnoreTimeScale(2.5f);

       SoundManagerUI.Instance.PlayBGM(BgmId.BGM_18, SoundManagerUI.CrossFadeTypes.Mute, 0.5f);
   }

    public void Skip()
    {
        if( isSkipTitleZone ) {
            titlePageScene.OnClickTapToStart();
        }else if (opAnimation.isPlaying) {
            isSkipAnimation = true;
            var state = opAnimation[OP_ANIMATION_NAME];
            // Setting the time to the clip length jumps playback to its last frame.
            state.time = state.length;
            StartCoroutine(StartDelaySound());
        }
    }
}
