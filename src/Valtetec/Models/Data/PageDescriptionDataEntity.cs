using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// ページ説明文データ
    ///</summary>
    public interface PageDescriptionDataEntity : IdentifiableEntity
    {
        /// <summary>PageCode</summary>
        string pageCode { get; set; }

        /// <summary>Text</summary>
        string description { get; set; }
    }
}
