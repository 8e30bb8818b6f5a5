/*
 * Carries the startup configuration reply: client and master data version strings, per-table
 * master data versions, asset and link domains, and master data URLs. It also holds feature
 * switches and network settings for PvP and Photon. Json.NET maps each snake_case key onto a
 * virtual property over a protected field. Strings, lists and bools are stored unchanged, with
 * bools going through BoolConverter, while the int properties keep their field XORed with
 * IntShieldValue and decode it on read. Switches come as ints such as coopQuestEnable or bools
 * such as friendInviteEnable. Null and isNull give a placeholder of type RequiredVersionResponse.
 */
#pragma warning disable 162,219,414
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Valtetec.Models.Data.Response;
namespace Niku.Models.Data.Response
{
    /// <summary>
    /// バージョン情報 Response.
    /// </summary>
    [System.Serializable]
    /// <summary>
    /// バージョン情報 Response.
    /// </summary>
    public abstract class RequiredVersionResponseGenerated : AbstractEntity, RequiredVersionResponseEntity
    {
        // xor key
        const int IntShieldValue = 0x6FCED5;
        /// <summary>
        /// IntShieldValue is the key that latestAgreementVersion, coopQuestEnable, coliseumEnable,
        /// pvpFirstSyncStateRetryCount and lineLoginEnable XOR into their fields.
        /// </summary>
        const long LongShieldValue = 0xBC2AA1ADC5F87BL;

        /// <summary>
        /// 必要なクライアントバージョン.
        /// </summary>
        protected string _requiredVersion;

        /// <summary>
        /// 最新のアプリケーションバージョン (最低要求バージョンでない).
        /// </summary>
        protected string _latestVersion;

        /// <summary>
        /// マスターデータを適応する最低要求バージョン.
        /// </summary>
        protected string _applyVersion;

        /// <summary>
        /// 必要なマスターデータバージョン (差分マスターデータは対応しない).
        /// +last update 2014.09.26
        /// トップの文字列は，マスターデータ全体のバージョンであるが
        /// %version_master_data_tablesの各オブジェクトの配列にあるように，
        /// テーブル単位でのバージョニングを行う.
        /// </summary>
        protected string _masterDataVersion;

        /// <summary>
        /// マスターデータ各テーブルのバージョン.
        /// </summary>
        protected List<MasterDataTableVersion> _masterDataTableVersions;

        /// <summary>
        /// 最新の規約バージョン.
        /// </summary>
        protected int _latestAgreementVersion;

        /// <summary>
        /// Assetsのドメイン.
        /// </summary>
        protected string _assetsDomain;

        /// <summary>
        /// Unity5用Assetsのドメイン.
        /// </summary>
        protected string _unity5AssetsDomain;

        /// <summary>
        /// Unity45用Assetsのドメイン.
        /// </summary>
        protected string _unityAssetsDomain;

        /// <summary>
        /// リンク用ドメイン.
        /// </summary>
        protected string _linkDomain;

        /// <summary>
        /// 協力クエストのサーバー側フラグ
        /// </summary>
        protected int _coopQuestEnable;

        /// <summary>
        /// コロシアムのサーバー側フラグ
        /// </summary>
        protected int _coliseumEnable;

        /// <summary>
        /// マスターデータのURL.
        /// </summary>
        protected string _masterDataUrl;

        /// <summary>
        /// マスターデータ 圧縮版のURL.
        /// </summary>
        protected string _compressedMasterDataUrl;

        /// <summary>
        /// 招待機能フラグ
        /// </summary>
        protected bool _friendInviteEnable;

        /// <summary>
        /// 招待バナー誘導機能フラグ
        /// </summary>
        protected bool _friendInviteBannerEnable;

        /// <summary>
        /// 連動キャンペーン機能フラグ
        /// </summary>
        protected bool _serialCampaignEnable;

        /// <summary>
        /// リプレイ動画のURL.
        /// </summary>
        protected string _pvpMovieUrl;

