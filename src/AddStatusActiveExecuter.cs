/// <summary>
/// Each class here is the status executor for one AddStatusType, which it reports through its type
/// property. Most look up the receiver in RingStatus.Instance.ChrList and hand its chrBall a status
/// icon effect for the given number of turns. Some also pass value and atkId, or play a sound
/// effect. Power down and speed down turn value from a percentage into a fraction and pass it to
/// SeqBattle. Life recovery and invisibility act on the attacker slot rather than the receiver, and
/// the pursuit types store attacker, turns and value on the receiver's ChrStatus.
/// </summary>
public class AddStatusNone : AddStatusExecuter
{
    public override AddStatusType type { get { return AddStatusType.None; } }
    /// <summary>
    /// Execute does nothing, so any lookup that resolves to this executor applies no status and
    /// plays no sound.
    /// </summary>
    public override void Execute(int rcvId, int atkId, int turn, int value, bool isCombo) { }
}
public class AddStatusElectric : AddStatusExecuter
{
    public override AddStatusType type { get { return AddStatusType.Electric; } }
    public override void Execute(int rcvId, int atkId, int turn, int value, bool isCombo)
    {
        var status = RingStatus.Instance.ChrList[rcvId];
        // Characters flagged isPVEComChara get neither the effect nor the sound, so for them the
        // call changes nothing.
        if (status.isPVEComChara == false)
        {
            status.chrBall.SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.ELECTRIC, turn);
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_51);
        }
    }
}
public class AddStatusPoisonFixed : AddStatusExecuter
{
    public override AddStatusType type { get { return AddStatusType.PoisonFixed; } }
    public override void Execute(int rcvId, int atkId, int turn, int value, bool isCombo)
    {
        var status = RingStatus.Instance.ChrList[rcvId];
        // value goes through unchanged as the poison amount, while AddStatusPoisonRate below
        // computes its amount from damage.
        status.chrBall.SetBatStatusEffect
            (NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.POISON, turn, value, false, atkId);
    }
}
public class AddStatusStun : AddStatusExecuter
{
    public override AddStatusType type { get { return AddStatusType.Stun; } }
    public override void Execute(int rcvId, int atkId, int turn, int value, bool isCombo)
    {
        var status = RingStatus.Instance.ChrList[rcvId];
        // Only the turn count reaches the effect here; value, atkId and isCombo are ignored, as in
        // the Stop and Petrified executors below.
        status.chrBall.SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN, turn);
    }
}
public class AddStatusStop : AddStatusExecuter
{
    public override AddStatusType type { get { return AddStatusType.Stop; } }
    public override void Execute(int rcvId, int atkId, int turn, int value, bool isCombo)
    {
        var status = RingStatus.Instance.ChrList[rcvId];
        status.chrBall.SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STOP, turn);
    }
}
public class AddStatusPetrified : AddStatusExecuter
{
    public override AddStatusType type { get { return AddStatusType.Petrified; } }
    public override void Execute(int rcvId, int atkId, int turn, int value, bool isCombo)
    {
        var status = RingStatus.Instance.ChrList[rcvId];
        status.chrBall.SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.PETRIFIED, turn);
    }
}
public class AddStatusFreeze : AddStatusExecuter
{
    public override AddStatusType type { get { return AddStatusType.Freeze; } }
    public override void Execute(int rcvId, int atkId, int turn, int value, bool isCombo)
    {
        var status = RingStatus.Instance.ChrList[rcvId];
        // Unlike Electric and ComboSeal, Freeze has no isPVEComChara check, so every receiver gets
        // the effect and the sound plays each time.
        status.chrBall.SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.FREEZE, turn);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_137);
    }
}
public class AddStatusComboSeal : AddStatusExecuter
{
    public override AddStatusType type { get { return AddStatusType.ComboSeal; } }
    public override void Execute(int rcvId, int atkId, int turn, int value, bool isCombo)
    {
        var status = RingStatus.Instance.ChrList[rcvId];
        // This uses the same gate as Electric: only characters that are not isPVEComChara get the
        // seal and its sound.
        if (status.isPVEComChara == false)
        {
            status.chrBall.SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.COMBOSEAL, turn);
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_79);
        }
    }
}
public class AddStatusPowerDown : AddStatusExecuter
{
    public override AddStatusType type { get { return AddStatusType.PowerDown; } }
    public override void Execute(int rcvId, int atkId, int turn, int value, bool isCombo)
    {
        // value is a percentage. For example, 30 becomes 0.3f. The float cast comes before the
        // division, because integer division would turn any value under 100 into 0.
        SeqBattle.Instance._SetPowerDownStatus(rcvId, turn, ((float)value / 100.0f));
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_103);
    }
}
public class AddStatusSpeedDown : AddStatusExecuter
{
    public override AddStatusType type { get { return AddStatusType.SpeedDown; } }
    public override void Execute(int rcvId, int atkId, int turn, int value, bool isCombo)
    {
        // This uses the same percent-to-fraction conversion as power down, and the same sound.
        SeqBattle.Instance._SetSpeedDownStatus(rcvId, turn, ((float)value / 100.0f));
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_103);
    }
}
public class AddStatusPoisonRate : AddStatusExecuter
{
    public override AddStatusType type { get { return AddStatusType.PoisonRate; } }
    public override void Execute(int rcvId, int atkId, int turn, int value, bool isCombo)
    {
        ChrStatus rcvChrStatus = RingStatus.Instance.ChrList[rcvId];
        
        // isNoDefDiv is filled by reference only on the combo path, and nothing here reads it
        // afterwards.
        var isNoDefDiv = false;
        
        int baseDmage = 0;
        // A combo attack bases the poison on the damage from atkId to rcvId; otherwise it uses the
        // skill damage for rcvId alone.
        if (isCombo)
        {
            baseDmage = (int)SeqBattle.Instance.GetComboDmage(atkId, rcvId, ref isNoDefDiv);
        }
        else
        {
            baseDmage = (int)SeqBattle.Instance.GetSkillDmage(rcvId);
        }
        
        // Poison per tick is value percent of the base damage, truncated by the int cast. For
        // example, base 850 and value 25 give 850 × 0.25 = 212.5, which becomes 212.
        int dmage = (int)(baseDmage * (value / 100f));
        
        rcvChrStatus.chrBall.SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.POISON, turn, dmage, false, atkId);
    }
}
public class AddStatusLifeRecovery : AddStatusExecuter
{
    public override AddStatusType type { get { return AddStatusType.LifeRecovery; } }
    public override void Execute(int rcvId, int atkId, int turn, int value, bool isCombo)
    {
        // The heal goes to the attacker slot by value, and rcvId is not used.
        var atkStatus = RingStatus.Instance.ChrList[atkId];
        SeqBattle.Instance.CommonChrRecover(atkStatus, value);
    }
    /// <summary>
    /// This is the only executor shown that overrides the base default of false.
    /// </summary>
    public override bool isEnemyDeadAddStatus { get { return true; } }
}
// 使用者透明化
public class AddStatusInvisible : AddStatusExecuter
{
    public override AddStatusType type { get { return AddStatusType.SelfInvisible; } }
    public override void Execute(int rcvId, int atkId, int turn, int value, bool isCombo)
    {
        var atkStatus = RingStatus.Instance.ChrList[atkId];
        // Only turn is used; rcvId, value and isCombo are ignored.
        atkStatus.SetInvisible(turn);
    }
}

