/*
 * At turn start, when the next action is GyudonFloorPopupGyudon, marks an item pop for this turn
 * and drops an item. valueB picks the position: 1 uses the gimmick's own position, 2 a random
 * point in the ring, and any other value the ring centre.
 */
using Niku.Models.Data;
using UnityEngine;
using Valtetec.Models.Data;

public class RoundGimmickTypeParamGyudonFloor : RoundGimmickTypeParam
{
    public override RoundGimmickData.Type type { get { return RoundGimmickData.Type.GyudonFloor; } }
    public override EnemyTrapData.Type enemyTrapType { get { return EnemyTrapData.Type.GyudonFloor; } }
}

public class EnemyGimmick_GyudonFloor : RoundGimmickBase
{
	public override void OnTurnStart()
	{
		Debug.LogError(base.name + "#OnTurnStart G_RoundTurnNum=" + SeqBattle.Instance.G_RoundTurnNum);
        var actionState = this.nextRoundGimmickActionData;
        if(actionState.actionTypeEnum == RoundGimmickActionData.ActionType.GyudonFloorPopupGyudon){
			//牛丼の背景は、黒丸よりも先に抽選されてしまうので、出す日時を予め決めてしまう必要がある。
			//ここで抽選しているのはそれが理由で、アイテム発生に同期して牛丼背景を出す必要あるので知っておいてほしい。
            NIKU_ENUMS.ITEM_TYPE itemType = (NIKU_ENUMS.ITEM_TYPE)(actionState.valueA-1);
            Vector3 pos = NIKU.RING_CENTER_POS3;
            if(actionState.valueB == 1){
            	pos = ringExObj.G_Position;
            }else if(actionState.valueB == 2){
            	pos = NikuMath.GetRandPosInRing();
            }
            //内部的には、SeqTurnChgの後になるので、SeqBattle.G_RoundTurnNumは「次の番」を指す。
            GyudonFloorInfo.isItemPopInThisTurn = true;
            RingItemManager.DropItem(itemType, pos);
        }
	}
}