        /// <summary>
        /// PhotonCloudへの接続プロトコル(TCP or UDP、未指定ならTCP).
        /// </summary>
        protected string _photonConnectionProtocol;

        /// <summary>
        /// PhotonCloudへの接続の通信暗号化フラグ(ある場合に暗号化、指定なしならクリア).
        /// </summary>
        protected bool _photonEncryptionEnable;

        /// <summary>
        /// PvPで対戦開始時に、対戦時一回目のSyncState送信のリトライ回数.
        /// </summary>
        protected int _pvpFirstSyncStateRetryCount;

        /// <summary>
        /// マスターデータを分割する (パフォーマンス改善）
        /// </summary>
        protected bool _masterDataTableDivided;

        /// <summary>
        /// 分割マスターデータのURL.
        /// </summary>
        protected string _dividedMasterDataURL;

        /// <summary>
        /// ビギナーボーナスフラグ
        /// </summary>
        protected bool _beginnerBonusEnable;

        /// <summary>
        /// パネルミッションフラグ
        /// </summary>
        protected bool _panelMissionEnable;

        /// <summary>
        /// LINEログイン機能の有効フラグ
        /// </summary>
        protected int _lineLoginEnable;

        /// <summary>
        /// ガチャ更新機能の有効フラグ
        /// </summary>
        protected bool _updateHelperEnable;
        #region Interface Property.

        /// <summary>
        /// 必要なクライアントバージョン.
        /// </summary>
        [JsonProperty(PropertyName = "required_version")]
        public virtual string requiredVersion
        {
            // Keeps version strings as received. Nothing in this class parses or compares them, so
            // ordering between requiredVersion, latestVersion and applyVersion is up to the
            // caller.
            get {
                return this._requiredVersion;
            }

            set {
                this._requiredVersion = value;
            }

        }

        /// <summary>
        /// 最新のアプリケーションバージョン (最低要求バージョンでない).
        /// </summary>
        [JsonProperty(PropertyName = "latest_version")]
        public virtual string latestVersion
        {
            // Holds this as its own raw string apart from requiredVersion; a client can meet
            // requiredVersion and still be below latestVersion, and this class leaves that
            // comparison to others.
            get {
                return this._latestVersion;
            }

            set {
                this._latestVersion = value;
            }

        }

        /// <summary>
        /// マスターデータを適応する最低要求バージョン.
        /// </summary>
        [JsonProperty(PropertyName = "apply_version")]
        public virtual string applyVersion
        {
            // applyVersion is a raw string too; nothing here links it to masterDataVersion or
            // checks its format.
            get {
                return this._applyVersion;
            }

            set {
                this._applyVersion = value;
            }

        }

        /// <summary>
        /// 必要なマスターデータバージョン (差分マスターデータは対応しない).
        /// +last update 2014.09.26
        /// トップの文字列は，マスターデータ全体のバージョンであるが
        /// %version_master_data_tablesの各オブジェクトの配列にあるように，
        /// テーブル単位でのバージョニングを行う.
        /// </summary>
        [JsonProperty(PropertyName = "master_data_version")]
        public virtual string masterDataVersion
        {
            // Nothing here checks that this overall string agrees with the entries in
            // masterDataTableVersions; each is stored independently.
            get {
                return this._masterDataVersion;
            }

            set {
                this._masterDataVersion = value;
            }

        }

        /// <summary>
        /// マスターデータ各テーブルのバージョン.
        /// </summary>
        [JsonProperty(PropertyName = "master_data_table_versions")]
        public virtual List<MasterDataTableVersion> masterDataTableVersions
        {
            // Returns the deserialized list instance itself; it stays null if
            // master_data_table_versions is absent and no other code sets it.
            get {
                return this._masterDataTableVersions;
            }

            // Replaces the whole list reference; entries are not merged with any earlier list.
            set {
                this._masterDataTableVersions = value;
            }

        }

