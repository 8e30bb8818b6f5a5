/*
 * Base for network payloads packed through a ByteStream: the empty constructor prepares a stream
 * for Serialize, and the byte[] constructor loads the data and runs Deserialize at once.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public abstract class ByteStreamSerializable : IByteStreamSerializable {
	//--------------
	// Public Method
	//--------------
	public abstract byte[] Serialize();

	protected abstract void Deserialize(ByteStream byteStream);

	public ByteStreamSerializable() {
		this.byteStream = new ByteStream();
	}

	/// <summary>
	/// Deserialize runs inside this base constructor, before a derived constructor's body, so
	/// assignments in such a body would overwrite the values just read.
	/// </summary>
	public ByteStreamSerializable(byte[] rawData) {
		this.byteStream = new ByteStream(rawData);
		Deserialize(this.byteStream);
	}

	public ByteStream byteStream {
		get; private set;
	}
}
