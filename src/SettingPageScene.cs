/*
 * Edits the player's settings through nine Switch controls backed by SettingsManager. InitAsync
 * loads the stored values with SetIsOn, which skips the change callback, and only then wires the
 * callbacks. Only the BGM and sound effect switches act at once, by muting the sound manager. All
 * switches, those two included, are written back by SaveSetting, which OnClickOkButton and
 * BackPageScene call. TermAsync then asks SettingsManager to announce the change.
 */
using UnityEngine;
using Beltelio;
using Niku.Models.Data;
using Niku.Service;
using Beltelio.Scene;

public class SettingPageScene : PageSceneRoot
{
    /// <summary>
    /// The difficult battle switch is shown only to players at this rank or above; for example,
    /// rank 99 hides it and rank 100 shows it.
    /// </summary>
    private const int showDifficultBattleSwitchRank = 100; // ***ランク100以上

    [SerializeField]
    private Switch bgmSwitch;
    [SerializeField]
    private Switch seSwitch;
    [SerializeField]
    private Switch coopWarningSwitch;
    [SerializeField]
    private Switch coopVibrationSwitch;
    [SerializeField]
    private Switch coopRoomVibrationSwitch;
    [SerializeField]
    private Switch fiveStarSwitch;
    [SerializeField]
    private Switch fourStarSwitch;
    [SerializeField]
    private Switch wikiSwitch;
    [SerializeField]
    private Switch difficultBattleSwitch;
    [SerializeField]
    private ListContainer listContainer;

    public override string pageCode
    {
        get
        {
            return "sti-a001";
        }
    }

    public override System.Type defaultGroupScene
    {
        get
        {
            return typeof(MyPageGroupScene);
        }
    }

    public override System.Type defaultTransitionSource
    {
        get
        {
            return typeof(OtherMenuPageScene);
        }
    }

    public override string pageTitle
    {
        get
        {
            return "各種設定";
        }
    }

    /// <summary>
    /// Public read-only access to the same threshold for code outside this page.
    /// </summary>
    public static int DifficultBattleSwitchRank
    {
        get
        {
            return showDifficultBattleSwitchRank;
        }
    }

    public override void InitAsync(System.Action onComplete)
    {
        base.InitAsync(onComplete);

        LoadSetting();

        this.bgmSwitch.onValueChanged = this.OnChangeBgmSwitch;
        this.seSwitch.onValueChanged = this.OnChangeSeSwitch;
        this.coopWarningSwitch.onValueChanged = this.OnChangeCoopWarningSwitch;
        this.coopVibrationSwitch.onValueChanged = this.OnChangeCoopVibrationSwitch;
        this.coopRoomVibrationSwitch.onValueChanged = this.OnChangeCoopRoomVibrationSwitch;
        this.fiveStarSwitch.onValueChanged = this.OnFiveStarSwitch;
        this.fourStarSwitch.onValueChanged = this.OnFourStarSwitch;
        this.wikiSwitch.onValueChanged = this.OnWikiSwitch;
        this.difficultBattleSwitch.onValueChanged = this.OnDifficultBattleSwitch;
    }

    public override void TermAsync(System.Action onComplete)
    {
        base.TermAsync(onComplete);

        // Notifies SettingsManager's listeners as the page terminates, whichever switches changed.
        SettingsManager.instance.FireSettingChanged();
    }

    public override void StartScene()
    {
        base.StartScene();

        // Hiding the switch does not change its value: SaveSetting still writes back what
        // LoadSetting read, so players below the rank keep their setting.
        this.difficultBattleSwitch.gameObject.SetActive(PlayerDataManager.instance.playerData.rank >= showDifficultBattleSwitchRank);

        this.listContainer.TableScrollBarReload();
    }

    private void LoadSetting()
    {
        this.bgmSwitch.SetIsOn(SettingsManager.instance.bgmEnable);
        this.seSwitch.SetIsOn(SettingsManager.instance.seEnable);
        this.coopWarningSwitch.SetIsOn(SettingsManager.instance.coopWarningEnable);
        this.coopVibrationSwitch.SetIsOn(SettingsManager.instance.coopVibrationEnable);
        this.coopRoomVibrationSwitch.SetIsOn(SettingsManager.instance.coopRoomVibrationEnable);
        this.fiveStarSwitch.SetIsOn(SettingsManager.instance.fiveStarEnable);
        this.fourStarSwitch.SetIsOn(SettingsManager.instance.fourStarEnable);
        this.wikiSwitch.SetIsOn(SettingsManager.instance.wikiBrowserEnable);
        this.difficultBattleSwitch.SetIsOn(SettingsManager.instance.difficultBattleNotification);
    }

    private void SaveSetting()
    {
        SettingsManager.instance.bgmEnable = this.bgmSwitch.isOn;
        SettingsManager.instance.seEnable = this.seSwitch.isOn;
        SettingsManager.instance.coopWarningEnable = this.coopWarningSwitch.isOn;
        SettingsManager.instance.coopVibrationEnable = this.coopVibrationSwitch.isOn;
        SettingsManager.instance.coopRoomVibrationEnable = this.coopRoomVibrationSwitch.isOn;
        SettingsManager.instance.fiveStarEnable = this.fiveStarSwitch.isOn;
        SettingsManager.instance.fourStarEnable = this.fourStarSwitch.isOn;
        SettingsManager.instance.wikiBrowserEnable = this.wikiSwitch.isOn;
        SettingsManager.instance.difficultBattleNotification = this.difficultBattleSwitch.isOn;
    }

    private void OnChangeBgmSwitch(Switch sw)
    {
        // A switch that is on means the sound plays, so mute is set to its inverse; the change is
        // heard at once, before SaveSetting stores it.
        Singleton<SoundManagerUI>.Instance.isBGMMute = !sw.isOn;
    }

    private void OnChangeSeSwitch(Switch sw)
    {
        Singleton<SoundManagerUI>.Instance.isSEMute = !sw.isOn;
    }

    /// <summary>
    /// Left empty: this switch and the ones below take effect only through SaveSetting.
    /// </summary>
    private void OnChangeCoopWarningSwitch(Switch sw)
    {
    }

    private void OnChangeCoopVibrationSwitch(Switch sw)
    {
    }

    private void OnChangeCoopRoomVibrationSwitch(Switch sw)
    {
    }

    private void OnFiveStarSwitch(Switch sw)
    {
    }

    private void OnFourStarSwitch(Switch sw)
    {
    }

    private void OnWikiSwitch(Switch sw)
    {
    }

    private void OnDifficultBattleSwitch(Switch sw)
    {
    }

    public void OnClickOkButton()
    {
        SaveSetting();
        // Calls the base version directly, so this class's BackPageScene override does not save
        // the settings a second time.
        base.BackPageScene();
    }

    public override void BackPageScene()
    {
        SaveSetting();
        base.BackPageScene();
    }
}
