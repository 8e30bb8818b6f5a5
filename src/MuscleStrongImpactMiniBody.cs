/*
 * Shows one of four mini-body poses at a time, pop-scaling the newly shown pose with a HOTween
 * tween, and fades a comic-line sprite in or out. Start calls init to copy the parallel inspector
 * arrays into MiniBody. ChangePose first re-copies them through updateInfo so inspector edits take
 * effect, then swaps visibility and records the new pose once the appear time has passed.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class MuscleStrongImpactMiniBody : MonoBehaviour
{
	[SerializeField] protected UISprite ComicLine;
	/// <summary>
	/// Pose, StartSize, EndSize and the four ease and time arrays are read in parallel by index 0
	/// to 3, so each needs at least four elements.
	/// </summary>
	[SerializeField] private ColorObject[] Pose;
	[SerializeField] private Vector3[] StartSize;
	[SerializeField] private Vector3[] EndSize;
	[SerializeField] private EaseType[] AppearEase;
	[SerializeField] private float[] AppearAnimationTime;
	[SerializeField] private EaseType[] DissapearEase;
	[SerializeField] private float[] DissapearAnimationTime;
	
    public enum EPoseType
    {
        Pose1,
        Pose2,
        Pose3,
        Pose4
    }

    private struct MiniBodyInfo
    {
        public ColorObject sprite;
        public Vector3 StartSize;
        public Vector3 EndSize;
        public EaseType AppearEase;
        public EaseType DissapearEase;
        public float InTime;
        public float OutTime;
    }
    
    //current pose
    private EPoseType CurrentPose;

    private MiniBodyInfo[] MiniBody;

    public void init()
    {
        CurrentPose = EPoseType.Pose1;
		
        // Sized from the enum: Pose4 is 3, so there are four entries, one per pose.
        MiniBody = new MiniBodyInfo[(int)EPoseType.Pose4+1];
        for(int i=0; i<MiniBody.Length; ++i)
        {
            MiniBody[i].sprite = Pose[i];
            MiniBody[i].StartSize = StartSize[i];
            MiniBody[i].EndSize = EndSize[i];
            MiniBody[i].AppearEase = AppearEase[i];
            MiniBody[i].DissapearEase = DissapearEase[i];
            MiniBody[i].InTime = AppearAnimationTime[i];
            MiniBody[i].OutTime = DissapearAnimationTime[i];
        }
    }

    public void updateInfo()
    {
        for(int i=0; i<MiniBody.Length; ++i)
        {
            MiniBody[i].sprite = Pose[i];
            MiniBody[i].StartSize = StartSize[i];
            MiniBody[i].EndSize = EndSize[i];
            MiniBody[i].AppearEase = AppearEase[i];
            MiniBody[i].DissapearEase = DissapearEase[i];
            MiniBody[i].InTime = AppearAnimationTime[i];
            MiniBody[i].OutTime = DissapearAnimationTime[i];
        }
    }

	/// <summary>
	/// If type equals CurrentPose, the same object is deactivated and then reactivated, so it stays
	/// visible and replays its scale tween. CurrentPose changes only after the InTime wait, so a
	/// coroutine stopped early leaves the old pose recorded while the new sprite is already shown.
	/// </summary>
	public IEnumerator ChangePose(EPoseType type)
	{
		updateInfo();
		var curPose = (int)CurrentPose;
		var nextPose = (int)type;
		
		//swith visibillity
		MiniBody[curPose].sprite.gameObject.SetActive(false);
		MiniBody[nextPose].sprite.gameObject.SetActive(true);
		
		//Change size animation
		MiniBody[nextPose].sprite.gameObject.transform.localScale = MiniBody[nextPose].StartSize;
		// The scale was just reset to StartSize, so each appearance tweens from the same size to
		// EndSize over InTime, wherever an earlier tween stopped.
		HOTween.To(MiniBody[nextPose].sprite.transform, MiniBody[nextPose].InTime, new TweenParms()
		           .Prop("localScale", MiniBody[nextPose].EndSize)
		           .Ease(MiniBody[nextPose].AppearEase));
		
		yield return this.WaitForFixedSeconds(MiniBody[nextPose].InTime);
		CurrentPose = type;
	}
	
    public void hideAll()
    {
        for(int i=0; i<MiniBody.Length; ++i)
        {
            MiniBody[i].sprite.gameObject.SetActive(false);
        }
    }

    private void Start()
    {
        init();
    }

    public IEnumerator ShowComicLineEffect(float size)
    {
        // Scales x and y by size and keeps z at 1, then raises alpha from 0 to 1 with QuadIn over
        // 0.02. HideComicLineEffect runs the same curve back to 0 and leaves the scale alone.
        ComicLine.transform.localScale = new Vector3(size, size, 1);
		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade(_t => {
				ComicLine.alpha = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.QuadIn);
			}, 0.02f));
    }

    public IEnumerator HideComicLineEffect()
    {
		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade(_t => {
				ComicLine.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadIn);
			}, 0.02f));
    }
}
