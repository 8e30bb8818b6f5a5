/// <summary>
/// ByteStreamを直接Serialize/Deserrializeできる(ぐらいの効率で)クラスが実装するインターフェース
/// </summary>
public interface IByteStreamSerializable
{
  /// <summary>
  /// The backing stream that Serialize writes out.
  /// </summary>
  ByteStream byteStream { get; }

  /// <summary>
  /// このクラスをシリアライズした値を返す。
  /// シリアライズ関係はすでに暗号化まで行っているので外部では何もしなくて良い。
  /// </summary>
  byte[] Serialize();
}
