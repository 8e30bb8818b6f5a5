/*
 * Turns PvP sync state into an AES-encrypted byte array and back, using the key and IV passed to
 * the constructor. The getter writes syncerPlayerId, syncCount, randomSeed and gameStateVersion,
 * then gameState, and the setter reads them in that same order, so both ends need that order and
 * the same key.
 */
using UnityEngine;
using Beltelio.Util;

public class PvpSyncState : IRawByteSerializable
{
	private byte[] _cryptKey;
	private byte[] _cryptIV;
	
	public byte[] gameState;
	public int syncerPlayerId;
	public int syncCount;
	public int gameStateVersion;
	public int randomSeed;
	
	public PvpSyncState(byte[] cryptKey, byte[] cryptIV)
	{
		_cryptKey = cryptKey;
		_cryptIV = cryptIV;
	}
	
	public PvpSyncState (byte[] rawBytes, byte[] cryptKey, byte[] cryptIV) : this(cryptKey, cryptIV)
	{
		this.rawBytes = rawBytes;
	}

	public byte[] rawBytes {
		get {
			ByteStream bs = new ByteStream();
			bs.Write(ref syncerPlayerId);
			bs.Write(ref syncCount);
			bs.Write(ref randomSeed);
			bs.Write(ref gameStateVersion);
			// A negative gameStateVersion leaves gameState out. On reading, gameState then keeps
			// its previous value.
			if (gameStateVersion >= 0) {
				bs.Write(ref gameState);
			}
			return EncryptUtil.AESEncryptBytes(bs.Flush(), _cryptKey, _cryptIV);
		}
		set {
			ByteStream bs = new ByteStream(EncryptUtil.AESDecryptBytes(value, _cryptKey, _cryptIV));
			bs.Read(ref syncerPlayerId);
			bs.Read(ref syncCount);
			bs.Read(ref randomSeed);
			bs.Read(ref gameStateVersion);
			if (gameStateVersion >= 0) {
				bs.Read(ref gameState);
			}
		}
	}

    public override string ToString()
    {
        return string.Format("[PvpSyncState: syncerPlayerId={0}, syncCount={1}, gameStateVersion={2}, randomSeed={3}]", syncerPlayerId, syncCount, gameStateVersion, randomSeed);
    }
}