public class AddStatusSlashFixedAreaPursuit : AddStatusExecuter
{
    public override AddStatusType type { get { return AddStatusType.SlashFixedAreaPursuit; } }
    public override void Execute(int rcvId, int atkId, int turn, int value, bool isCombo)
    {
        var status = RingStatus.Instance.ChrList[rcvId];
        
        // An atkId of -1 means there is no source character. In that case the cursor aim is
        // skipped, but the status below is still applied.
        if(atkId != -1)
        {
            var chrBall = RingStatus.Instance.ChrList[atkId].chrBall;
            // The aim runs as a coroutine on the attacker's chrBall, toward the receiver's current
            // nowpos. Execute does not wait for it, so the status effect is set straight away.
            chrBall.StartCoroutine(chrBall.CommonCursorAim(atkId, status.nowpos, 0.3f, null));
        }
        
        status.chrBall.SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.SLASHFIXEDAREAPURSUIT, turn, value, false, atkId);
    }
}
public class AddStatusSmashPursuit : AddStatusExecuter
{
    public override AddStatusType type { get { return AddStatusType.SmashPursuit; } }
    public override void Execute(int rcvId, int atkId, int turn, int value, bool isCombo)
    {
        var status = RingStatus.Instance.ChrList[rcvId];
        
        // The pursuit is stored on the receiver's ChrStatus with the attacker id, turns and value,
        // not through chrBall; the Slash and Ding executors below do the same with their own
        // setters.
        status.SetSmashPursuit(atkId, turn, value);
    }
}
public class AddStatusSlashPursuit : AddStatusExecuter
{
    public override AddStatusType type { get { return AddStatusType.SlashPursuit; } }
    public override void Execute(int rcvId, int atkId, int turn, int value, bool isCombo)
    {
        var status = RingStatus.Instance.ChrList[rcvId];
        
        status.SetSlashPursuit(atkId, turn, value);
    }
}
public class AddStatusDingPursuit : AddStatusExecuter
{
    public override AddStatusType type { get { return AddStatusType.DingPursuit; } }
    public override void Execute(int rcvId, int atkId, int turn, int value, bool isCombo)
    {
        var status = RingStatus.Instance.ChrList[rcvId];
        
        status.SetDingPursuit(atkId, turn, value);
    }
}
