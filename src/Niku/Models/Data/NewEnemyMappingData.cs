/*
 * Maps an enemy attack pattern id to a row of action slots. eap0 is the opening action, and eap1
 * to eap9 form the ordered action list, where -1 marks an empty slot.
 */
using System;
using System.Collections.Generic;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
	[Serializable]
	public class NewEnemyMappingData : NewEnemyMappingDataGenerated
	{
		private const int NullAction = -1;

		/// <summary>
		/// Slot order is kept and every -1 is skipped wherever it appears, so eap1=2, eap2=-1,
		/// eap3=5 gives [2, 5]. eap0 is never included.
		/// </summary>
		private static List<AttackAction> FormatAttackActionList(NewEnemyMappingData _newEnemyMappingData)
		{
			List<AttackAction> actionList = new List<AttackAction>();
			if (_newEnemyMappingData.eap1 != NullAction)
			{ 
				actionList.Add((AttackAction)_newEnemyMappingData.eap1);
			}
			if (_newEnemyMappingData.eap2 != NullAction)
			{ 
				actionList.Add((AttackAction)_newEnemyMappingData.eap2);
			}
			if (_newEnemyMappingData.eap3 != NullAction)
			{ 
				actionList.Add((AttackAction)_newEnemyMappingData.eap3);
			}
			if (_newEnemyMappingData.eap4 != NullAction)
			{ 
				actionList.Add((AttackAction)_newEnemyMappingData.eap4);
			}
			if (_newEnemyMappingData.eap5 != NullAction)
			{ 
				actionList.Add((AttackAction)_newEnemyMappingData.eap5);
			}
			if (_newEnemyMappingData.eap6 != NullAction)
			{ 
				actionList.Add((AttackAction)_newEnemyMappingData.eap6);
			}
			if (_newEnemyMappingData.eap7 != NullAction)
			{ 
				actionList.Add((AttackAction)_newEnemyMappingData.eap7);
			}
			if (_newEnemyMappingData.eap8 != NullAction)
			{ 
				actionList.Add((AttackAction)_newEnemyMappingData.eap8);
			}
			if (_newEnemyMappingData.eap9 != NullAction)
			{ 
				actionList.Add((AttackAction)_newEnemyMappingData.eap9);
			}
			return actionList;
		}

		/// <summary>
		/// NewEnemyMappingDataリストをセット
		/// </summary>
		public static void SetDataList(List<NewEnemyMappingData> dataList)
		{
			masterDataManager.SetDataListById<NewEnemyMappingData>(dataList);
		}

		/// <summary>
		/// NewEnemyMappingDataを取得
		/// </summary>
		public static NewEnemyMappingData GetDataById(int id)
		{
			return masterDataManager.GetDataById<NewEnemyMappingData>(id);
		} 

		/// <summary>
		/// 敵の攻撃リストを取得
		/// </summary>
		public static List<AttackAction> GetEnemyAttackActionDataList(int enemyAttackPatternType)
		{
			// The pattern type is used directly as the row id.
			var newEnemyMappingData = GetDataById(enemyAttackPatternType);
			return FormatAttackActionList(newEnemyMappingData);
		}

		/// <summary>
		/// 敵の攻撃リストの先頭要素を取得
		/// </summary>
		public static AttackAction GetFirstAttackAction(int enemyAttackPatternType)
		{
			var newEnemyMappingData = GetDataById(enemyAttackPatternType);
			// eap0 is cast without the -1 check applied to the other slots.
			return (AttackAction)newEnemyMappingData.eap0;
		}
	}
}
