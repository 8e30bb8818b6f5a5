/*
 * Declares the version and configuration result: required, latest and applied version strings,
 * master data versions and their locations, asset and link domains, feature switches, and
 * connection settings. Only the members are declared here, so comparing the version strings or
 * choosing between the several domains is left to implementers and callers.
 */
using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data.Response {
	public interface RequiredVersionResponseEntity {
		string requiredVersion { get; set; }
		string latestVersion { get; set; }
		string applyVersion { get; set; }
		string masterDataVersion { get; set; }
		List<MasterDataTableVersion> masterDataTableVersions { get; set; }
        int latestAgreementVersion { get; set; }
		string assetsDomain { get; set; }
		string unity5AssetsDomain { get; set; }
		string unityAssetsDomain { get; set; }
		string linkDomain { get; set; }
		/// <summary>
		/// coopQuestEnable, coliseumEnable and lineLoginEnable are ints while the other switches
		/// are bools, so each must be read with its own type.
		/// </summary>
		int coopQuestEnable { get; set; }
		int coliseumEnable { get; set; }
		string masterDataUrl { get; set; }
		string compressedMasterDataUrl { get; set; }
		bool friendInviteEnable { get; set; }
        bool friendInviteBannerEnable { get; set; }
		bool serialCampaignEnable { get; set; }
		string pvpMovieUrl { get; set; }
        string photonConnectionProtocol { get; set; }
        bool photonEncryptionEnable { get; set; }
        int pvpFirstSyncStateRetryCount { get; set; }
        bool masterDataTableDivided { get; set; }
        string dividedMasterDataURL { get; set; }
        bool beginnerBonusEnable { get; set; }
        bool panelMissionEnable { get; set; }
        int lineLoginEnable { get; set; }
        bool updateHelperEnable { get; set; }

    }

}