        /// <summary>
        /// 最新の規約バージョン.
        /// </summary>
        [JsonProperty(PropertyName = "latest_agreement_version")]
        public virtual int latestAgreementVersion
        {
            // Stores latest_agreement_version XORed: for instance, 3 is kept as 3 ^ IntShieldValue
            // and the getter XORs again to return 3. A value of 0 is kept raw, so an absent key
            // reads as 0.
            get {
                return this._latestAgreementVersion == 0 || this._latestAgreementVersion == IntShieldValue ? this._latestAgreementVersion : this._latestAgreementVersion ^ IntShieldValue;
            }

            // Values equal to 0 or IntShieldValue skip the XOR. Every other value encodes to
            // neither 0 nor the key, which keeps the getter's raw cases from ever matching an
            // encoded value.
            set {
                this._latestAgreementVersion = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
            }

        }

        /// <summary>
        /// Assetsのドメイン.
        /// </summary>
        [JsonProperty(PropertyName = "assets_domain")]
        public virtual string assetsDomain
        {
            // The three asset domains are independent strings. Which one a caller uses is decided
            // outside this class, and none falls back to another when null.
            get {
                return this._assetsDomain;
            }

            set {
                this._assetsDomain = value;
            }

        }

        /// <summary>
        /// Unity5用Assetsのドメイン.
        /// </summary>
        [JsonProperty(PropertyName = "unity5_assets_domain")]
        public virtual string unity5AssetsDomain
        {
            get {
                return this._unity5AssetsDomain;
            }

            set {
                this._unity5AssetsDomain = value;
            }

        }

        /// <summary>
        /// Unity45用Assetsのドメイン.
        /// </summary>
        [JsonProperty(PropertyName = "unity_assets_domain")]
        public virtual string unityAssetsDomain
        {
            get {
                return this._unityAssetsDomain;
            }

            set {
                this._unityAssetsDomain = value;
            }

        }

        /// <summary>
        /// リンク用ドメイン.
        /// </summary>
        [JsonProperty(PropertyName = "link_domain")]
        public virtual string linkDomain
        {
            // Stores this as received; an absent link_domain reads null, and no default domain is
            // filled in here.
            get {
                return this._linkDomain;
            }

            set {
                this._linkDomain = value;
            }

        }

        /// <summary>
        /// 協力クエストのサーバー側フラグ
        /// </summary>
        [JsonProperty(PropertyName = "coop_quest_enable")]
        public virtual int coopQuestEnable
        {
            // coop_quest_enable is an int rather than a bool, so this property keeps any int, not
            // just 0 and 1, and returns it decoded from the XORed field.
            get {
                return this._coopQuestEnable == 0 || this._coopQuestEnable == IntShieldValue ? this._coopQuestEnable : this._coopQuestEnable ^ IntShieldValue;
            }

            // An absent key leaves the field at its default 0, and because 0 is stored raw the
            // getter also returns 0.
            set {
                this._coopQuestEnable = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
            }

        }

        /// <summary>
        /// コロシアムのサーバー側フラグ
        /// </summary>
        [JsonProperty(PropertyName = "coliseum_enable")]
        public virtual int coliseumEnable
        {
            // Uses the same int switch scheme as coopQuestEnable; callers comparing it to a number
            // get the decoded value, never the stored XOR form.
            get {
                return this._coliseumEnable == 0 || this._coliseumEnable == IntShieldValue ? this._coliseumEnable : this._coliseumEnable ^ IntShieldValue;
            }

            // Setting IntShieldValue itself stores it raw, and the getter returns it raw too, so
            // even that value round-trips.
            set {
                this._coliseumEnable = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
            }

        }

        /// <summary>
        /// マスターデータのURL.
        /// </summary>
        [JsonProperty(PropertyName = "master_data_url")]
        public virtual string masterDataUrl
        {
            // masterDataUrl, compressedMasterDataUrl and dividedMasterDataURL are separate raw
            // strings; choosing between them, for example by masterDataTableDivided, is left to
            // the caller.
            get {
                return this._masterDataUrl;
            }

            set {
                this._masterDataUrl = value;
            }

        }

