/*
 * Shows one slot of the tag-match lobby: a player's name, hero icons, medium title-grade icon and
 * ready marker. When the player is null it shows a waiting placeholder with empty heroes.
 * Long-pressing a hero icon calls the optional callback and opens the hero detail page, using the
 * local copy of the hero with the same id when one exists. Empty slots and locked panels ignore
 * the press.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using Niku;
using Niku.Models.Data;

public class TagMatchPlayerPanel : BaseScript
{
    public PvpPlayer pvpPlayer
    {
        get;
        private set;
    }

    public bool islLockHeroIcon
    {
        get;
        set;
    }

    [SerializeField]
    private UILabel playerNickName;
    [SerializeField]
    private GameObject playerReadyDisplay;
    [SerializeField]
    private ShougoGradeIcon shougoGradeIcon;
    [SerializeField]
    private TagMatchHeroIcon[] tagMatchHeroIcon;

    private bool _isReady = false;

    private System.Action onLongPressHeroIcon;

    public bool isReady
    {
        get
        {
            return _isReady;
        }
        // The setter keeps the ready marker's visibility in step with the flag.
        set
        {
            _isReady = value;
            playerReadyDisplay.SetActive(_isReady);
        }
    }

    public void SetTagMatchData(PvpPlayer pvpPlayer, System.Action onLongPressHeroIcon = null)
    {
        // Every new assignment starts as not ready.
        isReady = false;
        this.pvpPlayer = pvpPlayer;
        this.onLongPressHeroIcon = onLongPressHeroIcon;

        playerNickName.text = (pvpPlayer == null) ? "参加者受付中" : pvpPlayer.playerHelperData.name;

        for (int i = 0; i < tagMatchHeroIcon.Length; i++)
        {
            // With a player, hero i is read for every icon, so the hero list needs at least as
            // many entries as there are icons. Empty slots get PlayerHeroData.Null.
            PlayerHeroData playerHeroData = (pvpPlayer == null) ? PlayerHeroData.Null : pvpPlayer.playerHeroDataList[i];
            tagMatchHeroIcon[i].SetPlayerHeroData(playerHeroData);
        }

        shougoGradeIcon.gameObject.SetActive(pvpPlayer != null);
        if (pvpPlayer != null)
        {
            shougoGradeIcon.SetShougoData(pvpPlayer.shougoPoint, ShougoHelper.IconSize.M);
        }
    }

    public void OnLongPressHeroIcon(GameObject sender)
    {
        // Ignored for an empty slot or while islLockHeroIcon is set.
        if (pvpPlayer == null || islLockHeroIcon)
        {
            return;
        }

        if (onLongPressHeroIcon != null)
        {
            onLongPressHeroIcon();
        }
		
        // The pressed object must carry a PlayerHeroIcon.
        PlayerHeroData playerHeroData = sender.GetComponent<PlayerHeroIcon>().playerHeroData;
        PlayerHeroData onWorldPlayerHeroData = PlayerHeroData.GetDataByLongId(playerHeroData.id);
        // If no local hero matches the id, the hero data from the icon is shown instead.
        if (onWorldPlayerHeroData.isNull)
        {
            onWorldPlayerHeroData = playerHeroData;
        }
        HeroDetailPageScene.Show(onWorldPlayerHeroData, HeroDetailPageMode.PlayerHero, null, true, false);
    }
} 
