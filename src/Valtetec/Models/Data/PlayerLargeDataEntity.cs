using System;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤー大容量情報データ
    ///</summary>
    public interface PlayerLargeDataEntity : IdentifiableEntity
        , PlayerBattleSerifsDataEntity
        , PlayerColiseumDeckDataEntity
        , PlayerGachaTicketsDataEntity
        , PlayerHeroCollectionsDataEntity
        , PlayerHerosDataEntity
        , PlayerLoginCampaignsDataEntity
        , PlayerMaterialsDataEntity
        , PlayerMedalsDataEntity
        , PlayerMinimumDataEntity
        , PlayerMultiDeckDataEntity
        , PlayerNormalDataEntity
        , PlayerPanelMissionsDataEntity
        , PlayerQuestsDataEntity
        , PlayerSoloColiseumDeckDataEntity
        , PlayerStagesDataEntity
        , PlayerTicketsDataEntity
        , PlayerTrialsDataEntity
    {
        //援助デッキ
        PlayerHelperDeckData helperDeck { get; set; }

        //コロセウム階級
        PlayerColiseumGradeData coliseumGrade { get; set; }

        //リターンマッチポイント
        PlayerReturnMatchPointData returnMatchPoint { get; set; }

        //お歳暮景品状況
        PlayerShopPresentAgeData shopPresentAge { get; set; }

        /// <summary>ログインボーナス日数のカウントアップ開始日時</summary>
        System.DateTime lastLoginBonusAt { get; set; }
    }
}
