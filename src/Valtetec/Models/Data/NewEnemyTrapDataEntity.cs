using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// NewEnemyTrapDataEntity
    ///</summary>
    public interface NewEnemyTrapDataEntity : IdentifiableEntity
    {
        ///<summary>type</summary>
        int type { get; set; }

        ///<summary>EnemyTrapData value</summary>
        int value { get; set; }

        ///<summary>trapType</summary>
        int trapType { get; set; }

        ///<summary>x</summary>
        int x { get; set; }

        ///<summary>y</summary>
        int y { get; set; }
    }
}
