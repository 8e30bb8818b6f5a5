/*
 * Shows a tornado sprite sized by a combo rank from 1 to 4. AnimationPlay stores the clamped rank,
 * turns on only that rank's particle object, and starts a fade-in with a linear grow.
 * FinishAnimation later fades the tornado out while enlarging it further, then destroys the whole
 * object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Holoville.HOTween;

public class GaonTomboEffect : MonoBehaviour
{
    #region Inspector
    [SerializeField]
    ColorObject tornadoObj;
    [SerializeField]
    List<GameObject> particleList;
    #endregion
    int rank;
    /// <summary>
    /// This holds the target scale per rank, read through rankIndex, so rank 1 gives 1.4 and rank 4
    /// gives 2.0.
    /// </summary>
    static readonly List<float> sizeList = new List<float> {1.4f, 1.6f, 1.8f, 2.0f};
    int rankIndex { get { return rank - 1 ;} }
    public void AnimationPlay(int rank = 1)
    {
        // Out-of-range ranks are clamped, so 0 becomes 1 and 7 becomes 4.
        this.rank = Mathf.Clamp(rank, 1, 4);
        tornadoObj.gameObject.SetActive(true);
        tornadoObj.gameObject.transform.localScale = Vector3.one;
        tornadoObj.alpha = 0;
        particleList.ForEach(aParticle => {
            aParticle.SetActive(false);
        });
        particleList[rankIndex].SetActive(true);

        StartCoroutine(StartAnimation());
    }
    IEnumerator StartAnimation()
    {
        yield return null;
        SoundManagerUI.Instance.PlaySE(SeId.SE_78);
        tornadoObj.ChangeAlpha(1, 0.5f);
        Vector3 targetSize = Vector3.one * GetEffectSizeByRank();
        HOTween.To(tornadoObj.transform, 0.5f, new TweenParms()
        .Prop("localScale", targetSize)
        .Ease(EaseType.Linear));
    }
    public IEnumerator FinishAnimation()
    {
        yield return null;
        tornadoObj.ChangeAlpha(0, 0.2f);
        // The tornado grows to five thirds of the rank size; for example, rank 2 ends at 1.6 × 5/3
        // ≈ 2.67.
        Vector3 targetSize = Vector3.one * GetEffectSizeByRank() * (5f/3f);
        HOTween.To(tornadoObj.transform, 0.2f, new TweenParms()
        .Prop("localScale", targetSize)
        .Ease(EaseType.Linear));
        yield return new WaitForSeconds(0.2f);
        Destroy(gameObject);
    }
    float GetEffectSizeByRank()
    {
        return sizeList[rankIndex];
    }
}
