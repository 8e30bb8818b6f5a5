/*
 * Holds per-character battle buff and status entries. BatStatsInfo can write its five fields to a
 * ByteStream and read them back, checking each value read against the field's current value.
 * SaveState and LoadState must keep the same field order: FLAG, TURN, DAMAGE, ATK_CHR_ID,
 * OPTIONAL_VALUE.
 */
using System;

//下記エネミー敵情報用
//BatFlags : basedataのstatus : 戦闘中バフのステータスリスト
public class BuffInfo
{
  public bool FLAG { get; set; }
  public shielded_float VALUE { get; set; }
  public shielded_int TURNST { get; set; }

  public BuffInfo()
  {

  }
}

public class BatStatsInfo : ISerializableState
{
  public BatStatsInfo(bool _f, shielded_int _t, shielded_int _d, shielded_int _i)
  {
    this.FLAG = _f;
    this.TURN = _t;
    this.DAMAGE = _d;
    this.ATK_CHR_ID = _i;
  }

  /// <summary>
  /// The four-argument constructor above leaves OPTIONAL_VALUE at its default, but SaveState still
  /// writes it.
  /// </summary>
  public BatStatsInfo(bool _f, shielded_int _t, shielded_int _d, shielded_int _i, shielded_int _o)
  {
    this.FLAG = _f;
    this.TURN = _t;
    this.DAMAGE = _d;
    this.ATK_CHR_ID = _i;
    this.OPTIONAL_VALUE = _o;
  }

  public bool FLAG { get; set; }
  public shielded_int TURN { get; set; }
  public shielded_int DAMAGE { get; set; }
  public shielded_int ATK_CHR_ID { get; set; }
  public shielded_int OPTIONAL_VALUE { get; set; }

  /// <summary>
  /// Each shielded_int is converted to a plain int temporary before writing. Reordering these
  /// writes would break LoadState, which reads in the same order.
  /// </summary>
  public void SaveState(ByteStream writeOnlyData)
  {
    int tmpValue = 0;
    bool tmpBool = false;

    tmpBool = FLAG;
    writeOnlyData.Write(ref tmpBool);

    tmpValue = TURN;
    writeOnlyData.Write(ref tmpValue);

    tmpValue = DAMAGE;
    writeOnlyData.Write(ref tmpValue);

    tmpValue = ATK_CHR_ID;
    writeOnlyData.Write(ref tmpValue);

    tmpValue = OPTIONAL_VALUE;
    writeOnlyData.Write(ref tmpValue);

    return;
  }

  public void LoadState(ByteStream readOnlyData)
  {
    int tmpValue = 0;
    bool tmpBool = false;

    // The current field value goes to Read along with a callback that logs a desync message. The
    // field is then replaced by the value that was read.
    readOnlyData.Read(ref tmpBool, FLAG, (assertFailLog) =>
    {
      BattleLogger.LogException(String.Format("Desynchronized ChrStatus.BatStatusFlagDictionary.FLAG: {0}", assertFailLog), false);
    });
    FLAG = tmpBool;

    readOnlyData.Read(ref tmpValue, TURN, (assertFailLog) =>
    {
      BattleLogger.LogException(String.Format("Desynchronized ChrStatus.BatStatusFlagDictionary.TURN: {0}", assertFailLog), false);
    });
    TURN = tmpValue;

    readOnlyData.Read(ref tmpValue, DAMAGE, (assertFailLog) =>
    {
      BattleLogger.LogException(String.Format("Desynchronized ChrStatus.BatStatusFlagDictionary.DAMAGE: {0}", assertFailLog), false);
    });
    DAMAGE = tmpValue;

    readOnlyData.Read(ref tmpValue, ATK_CHR_ID, (assertFailLog) =>
    {
      BattleLogger.LogException(String.Format("Desynchronized ChrStatus.BatStatusFlagDictionary.ATK_CHR_ID: {0}", assertFailLog), false);
    });
    ATK_CHR_ID = tmpValue;

    readOnlyData.Read(ref tmpValue, OPTIONAL_VALUE, (assertFailLog) =>
    {
      BattleLogger.LogException(String.Format("Desynchronized ChrStatus.BatStatusFlagDictionary.OPTIONAL_VALUE: {0}", assertFailLog), false);
    });
    OPTIONAL_VALUE = tmpValue;

    return;
  }
}
