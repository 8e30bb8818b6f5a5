/*
 * Shows one small battle character as a head sprite and a body sprite. SetupChara stores its IDs,
 * places it, sets draw order and atlases from the character ID, puts the head on the damage face
 * and shows both sprites. DispON and DispOFF only toggle the two sprites.
 */
using UnityEngine;

public class SDChara : MonoBehaviour
{
	private const int DEPTH_TOP = 10;
	private const int DEPTH_WIDTH = 10;
	private const string DMAGE_FACE = "damage_head";

	private int		G_ObjectID;
	private int		G_CharaID;

	[SerializeField] private UISprite	G_HeadSpr = null;
	[SerializeField] private UISprite	G_BodySpr = null;

	[SerializeField] private Transform	G_CharaTrn = null;
	[SerializeField] private GameObject	G_CharaObj = null;

	public int ObjectID
	{
		get { return G_ObjectID; } set { G_ObjectID = value; }
	}
	public int CharaID
	{
		get { return G_CharaID; } set { G_CharaID = value; }
	}

	private void Awake()
	{
	}

	private void OnDestroy()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void DispON()
	{
		G_HeadSpr.enabled = true;
		G_BodySpr.enabled = true;
	}

	public void DispOFF()
	{
		G_HeadSpr.enabled = false;
		G_BodySpr.enabled = false;
	}

	public void SetupChara(int _objid, int _chrid, Vector2 _pos)
	{
		this.ObjectID			= _objid;
		this.CharaID			= _chrid;
		this.G_CharaTrn.localPosition		= new Vector3(_pos.x, _pos.y, 0);

		bool break_flag						= SeqBattle.GetChrStatus(_chrid).isBreakOn;

		// Each slot gets its own band of ten depths above 10, with the head one above the body.
		// For example, slot 2 gives body 30 and head 31, so later slots draw over earlier ones.
		G_HeadSpr.depth						= DEPTH_TOP + (DEPTH_WIDTH * _objid) + 1;
		G_BodySpr.depth						= DEPTH_TOP + (DEPTH_WIDTH * _objid) + 0;
		G_HeadSpr.atlas						= StageDataManager.Instance.GetSdChrAtlas(_chrid, G_HeadSpr.atlas);
		G_BodySpr.atlas						= StageDataManager.Instance.GetSdChrAtlas(_chrid, G_BodySpr.atlas);
		G_HeadSpr.spriteName				= DMAGE_FACE;

		DispON();
	}
}
