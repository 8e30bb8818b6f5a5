/*
 * Plays a slash with a random side and tilt chosen once at Start, then fades it in over 0.1 s,
 * holds it for 0.3 s and fades it out over 0.2 s.
 */
using UnityEngine;
using Holoville.HOTween;

public class PolaNailSlash : MonoBehaviour
{
	[SerializeField]
	private GameObject scaleObject;
	[SerializeField]
	private UISprite slashSprits;
	[SerializeField]
	private UISpriteAnimation slashAnimation;

	private Sequence sequence;


	void Start()
	{
		// Range with int arguments excludes 2, so each side has an equal chance; the tilt lies
		// between −80 and 80 degrees.
		bool isRight = UnityEngine.Random.Range(0, 2) == 0;
		float angle = UnityEngine.Random.Range(-80.0f, 80.0f);
		float angleY = isRight ? 0 : 180;
		slashSprits.transform.localRotation = Quaternion.Euler(0, angleY, angle);
		Initialize();
	}

	private void Initialize()
	{
		slashAnimation.Reset();
		slashSprits.alpha = 0.0f;

		var tmpSequence = new Sequence();
		tmpSequence.Append(HOTween.To(slashSprits, 0.1f, new TweenParms().Prop("alpha", 1.0f)));
		tmpSequence.AppendInterval(0.3f + 0.0f);
		tmpSequence.Append(HOTween.To(slashSprits, 0.2f, new TweenParms().Prop("alpha", 0.0f)));

		tmpSequence.Play();
	}

	void OnEnable()
	{
		Stop();
	}

	public void Stop()
	{
		if (sequence != null) sequence.Kill();
	}
}
