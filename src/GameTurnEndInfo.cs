/*
 * End-of-turn snapshot of character and enemy positions, enemy HP and score. The fields are
 * written and read in one fixed order, so adding a field means changing both methods at the same
 * position.
 */
using UnityEngine;
using Niku.Common;

public class GameTurnEndInfo : ByteStreamSerializable {
	// --- Parameters ---

	// キャラの位置（自分が未確定になるかもなのでbyte[]で渡してもいいかも）
	// データ量は大したことないので擾理統一
	public Vector2[] charaPos;

	// 敵の位置
	public Vector2[] enemyPos;

	// 敵のHP
	public int[] enemyHp;

	// 得点
	public int score;

	public GameTurnEndInfo() {}

	public GameTurnEndInfo(byte[] rawData) : base(rawData) {}

	public override byte[] Serialize() {
		this.byteStream.ChangeMode(ByteStream.Mode.WRITE);
		this.byteStream.Write(ref this.charaPos);
		this.byteStream.Write(ref this.enemyPos);
		this.byteStream.Write(ref this.enemyHp);
		this.byteStream.Write(ref this.score);

		return this.byteStream.GetRawByte(false);
	}

	protected override void Deserialize(ByteStream byteStream) {
		this.byteStream.ChangeMode(ByteStream.Mode.READ);
		this.byteStream.Read(ref this.charaPos);
		this.byteStream.Read(ref this.enemyPos);
		this.byteStream.Read(ref this.enemyHp);
		this.byteStream.Read(ref this.score);
	}
}
