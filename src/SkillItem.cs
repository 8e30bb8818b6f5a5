using System.Collections;
using UnityEngine;

/// <summary>
/// 必殺玉アイテム (PVP): a ball on the ring that arms a character's special when caught. It moves
/// as a RingItem does (BoundParabolicMovement) and registers itself with RingSkillItemManager.
/// </summary>
public class SkillItem : MonoBehaviour, ISerializableState
{
	private const float HIT_RADIUS = 50f;
	private const float DROP_SPEED = 1.5f;
	private const float DROP_HEIGHT = 300f;
	private const float DROP_RANGE = 120f;

	private bool HasEntry = false;
	private bool CheckMovement = false;

	/// <summary>
	/// Off-screen parking spot for a hidden ball.
	/// </summary>
	private Vector3 DEF_POS = new Vector3(0, 1500, 0);

	[SerializeField]
	private Transform MyTransform = null;
	[SerializeField]
	private GameObject MyGameObject = null;
	[SerializeField]
	private BoundParabolicMovement Movement = null;

	public bool IsActive { get; private set; }
	public int ID { get; private set; }
	public float HitRadius { get { return HIT_RADIUS; } }
	public bool IsPlaying { get; private set; }
	public bool IsMovement { get { return CheckMovement; } }

	public Vector3 Position
	{
		get { return MyTransform.localPosition; }
	}

	void FixedUpdate()
	{
		if (!HasEntry) {
			ID = RingSkillItemManager.Entry(this);
			HasEntry = true;
			Clear(true);
		}
		// Once the move ends the ball rests and can be caught.
		if (CheckMovement && !Movement.NowPlaying) {
			IsPlaying = false;
			CheckMovement = false;
		}
	}

	public void Clear(bool _initF = false)
	{
		IsActive = false;
		IsPlaying = false;
		CheckMovement = false;
		if (Movement != null) {
			Movement.Stop();
		}
		if (!_initF) {
			MyTransform.localPosition = DEF_POS;
			MyGameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 投入: flies from _frompos to _topos.
	/// </summary>
	public void MoveIn(Vector3 _frompos, Vector3 _topos, Vector3 _fromscl, Vector3 _fromangle, float _speed, float _val, float _scale, float _angle)
	{
		if (IsPlaying || Movement == null) {
			return;
		}
		MyGameObject.SetActive(true);
		MyTransform.localPosition = DEF_POS;
		Movement.Launch(_frompos, _topos, _fromscl, _fromangle, _speed, _val, _scale, _angle);
		IsActive = true;
		IsPlaying = true;
		CheckMovement = true;
	}

	/// <summary>
	/// その場に出現: jumps up at _topos and lands there.
	/// </summary>
	public void PopUp(Vector3 _topos, float _val)
	{
		MoveIn(_topos, _topos, Vector3.one, Vector3.zero, DROP_SPEED, _val, 1f, 0f);
	}

	/// <summary>
	/// 落とす: the character _srcid drops the ball, which lands a little away from it on the ring.
	/// </summary>
	public void SetDropItem(int _srcid)
	{
		Vector3 from = SeqBattle.GetChrStatus(_srcid).nowpos;
		Vector3 to = from + (Vector3)(Random.insideUnitCircle.normalized * DROP_RANGE);
		to.x = Mathf.Clamp(to.x, -300f, 300f);
		to.y = Mathf.Clamp(to.y, -260f, 440f);
		MoveIn(from, to, Vector3.one, Vector3.zero, DROP_SPEED, DROP_HEIGHT, 1f, 0f);
	}

	/// <summary>
	/// 奪う: the ball flies from the character _srcid to the character _dstid.
	/// </summary>
	public void SetMoveItem(int _srcid, int _dstid)
	{
		Vector3 from = SeqBattle.GetChrStatus(_srcid).nowpos;
		Vector3 to = SeqBattle.GetChrStatus(_dstid).nowpos;
		MoveIn(from, to, Vector3.one, Vector3.zero, DROP_SPEED, DROP_HEIGHT, 1f, 0f);
	}

	/// <summary>
	/// 取得: the caught ball disappears.
	/// </summary>
	public void PlayCatchedAnime()
	{
		if (IsPlaying) {
			return;
		}
		IsPlaying = true;
		StartCoroutine(FinishedFadeOut());
	}

	IEnumerator FinishedFadeOut()
	{
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			MyTransform.localScale = NORVIRIX.Fade.Lerp(Vector3.one, Vector3.zero, _t, NORVIRIX.Easing.Linear);
		}, .1f));
		MyTransform.localScale = Vector3.one;
		Clear(false);
	}

	public void LoadState(ByteStream readOnlyData)
	{
		Vector3 pos = DEF_POS;
		bool isActive = false;
		readOnlyData.Read(ref pos);
		readOnlyData.Read(ref isActive);
		Clear(!isActive);
		IsActive = isActive;
		MyTransform.localPosition = pos;
		MyGameObject.SetActive(isActive);
	}

	public void SaveState(ByteStream writeOnlyData)
	{
		Vector3 pos = MyTransform.localPosition;
		bool isActive = IsActive;
		writeOnlyData.Write(ref pos);
		writeOnlyData.Write(ref isActive);
	}

	[SerializeField]
	private UIPanel MyPanel = null;

	/// <summary>
	/// Drawn in front while it flies in or moves, as a dropping RingBomb is.
	/// </summary>
	public bool HighPriority { get { return CheckMovement; } }

	public void SetPriority(int _depth)
	{
		MyPanel.startingRenderQueue = 3100 + _depth;
		MyPanel.depth = 100 + _depth;
	}
}
