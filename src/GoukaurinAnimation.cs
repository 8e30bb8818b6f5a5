/*
 * Shows one of the FeatherObj objects, chosen by a 1-based rank: AnimationPlay hides them all,
 * then activates index rank minus 1.
 */
using UnityEngine;
using Holoville.HOTween;

public class GoukaurinAnimation : MonoBehaviour
{
  #region SERIALIZABLE
  [SerializeField]
  private GameObject[] FeatherObj;
  #endregion SERIALIZABLE
  #region PUBLIC
  #endregion PUBLIC

  #region PROTECTED
  #endregion PROTECTED

  #region PRIVATE
  #endregion PRIVATE

  // Use this for initialization
  void Awake()
  {
  }
  void Start()
  {
  }

  void AnimationInit()
  {
    for (var i = 0; i < FeatherObj.Length; i++)
    {
      FeatherObj[i].SetActive(false);
    }
  }

  public void AnimationPlay(int _rank)
  {
    AnimationInit();
    // Rank 1 selects index 0, and a rank below 1 or above the array length throws
    // IndexOutOfRangeException.
    FeatherObj[_rank - 1].SetActive(true);
  }

} // GoukaurinAnimation
