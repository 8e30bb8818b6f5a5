/*
 * Hides a wing and feather effect when the component starts, and on request plays a short wing
 * pose: the open wing shows for 0.3 seconds, is swapped for the closed wing, sound effect SE_128
 * plays and SeqBattle.SetBoundEffectEndless is called with 5. This class only resets the feather
 * object and particles and never shows them. Start runs Initialize, which sets Initflg, and
 * AttackPoseAnimation polls that flag, so it can be started before Start and will wait.
 */
using UnityEngine;
using System.Collections;

public class AWC_AttackPose : MonoBehaviour
{

  //=============================================================================
  //【機能】 変数宣言部
  //=============================================================================
  #region SERIALIZABLE
  [SerializeField]
  GameObject WingOpenObj;
  [SerializeField]
  GameObject WingCloseObj;
  [SerializeField]
  GameObject FeatherObj;
  [SerializeField]
  ParticleSystem FeatherParticle;
  #endregion SERIALIZABLE
  #region PUBLIC
  #endregion PUBLIC

  #region PROTECTED
  #endregion PROTECTED

  #region PRIVATE
  /// <summary>
  /// False until Initialize has run, and AttackPoseAnimation shows nothing while it is false.
  /// </summary>
  bool Initflg;
  #endregion PRIVATE

  //=============================================================================
  //【機能】 ヤハウェの翼
  //=============================================================================

  #region Function
  void Awake()
  {

  }
  //=============================================================================
  //【機能】 Start
  //=============================================================================
  void Start()
  {
    Initialize();
  }
  void Initialize()
  {
    Initflg = false;

    WingOpenObj.SetActive(false);
    WingCloseObj.SetActive(false);
    FeatherObj.SetActive(false);

    FeatherParticle.Stop();
    FeatherParticle.Clear();
    Initflg = true;
  }
  public IEnumerator AttackPoseAnimation()
  {
    yield return YieldInstructionCache.WaitForFixedUpdate;
    // Each check waits one fixed step, so a call made before Start simply waits for Initialize to
    // finish.
    while (!Initflg)
    {
      yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    WingOpenObj.SetActive(true);
    yield return this.WaitForFixedSeconds(0.3f);
    WingCloseObj.SetActive(true);
    WingOpenObj.SetActive(false);
    Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_128);

    SeqBattle.SetBoundEffectEndless(5.0f);
  }
  #endregion Function
}
