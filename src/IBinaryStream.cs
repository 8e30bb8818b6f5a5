using System.IO;
using UnityEngine;

/// <summary>
/// バイナリストリームで読み書きを行うためのインターフェース
/// </summary>
public interface IBinaryStream
{
  /// <summary>
  /// バイナリストリームに書き出す
  /// </summary>
  void WriteToStream(BinaryWriter bw);

  /// <summary>
  /// バイナリストリームから読み込む
  /// </summary>
  void ReadFromStream(BinaryReader br);
}
