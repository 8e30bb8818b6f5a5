using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// 素材
    ///</summary>
    public interface MaterialDataEntity : IdentifiableEntity
    {
        /// <summary>素材名</summary>
        string name { get; set; }

        /// <summary>強化素材ID</summary>
        int upgradeMaterialId { get; set; }

        /// <summary>強化個数</summary>
        int upgradeAmount { get; set; }
    }
}
