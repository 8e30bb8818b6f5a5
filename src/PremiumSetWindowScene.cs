/*
 * Asks the player to confirm a hero choice by showing the hero's icon and names. OK runs the
 * stored callback and closes, while Cancel only closes.
 */
using Niku.Models.Data;
using UnityEngine;

public class PremiumSetWindowScene : WindowSceneRoot
{
    public class SceneParams : WindowSceneRoot.SceneParamsBase
    {
        public System.Action onClickOkButton;

        /// <summary>
        /// This default applies only when SceneParams is built without heroData; Open always
        /// assigns its argument.
        /// </summary>
        public HeroData heroData = Niku.Models.Data.HeroDataGenerated.Null;
    }

    [SerializeField]
    private HeroIcon heroIcon;

    [SerializeField]
    private UILabel messageLabel;

    private System.Action _onOkClicked;

    private SceneParams sceneParams
    {
        get
        {
            return (SceneParams)this._sceneParamsBase;
        }
        set
        {
            this._sceneParamsBase = value;
        }
    }

    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)sceneParams;
        // Null is allowed here: OnClickOKButton invokes it with ?. and still closes.
        this._onOkClicked = this.sceneParams.onClickOkButton;
        HeroData heroData = this.sceneParams.heroData;
        this.heroIcon.SetHeroData(heroData);
        // [ffff00] and [-] are NGUI color tags that show the title name and the name in yellow
        // above the question line.
        this.messageLabel.text = $"[ffff00]{heroData.titleName}\n{heroData.name}[-]\nでよろしいですか?";
    }

    public static void Open(HeroData heroData, System.Action onOK = null, System.Action onCloseComplete = null)
    {
        SceneParams val = new SceneParams
        {
            heroData = heroData,
            onClickOkButton = onOK,
            onCloseComplete = onCloseComplete
        };
        WindowSceneRoot.sceneManager.AddScene<PremiumSetWindowScene>(null, val);
    }

    public void OnClickOKButton()
    {
        this._onOkClicked?.Invoke();
        this.Close();
    }

    public void OnClickCancelButton()
    {
        this.Close();
    }
}