        /// <summary>
        /// マスターデータ 圧縮版のURL.
        /// </summary>
        [JsonProperty(PropertyName = "compressed_master_data_url")]
        public virtual string compressedMasterDataUrl
        {
            get {
                return this._compressedMasterDataUrl;
            }

            set {
                this._compressedMasterDataUrl = value;
            }

        }

        /// <summary>
        /// 招待機能フラグ
        /// </summary>
        [JsonConverter(typeof(BoolConverter))]
        [JsonProperty(PropertyName = "friend_invite_enable")]
        public virtual bool friendInviteEnable
        {
            // BoolConverter handles the JSON value for friend_invite_enable before the setter
            // runs. The bool is then stored unchanged, and an absent key leaves it false.
            get {
                return this._friendInviteEnable;
            }

            set {
                this._friendInviteEnable = value;
            }

        }

        /// <summary>
        /// 招待バナー誘導機能フラグ
        /// </summary>
        [JsonConverter(typeof(BoolConverter))]
        [JsonProperty(PropertyName = "friend_invite_banner_enable")]
        public virtual bool friendInviteBannerEnable
        {
            // Independent of friendInviteEnable; nothing here ties the banner switch to the invite
            // switch.
            get {
                return this._friendInviteBannerEnable;
            }

            set {
                this._friendInviteBannerEnable = value;
            }

        }

        /// <summary>
        /// 連動キャンペーン機能フラグ
        /// </summary>
        [JsonConverter(typeof(BoolConverter))]
        [JsonProperty(PropertyName = "serial_campaign_enable")]
        public virtual bool serialCampaignEnable
        {
            // Another BoolConverter switch with no link to the others; each bool defaults to false
            // when its key is missing.
            get {
                return this._serialCampaignEnable;
            }

            set {
                this._serialCampaignEnable = value;
            }

        }

        /// <summary>
        /// リプレイ動画のURL.
        /// </summary>
        [JsonProperty(PropertyName = "pvp_movie_url")]
        public virtual string pvpMovieUrl
        {
            // Stores this as a raw string; nothing here checks that it is a well-formed URL.
            get {
                return this._pvpMovieUrl;
            }

            set {
                this._pvpMovieUrl = value;
            }

        }

        /// <summary>
        /// PhotonCloudへの接続プロトコル(TCP or UDP、未指定ならTCP).
        /// </summary>
        [JsonProperty(PropertyName = "photon_connection_protocol")]
        public virtual string photonConnectionProtocol
        {
            // Stores the string as received. The TCP default named in the comment is not applied
            // here, so an absent key yields null rather than a protocol name.
            get {
                return this._photonConnectionProtocol;
            }

            set {
                this._photonConnectionProtocol = value;
            }

        }

        /// <summary>
        /// PhotonCloudへの接続の通信暗号化フラグ(ある場合に暗号化、指定なしならクリア).
        /// </summary>
        [JsonProperty(PropertyName = "photon_encryption_enable")]
        [JsonConverter(typeof(BoolConverter))]
        public virtual bool photonEncryptionEnable
        {
            // Attribute order differs from friendInviteEnable but has no effect; the value still
            // goes through BoolConverter and stays false when absent.
            get {
                return this._photonEncryptionEnable;
            }

            set {
                this._photonEncryptionEnable = value;
            }

        }

        /// <summary>
        /// PvPで対戦開始時に、対戦時一回目のSyncState送信のリトライ回数.
        /// </summary>
        [JsonProperty(PropertyName = "pvp_first_sync_state_retry_count")]
        public virtual int pvpFirstSyncStateRetryCount
        {
            // Stores and returns a retry count of 0 as 0; other counts go through the XOR, so 2 is
            // held as 2 ^ IntShieldValue and read back as 2.
            get {
                return this._pvpFirstSyncStateRetryCount == 0 || this._pvpFirstSyncStateRetryCount == IntShieldValue ? this._pvpFirstSyncStateRetryCount : this._pvpFirstSyncStateRetryCount ^ IntShieldValue;
            }

            set {
                this._pvpFirstSyncStateRetryCount = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
            }

        }

