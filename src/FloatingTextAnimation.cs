/*
 * Plays entrance animations for two pairs of UI panels, help and machine. In each animation a
 * panel rises from its start position to y 0 while swaying sideways on a sine curve, and fades in
 * and out. Each motion and each fade is a Fade.FloatFade coroutine whose callback turns timer into
 * a position or an alpha. The sequencing coroutines interleave these with waits, so the right
 * panel leads and the left panel follows 1.5 later. The help sequence restarts itself after every
 * pass, while MachineTextAnimation plays once with a sound effect.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using NORVIRIX;
using Beltelio;

public class FloatingTextAnimation : Beltelio.Scene.BaseScript
{
    [SerializeField]
    public UIPanel rightHelpPanel;
    [SerializeField]
    public UIPanel leftHelpPanel;
    [SerializeField]
    public UIPanel rightMachinePanel;
    [SerializeField]
    public UIPanel leftMachinePanel;

    /// <summary>
    /// Period is the number of full sine cycles in one rise, amplitude is the peak sideways offset,
    /// and moveTime is the rise duration passed to FloatFade.
    /// </summary>
    float periodMachine   = 10;
    float amplitudeMachine= 2;
    float periodHelp      = 4;
    /// <summary>
    /// The negative amplitude mirrors the sway. Help panels first swing toward negative x, while
    /// machine panels first swing toward positive x.
    /// </summary>
    float amplitudeHelp   = -5;
    float moveTime        = 2; 

    [Header("Right Sprite Settings")]
    Vector2 startPositionRight = new Vector2(250, -300);
    Vector2 endPositionRight   = new Vector2(0, 0);
    [Header("Left Sprite Settings")]
    Vector2 startPositionLeft  = new Vector2(-250, -300);
    Vector2 endPositionLeft    = new Vector2(0, 0);

    public void SetHelpTextAnimation()
    {
      StartCoroutine(HelpTextAnimation());
    }

    private void SetPanelsTransparent()
    {
      // Clears all four panels, not just the pair about to animate, so starting either sequence
      // also hides the other pair.
      rightHelpPanel.alpha    = 0;
      leftHelpPanel.alpha     = 0;
      rightMachinePanel.alpha = 0;
      leftMachinePanel.alpha  = 0;
    }
    public IEnumerator MachineTextAnimation()
    {
      yield return YieldInstructionCache.WaitForEndOfFrame;
      rightMachinePanel.gameObject.SetActive(true);
      leftMachinePanel.gameObject.SetActive(true);
      SetPanelsTransparent();

      rightMachinePanel.transform.localPosition = new Vector2(startPositionRight.x, startPositionRight.y);
      leftMachinePanel.transform.localPosition  = new Vector2(startPositionLeft.x, startPositionLeft.y);

      SoundManagerUI.Instance.PlaySE(SeId.SE_183);

      var co_r = StartCoroutine(Fade.FloatFade(timer => 
      {
        // x = start.x + amplitude * sin(angle), where timer sweeps angle from -period*pi to
        // period*pi. With the machine values, timer 0 and timer 1 both give sin 0, so x starts and
        // ends at 250 after 10 full cycles of plus or minus 2. Meanwhile y runs linearly from -300
        // to 0.
        rightMachinePanel.transform.localPosition = new Vector2(startPositionRight.x + amplitudeMachine * Mathf.Sin(Mathf.Lerp(-periodMachine * Mathf.PI, periodMachine * Mathf.PI, timer)), Mathf.Lerp(startPositionRight.y, endPositionRight.y, timer));
      }, moveTime));

      StartCoroutine(Fade.FloatFade(timer =>
      {
        rightMachinePanel.alpha = Mathf.Lerp(0, 1, timer);
      }, 0.5f));

      // Staggers the left panel so it starts rising 1.5 after the right panel, while the right
      // panel's rise of length 2 still has 0.5 to go.
      yield return this.WaitForFixedSeconds(1.5f);

      var co_l = StartCoroutine(Fade.FloatFade(timer => 
      {
        leftMachinePanel.transform.localPosition = new Vector2(startPositionLeft.x + amplitudeMachine * Mathf.Sin(Mathf.Lerp(-periodMachine * Mathf.PI, periodMachine * Mathf.PI, timer)), Mathf.Lerp(startPositionLeft.y, endPositionLeft.y, timer));
      }, moveTime));   

      StartCoroutine(Fade.FloatFade(timer => 
      {
        leftMachinePanel.alpha = Mathf.Lerp(0, 1, timer);
      }, 0.5f));  

      StartCoroutine(Fade.FloatFade(timer => 
      {
        rightMachinePanel.alpha = Mathf.Lerp(1, 0, timer);
      }, 0.5f));      

      // Yielding the stored Coroutine resumes only after the right rise finishes. The fades
      // started alongside it are not awaited.
      yield return co_r;
      yield return this.WaitForFixedSeconds(1f);  

      // The callback recomputes from startPositionRight, so the right panel rises again from the
      // bottom while the left panel fades out. This second rise is not awaited before the method
      // ends.
      StartCoroutine(Fade.FloatFade(timer => 
      {
        rightMachinePanel.transform.localPosition = new Vector2(startPositionRight.x + amplitudeMachine * Mathf.Sin(Mathf.Lerp(-periodMachine * Mathf.PI, periodMachine * Mathf.PI, timer)), Mathf.Lerp(startPositionRight.y, endPositionRight.y, timer));
      }, moveTime));
      
      StartCoroutine(Fade.FloatFade(timer => 
      {
        leftMachinePanel.alpha = Mathf.Lerp(1, 0, timer);
      }, 0.5f)); 

      StartCoroutine(Fade.FloatFade(timer =>  
      {
        rightMachinePanel.alpha = Mathf.Lerp(0, 1, timer);
      }, 0.5f));

      yield return co_l;
      yield return this.WaitForFixedSeconds(1f);

      yield return StartCoroutine(Fade.FloatFade(timer => 
      {
        rightMachinePanel.alpha = Mathf.Lerp(1, 0, timer);
      }, 0.5f));

      yield return this.WaitForFixedSeconds(1f);
    }
    IEnumerator HelpTextAnimation()
    {
      yield return YieldInstructionCache.WaitForEndOfFrame;
      rightHelpPanel.gameObject.SetActive(true);
      leftHelpPanel.gameObject.SetActive(true);
      SetPanelsTransparent();

      rightHelpPanel.transform.localPosition = new Vector2(startPositionRight.x, startPositionRight.y);
      leftHelpPanel.transform.localPosition  = new Vector2(startPositionLeft.x, startPositionLeft.y);

      var co_r = StartCoroutine(Fade.FloatFade(timer => 
      {
        rightHelpPanel.transform.localPosition = new Vector2(startPositionRight.x + amplitudeHelp * Mathf.Sin(Mathf.Lerp(-periodHelp * Mathf.PI, periodHelp * Mathf.PI, timer)), Mathf.Lerp(startPositionRight.y, endPositionRight.y, timer));
      }, moveTime));

      StartCoroutine(Fade.FloatFade(timer =>
      {
        rightHelpPanel.alpha = Mathf.Lerp(0, 1, timer);
      }, 0.5f));

      yield return this.WaitForFixedSeconds(1.5f);

      var co_l = StartCoroutine(Fade.FloatFade(timer => 
      {
        leftHelpPanel.transform.localPosition = new Vector2(startPositionLeft.x + amplitudeHelp * Mathf.Sin(Mathf.Lerp(-periodHelp * Mathf.PI, periodHelp * Mathf.PI, timer)), Mathf.Lerp(startPositionLeft.y, endPositionLeft.y, timer));
      }, moveTime));   

      StartCoroutine(Fade.FloatFade(timer => 
      {
        leftHelpPanel.alpha = Mathf.Lerp(0, 1, timer);
      }, 0.5f));  

      // Unlike the machine sequence, this fade-out is awaited, so co_r is yielded only after the
      // right panel is fully transparent.
      yield return StartCoroutine(Fade.FloatFade(timer => 
      {
        rightHelpPanel.alpha = Mathf.Lerp(1, 0, timer);
      }, 0.5f)); 

      yield return co_r;
      yield return this.WaitForFixedSeconds(1f);  

      yield return StartCoroutine(Fade.FloatFade(timer => 
      {        
        leftHelpPanel.alpha = Mathf.Lerp(1, 0, timer);
      }, 0.5f)); 

      yield return this.WaitForFixedSeconds(1f);  
      // Starting a fresh coroutine ends this one, and each pass resets activation, alpha and
      // positions. The chain runs until its coroutines are stopped, for example by deactivating
      // the GameObject.
      StartCoroutine(HelpTextAnimation());
    }
}
