/*
 * Calls onNext directly when the co-op warning setting is off; otherwise it opens the warning
 * window with onNext.
 */
using Niku;
using Beltelio;

public class BattleCoopWarningHelper
{
    public static void CheckCoopWarning(System.Action onNext)
    {
        if (SettingsManager.instance.coopWarningEnable)
        {
            CoopRoomWarningWindowScene.Open(onNext);
        }
        else
        {
            onNext.Call();
        }
    }
}