        /// <summary>
        /// マスターデータを分割する (パフォーマンス改善）
        /// </summary>
        [JsonProperty(PropertyName = "master_data_table_divided")]
        [JsonConverter(typeof(BoolConverter))]
        public virtual bool masterDataTableDivided
        {
            // Only records the switch. dividedMasterDataURL is stored separately, and nothing here
            // checks that it is present when this is true.
            get {
                return this._masterDataTableDivided;
            }

            set {
                this._masterDataTableDivided = value;
            }

        }

        /// <summary>
        /// 分割マスターデータのURL.
        /// </summary>
        [JsonProperty(PropertyName = "divided_master_data_url")]
        public virtual string dividedMasterDataURL
        {
            get {
                return this._dividedMasterDataURL;
            }

            set {
                this._dividedMasterDataURL = value;
            }

        }

        /// <summary>
        /// ビギナーボーナスフラグ
        /// </summary>
        [JsonProperty(PropertyName = "beginner_bonus_enable")]
        [JsonConverter(typeof(BoolConverter))]
        public virtual bool beginnerBonusEnable
        {
            // Like the other bool switches, this is converted by BoolConverter and stored without
            // XOR; only the int switches are shielded.
            get {
                return this._beginnerBonusEnable;
            }

            set {
                this._beginnerBonusEnable = value;
            }

        }

        /// <summary>
        /// パネルミッションフラグ
        /// </summary>
        [JsonConverter(typeof(BoolConverter))]
        [JsonProperty(PropertyName = "panel_mission_enable")]
        public virtual bool panelMissionEnable
        {
            get {
                return this._panelMissionEnable;
            }

            set {
                this._panelMissionEnable = value;
            }

        }

        /// <summary>
        /// LINEログイン機能の有効フラグ
        /// </summary>
        [JsonProperty(PropertyName = "line_login_enable")]
        public virtual int lineLoginEnable
        {
            // lineLoginEnable is an int switch like coopQuestEnable, not a bool, so it uses the
            // XOR field and has no BoolConverter.
            get {
                return this._lineLoginEnable == 0 || this._lineLoginEnable == IntShieldValue ? this._lineLoginEnable : this._lineLoginEnable ^ IntShieldValue;
            }

            set {
                this._lineLoginEnable = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
            }

        }

        /// <summary>
        /// ガチャ更新機能の有効フラグ
        /// </summary>
        [JsonConverter(typeof(BoolConverter))]
        [JsonProperty(PropertyName = "update_helper_enable")]
        public virtual bool updateHelperEnable
        {
            // Read through BoolConverter like the other bool switches; this is false when
            // update_helper_enable is absent.
            get {
                return this._updateHelperEnable;
            }

            set {
                this._updateHelperEnable = value;
            }

        }

        #endregion
        /// <summary>
        /// Each read asks AbstractEntity.GetNullObject for a RequiredVersionResponse. isNull then
        /// compares this instance to it with ==, so a reply with every field empty is still not
        /// null by that test.
        /// </summary>
        public static RequiredVersionResponse Null { get { return AbstractEntity.GetNullObject<RequiredVersionResponse>(); } }
        public bool isNull { get { return this == RequiredVersionResponse.Null; } }
        /// <summary>
        /// Only references SortedDictionary types keyed by int and string over
        /// RequiredVersionResponse, for ahead-of-time compilation; nothing is kept.
        /// </summary>
        void aotCompilerHint(){
            SortedDictionary<int, RequiredVersionResponse> hint_1 = new SortedDictionary<int, RequiredVersionResponse>();
            hint_1.Clear();
            SortedDictionary<string, RequiredVersionResponse> hint_2 = new SortedDictionary<string, RequiredVersionResponse>();
            hint_2.Clear();
        }
    }
}
