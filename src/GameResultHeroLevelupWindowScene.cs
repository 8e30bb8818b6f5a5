/*
 * Shows how a hero's level, HP and attack changed after a battle. Open stores the before and after
 * hero data in SceneParams and adds the window through the scene manager. InitWithParam takes the
 * portrait, name and rarity stars from the after data and fills the before and after stat labels
 * side by side. Once the popup has finished opening, the window closes itself after one second
 * without waiting for input.
 */
using System.Collections.Generic;
using UnityEngine;
using Niku.Models.Data;

public class GameResultHeroLevelupWindowScene : WindowSceneRoot
{
    [SerializeField]
    private UITexture heroTexture;
    [SerializeField]
    private UILabel heronameLabel;
    [SerializeField]
    private UITable rarityStarTable;
    [SerializeField]
    private List<UISprite> rarityStarSprites;

    [SerializeField]
    private UILabel beforeLevelLabel;
    [SerializeField]
    private UILabel afterLevelLabel;
    [SerializeField]
    private UILabel beforeHpLabel;
    [SerializeField]
    private UILabel afterHpLabel;
    [SerializeField]
    private UILabel beforeAttackLabel;
    [SerializeField]
    private UILabel afterAttackLabel;

    #region SceneParams
    public class SceneParams : SceneParamsBase
    {
        public PlayerHeroData beforePlayerHeroData = PlayerHeroData.Null;
        public PlayerHeroData afterPlayerHeroData = PlayerHeroData.Null;
    }

    SceneParams sceneParams
    {
        get { return (SceneParams)_sceneParamsBase; }
        set { _sceneParamsBase = value; }
    }

    public static bool existsActive
    {
        get{ return sceneManager.IsActive<GameResultHeroLevelupWindowScene>();}
    }
    #endregion
    /// <summary>
    /// Expects the SceneParams built by Open; any other object type makes the cast throw.
    /// </summary>
    public override void InitWithParam (object sceneParams)
    {
        this.sceneParams = (SceneParams)sceneParams;
        var beforePlayerHeroData = this.sceneParams.beforePlayerHeroData;
        var afterPlayerHeroData = this.sceneParams.afterPlayerHeroData;

        // The texture and name come only from the after data, since the hero is the same before
        // and after the level up.
        heroTexture.SetHeroFullTexture(this.sceneParams.afterPlayerHeroData.heroId);
        heronameLabel.text = this.sceneParams.afterPlayerHeroData.name;

        // One star sprite is shown per point of rarity. For example, rarity 3 with five sprites
        // shows indices 0 to 2 and hides 3 and 4, and rarity above the sprite count shows them
        // all.
        for (int i = 0; i < rarityStarSprites.Count; i++)
        {
            rarityStarSprites[i].gameObject.SetActive(i < this.sceneParams.afterPlayerHeroData.rarity);
        }
        // Repositioning runs after the SetActive calls so the table lays out only the stars left
        // visible.
        rarityStarTable.Reposition();

        beforeLevelLabel.text = beforePlayerHeroData.level.ToString();
        beforeHpLabel.text = beforePlayerHeroData.hp.ToString();
        beforeAttackLabel.text = beforePlayerHeroData.attack.ToString();

        afterLevelLabel.text = afterPlayerHeroData.level.ToString();
        afterHpLabel.text = afterPlayerHeroData.hp.ToString();
        afterAttackLabel.text = afterPlayerHeroData.attack.ToString();
    }

    public static void Open(PlayerHeroData beforePlayerHeroData, PlayerHeroData afterPlayerHeroData, 
        System.Action onCloseComplete = null)
    {
        var sceneParams = new SceneParams();
        sceneParams.beforePlayerHeroData = beforePlayerHeroData;
        sceneParams.afterPlayerHeroData = afterPlayerHeroData;
        sceneParams.onCloseComplete = onCloseComplete;
        sceneManager.AddScene<GameResultHeroLevelupWindowScene>(null, sceneParams);
    }


    /// <summary>
    /// The window closes one second after the open animation completes.
    /// </summary>
    protected override void OnPopupCompleted()
    {
        StartCoroutine(WaitAndCall(1.0F, Close));
    }

}
