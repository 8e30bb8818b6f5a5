/*
 * Runs the debris shower as one coroutine. It parks every piece at the start offset and plays a
 * flash that grows, holds and fades. It then launches each piece toward a random landing point
 * with a random delay, and keeps a bound effect running while the pieces come down.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Holoville.HOTween;

public class SpaceDebriDebriFallEffect : Beltelio.Scene.BaseScript
{
    [SerializeField] List<SpaceDebriDebri> debriList;
    [SerializeField] GameObject flashObj;
    [SerializeField] UITexture flashTexture;
    
    public IEnumerator FallAnimationPlay(float debriScale)
    {
        debriList.ForEach(aDebri => {
            aDebri.gameObject.transform.localPosition = new Vector3(500f, 1000f);
        });
        flashObj.transform.localScale = Vector3.one * 0.4f;
        Sequence sequence = new Sequence();
        sequence.Append(HOTween.To(flashObj.transform, 0.3f, new TweenParms().Prop("localScale" , Vector3.one).Ease(EaseType.EaseInQuad)));
        // The flash takes 0.3 seconds to grow, 0.3 to hold and 0.3 to fade, so the launch starts
        // 0.9 seconds after the call.
        sequence.AppendInterval(0.3f);
        sequence.Append(HOTween.To(flashTexture, 0.3f, new TweenParms().Prop("alpha", 0.0f).Ease(EaseType.Linear)));
        sequence.Play();
        yield return StartCoroutine(sequence.WaitForCompletion());
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_152);

        bool playSound = false;
        debriList.ForEach(aDebri => {
            // This flag flips for each piece, so the first, third, fifth and so on play sounds.
            playSound = !playSound;
            // Landing points lie in a ±100 square scaled by debriScale, so a debriScale of 1.5
            // gives ±150.
            Vector3 endPos = new Vector3(Random.Range(-100.0f, 100.0f), Random.Range(-100.0f, 100.0f));
            endPos = endPos * debriScale;
            Vector3 startOffsetPos = new Vector3(500f, 1000f);
            float delay = Random.Range(0.0f, 2.0f);
            aDebri.gameObject.SetActive(true);
            aDebri.gameObject.transform.localScale = Vector3.one * debriScale;
            aDebri.FallAnimation(endPos, startOffsetPos, 0.4f, delay, playSound);
        });

        yield return this.WaitForFixedSeconds(0.4f);
        SeqBattle.Instance.InstanceG_BoundEffect.SetBoundEndless(2.0);
        // The 0.4 and 2.0 waits together equal the longest random delay of 2.0 plus the 0.4 second
        // fall.
        yield return this.WaitForFixedSeconds(2.0f);
        SeqBattle.Instance.InstanceG_BoundEffect.SetBoundFinish();
    }
}
