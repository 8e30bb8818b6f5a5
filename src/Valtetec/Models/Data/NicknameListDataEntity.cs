using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// ニックネームリスト
    ///</summary>
    public interface NicknameListDataEntity : IdentifiableEntity
    {
        /// <summary>ニックネーム</summary>
        string nickname { get; set; }
    }
}
