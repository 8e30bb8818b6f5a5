/*
 * Carries a turn's random seed, strength and direction; Deserialize must read the fields in the
 * same order that Serialize writes them.
 */
using UnityEngine;
using Niku.Common;
using Niku.Models.Data;

public class GameNextTurnInfo : ByteStreamSerializable {
	// --- Parameters ---

	public int randomSeed;

	// 方向、強さ
	public float strength;
	public Vector2 direction;

	public GameNextTurnInfo() {}

	// バイト列から初期化
	public GameNextTurnInfo(byte[] rawData) : base(rawData) {}

	public override byte[] Serialize() {
		this.byteStream.ChangeMode(ByteStream.Mode.WRITE);
		this.byteStream.Write(ref this.randomSeed);
		this.byteStream.Write(ref this.strength);
		this.byteStream.Write(ref this.direction);

		// The byte[] constructor feeds bytes like these back through Deserialize.
		return this.byteStream.GetRawByte(false);
	}

	protected override void Deserialize(ByteStream byteStream) {
		this.byteStream.ChangeMode(ByteStream.Mode.READ);
		this.byteStream.Read(ref this.randomSeed);
		this.byteStream.Read(ref this.strength);
		this.byteStream.Read(ref this.direction);
	}
}
