/*
 * Holds the map's rope gimmick state in a single scene-wide instance: the gimmick type, a bit set
 * of rope directions and a turn counter. resetGimic loads the type and directions from
 * StageDataManager. UpdateMapGimicTurn rotates the direction bits each time the stage's wait count
 * of turns passes. The two check methods forward a direction query to RingCashManager or to
 * StageDataManager.
 */
using UnityEngine;

public class MapGimic : MonoBehaviour
{
	/// <summary>
	/// Only one instance is kept. A later copy destroys its own GameObject in Awake, and OnDestroy
	/// of the kept instance clears the reference.
	/// </summary>
	private static MapGimic G_instance = null;
	public static MapGimic Instance { get { return G_instance; } }

	public Niku.Models.Data.RopeData.Type	G_GimicNo;
	/// <summary>
	/// Bit set of rope directions; only the low four bits survive a rotation.
	/// </summary>
	public int	G_GimicRopeDir;
	public int	G_GimicRopeWaitTurn;

	private void Awake () 
	{
		if(null != G_instance)
		{
			Destroy(this.gameObject);
			return;
		}
		G_instance = this;

		G_GimicNo			= Niku.Models.Data.RopeData.Type.None;
		G_GimicRopeWaitTurn	= 0;
		G_GimicRopeDir		= 0;
	}

	//---------------------------------------------------------------------
	#region Onオーバーライド関数
	// @brief  破棄
	//---------------------------------------------------------------------
	private void OnDestroy()
	{
		if(G_instance == this)
		{
			G_instance = null;
		}
	}
	#endregion

	private void Start () 
	{
	}
	
	private void Update () 
	{
	}



	#region パブリック関数
	//-------------------------------------------
	// @brief	-gimic振り分け
	//-------------------------------------------
	public void resetGimic()
	{
		// Without a gimmick, the wait counter is left unchanged and the directions are cleared.
		G_GimicNo			= StageDataManager.Instance.GetMapGimic(-1);
		if(G_GimicNo != Niku.Models.Data.RopeData.Type.None)
		{
			G_GimicRopeWaitTurn= 0;
			G_GimicRopeDir		= StageDataManager.Instance.GetMapGimicDir(-1);
		}
		else
		{
			G_GimicRopeDir		= 0;
		}
	}
	
	//-------------------------------------------
	// @brief ターン経過ギミック更新
	//-------------------------------------------
	public void UpdateMapGimicTurn()
	{
		if(G_GimicNo != Niku.Models.Data.RopeData.Type.None)
		{
			// A wait of 0 or less turns rotation off.
			if(StageDataManager.Instance.GetMapGimicWait(-1)>0)
			{
				G_GimicRopeWaitTurn+=1;
				if(G_GimicRopeWaitTurn >= StageDataManager.Instance.GetMapGimicWait(-1))
				{
					
					G_GimicRopeWaitTurn = 0;
					//縄の再配置
					//向きのビット列を一旦保存
					int tempDir		= G_GimicRopeDir;
					int	ropeBaseDir	= 0;
					G_GimicRopeDir		= 0;
					//初期化
					//縄の方向を一つ左に移動
					for(int ii=0;ii<4;++ii)
					{
						// Each set bit among the low four moves one place up, with bit 8 wrapping
						// around to 1. For example, 5 (bits 1 and 4) becomes 10 (bits 2 and 8),
						// and 8 becomes 1.
						if((ropeBaseDir = tempDir & (1<<ii))>0)
						{
							ropeBaseDir <<= 1;
							if(ropeBaseDir > 8)
							{
								ropeBaseDir = 1;
							}
							G_GimicRopeDir |= ropeBaseDir;
						}
					}
				}
			}
		}
	}

	//-------------------------------------------
	// @brief	-marge nekodata and gimic method
	//-------------------------------------------
	public Niku.Models.Data.RopeData.Type	ChkGimicRope(NIKU_ENUMS.NIKUDIR _chkdir)
	{

		Niku.Models.Data.RopeData.Type	retType = Niku.Models.Data.RopeData.Type.None;

		retType = RingCashManager.ChkGimicRope(_chkdir);
		return retType;
	}
	//-------------------------------------------
	// @brief	-marge nekodata and gimic method non ring cash
	//-------------------------------------------
	public Niku.Models.Data.RopeData.Type	ChkGimicRopeNonCash(NIKU_ENUMS.NIKUDIR _chkdir)
	{
		Niku.Models.Data.RopeData.Type	retType = Niku.Models.Data.RopeData.Type.None;

		//通常対人の場合はロープデータ再設定
		if(SeqBattle.isNotPvpMode)
		{
			retType = StageDataManager.Instance.ChkGimicRope(_chkdir);
		}
		else
		{
			//ギミック再設定
			retType = StageDataManager.Instance.ChkGimicRopePvP(_chkdir);
		}
		return retType;
	}

	#endregion
}
