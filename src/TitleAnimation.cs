/*
 * Plays a timed title intro as a coroutine that restarts every time the component is enabled.
 * Setup resets every object to a hidden starting state, then CoPlayAnimation fades in two
 * characters and fires a scaling flash. It then reveals the other characters and the game logo
 * with HOTween tweens, shakes the container, and finally shows logoAll and the start button.
 * IsAnimating is true from Setup until the sequence finishes or Skip runs. Skip stops the
 * coroutine and sets the same end state directly.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class TitleAnimation : MonoBehaviour
{
    //開始時に動くオブジェクト
    [SerializeField]
    private MotionObject mainAnimConatainer;
    //タップしてください！
    [SerializeField]
    private GameObject startButton;
    //すぐる
    [SerializeField]
    private ColorObject suguru;
    //まんたろう
    [SerializeField]
    private ColorObject mantaro;
    //すぐる、まんたろう以外のキャラ
    [SerializeField]
    private GameObject[] characters;
    //さきけん2ゲームタイトル
    [SerializeField]
    private GameObject gameLogo;
    //スパークエフェクト
    [SerializeField]
    private ColorObject whiteShield;

    [SerializeField]
    private ColorObject nikuLogo;

    /// <summary>
    /// 全てのオブジェクト（枠など含めて）
    /// </summary>
    [SerializeField]
    private GameObject logoAll;

    [SerializeField]
    private GameObject flash;

    /// <summary>
    /// Set to true in Setup and back to false only at the end of CoPlayAnimation or in Skip.
    /// </summary>
    public bool IsAnimating { get; set; }
	// Use this for initialization
    public void OnEnable()
    {
        // Each enable replays the intro from scratch, because Setup resets state and starts a new
        // coroutine.
        Setup();

    }

    public void Setup()
    {
        IsAnimating = true;
        // Puts the container back at its local origin before the sequence replays.
        mainAnimConatainer.gameObject.transform.localPosition = Vector3.zero;
        startButton.SetActive(false);
        suguru.gameObject.SetActive(false);
        suguru.alpha = 0.0f;
        mantaro.gameObject.SetActive(false);
        mantaro.alpha = 0.0f;

        //キャラの初期値代入
        for (int i = 0; i < characters.Length; i++)
        {
            characters[i].gameObject.SetActive(false);
            characters[i].gameObject.transform.localScale = Vector3.one * 0.6f;
        }
        // Indices 0 through 7 are written directly, so characters needs at least eight entries or
        // this throws IndexOutOfRangeException.
        characters[0].gameObject.transform.localPosition = new Vector3(300.0f, 0.0f, 0.0f);
        characters[1].gameObject.transform.localPosition = new Vector3(-260.0f, 0.0f, 0.0f);
        characters[2].gameObject.transform.localPosition = new Vector3(-145.0f, -175.0f, 0.0f);
        characters[3].gameObject.transform.localPosition = new Vector3(0.0f, -145.0f, 0.0f);
        characters[4].gameObject.transform.localPosition = new Vector3(115.0f, -140.0f, 0.0f);
        characters[5].gameObject.transform.localPosition = new Vector3(-215.0f, -235.0f, 0.0f);
        characters[6].gameObject.transform.localPosition = new Vector3(0.0f, -220.0f, 0.0f);
        characters[7].gameObject.transform.localPosition = new Vector3(200.0f, -200.0f, 0.0f);

        //ゲームロゴの初期値代入
        gameLogo.SetActive(false);
        // The logo starts at scale 0.1 and offset, and is later tweened to scale 1 at the origin
        // over 0.15 s.
        gameLogo.transform.localScale = Vector3.one * 0.1f;
        gameLogo.transform.localPosition = new Vector3(185.0f, 45.0f, 0.0f);

        flash.SetActive(false);
        flash.transform.localScale = Vector3.one;

        nikuLogo.gameObject.SetActive(false);
        nikuLogo.color = Color.white;


        logoAll.SetActive(false);
        whiteShield.gameObject.SetActive(false);
        // Starts fully opaque, so when it is activated after the flash it covers the screen and
        // then fades out.
        whiteShield.alpha = 1;

        // Runs on this MonoBehaviour, which is why StopAllCoroutines in Skip can end it.
        StartCoroutine(CoPlayAnimation());
    }
	
    /// <summary>
    /// The waits add up to about 2.85 s: 0.4 + 0.4 + 0.5 + 0.1 (flash tween) + 0.1 + 0.7 + 0.05 +
    /// 0.1 + 0.5.
    /// </summary>
    private IEnumerator CoPlayAnimation()
    {
        //始まるまで待つ
        yield return new WaitForSeconds(0.4f);
        suguru.gameObject.SetActive(true);
        suguru.ChangeAlpha(1, 0.4f);
        yield return new WaitForSeconds(0.4f);
        mantaro.gameObject.SetActive(true);
        mantaro.ChangeAlpha(1, 0.4f);
        
        yield return new WaitForSeconds(0.5f);

        flash.SetActive(true);
        // The flash grows linearly from scale 1 to 50 in 0.1 s, and the next yield holds the
        // sequence until it completes.
        Tweener flasTtweener = HOTween.To(flash.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one * 50).Ease(EaseType.Linear));
        //みんな出てくる演出
        yield return StartCoroutine(flasTtweener.WaitForCompletion());
        whiteShield.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        flash.SetActive(false);
        // The shield fades over 0.5 s while the characters and the second logo appear.
        whiteShield.ChangeAlpha(0, 0.5f);
        nikuLogo.gameObject.SetActive(true);
        nikuLogo.ChangeColor(Color.black, 0.7f);
        for (int i = 0; i < characters.Length; i++)
        {
            characters[i].gameObject.SetActive(true);
            // The scale and position tweens run side by side with the same 0.5 s duration, so each
            // character grows from 0.6 to 1 while moving to the origin.
            HOTween.To(characters[i].transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutExpo));
            HOTween.To(characters[i].transform, 0.5f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutExpo));
        }

        // This 0.7 s wait covers the 0.5 s character tweens and the 0.7 s logo color change.
        yield return new WaitForSeconds(0.7f);
        //ゲームロゴの動き
        gameLogo.SetActive(true);
        HOTween.To(gameLogo.transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
        HOTween.To(gameLogo.transform, 0.15f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutBack));
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_97);

        //MainAnimConatainerを揺らしておく
        yield return new WaitForSeconds(0.05f);
        // Starts 0.05 s into the 0.15 s logo tween, so the shake overlaps the logo landing.
        mainAnimConatainer.Shake(50);
        
        //Muscle Shotのロゴ演出とか
        yield return new WaitForSeconds(0.1f);
        // Runs 0.05 + 0.1 = 0.15 s after the logo tweens began, which equals their duration. Here
        // logoAll replaces both animated logos.
        gameLogo.SetActive(false);
        nikuLogo.gameObject.SetActive(false);
        //枠ロゴなど
        logoAll.SetActive(true);
        //少し待って「タップしてね」
        yield return new WaitForSeconds(0.5f);
        startButton.SetActive(true);
        // Cleared only after the start button is visible.
        IsAnimating = false;


    }


    /// <summary>
    /// スキップ可能か どっちでも飛ばせる
    /// </summary>
    public void Skip()
    {
        // Stopping the coroutine first keeps any pending step from re-activating objects after the
        // forced end state.
        StopAllCoroutines();
        IsAnimating = false;
        suguru.gameObject.SetActive(true);
        suguru.CompleteAnimation();
        // Forced to full opacity whatever point its fade had reached.
        suguru.alpha = 1;
        mantaro.gameObject.SetActive(true);
        mantaro.CompleteAnimation();
        mantaro.alpha = 1;
        
        HOTween.Complete(flash);
        flash.SetActive(false);
        mantaro.CompleteAnimation();
        whiteShield.gameObject.SetActive(false);
        //キャラトゥイン強制完了
        for (int i = 0; i < characters.Length; i++)
        {
            characters[i].gameObject.SetActive(true);
            // Set directly to the same end values the intro tweens target.
            characters[i].transform.localPosition = Vector3.zero;
            characters[i].transform.localScale = Vector3.one;
            HOTween.Complete(characters[i]);
            
        }

        nikuLogo.CompleteAnimation();
        nikuLogo.gameObject.SetActive(false);
        //ゲームロゴトゥイン強制完了
        HOTween.Complete(gameLogo);
        gameLogo.SetActive(false);
        //各枠ロゴの強制表示
        logoAll.SetActive(true);
        // The end state matches the last step of CoPlayAnimation: logoAll and the start button
        // shown, and the animated logos hidden.
        startButton.SetActive(true);
        mainAnimConatainer.CompleteAnimation();
    }


   
}
