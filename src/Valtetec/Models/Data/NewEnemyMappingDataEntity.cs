using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// 新クエスト用の敵配置IDに仕様するマッピングデータ
    ///</summary>
    public interface NewEnemyMappingDataEntity : IdentifiableEntity
    {
        /// <summary>EnemyAttackPattern ID</summary>
        int eap0 { get; set; }

        /// <summary>EnemyAttackPattern ID</summary>
        int eap1 { get; set; }

        /// <summary>EnemyAttackPattern ID</summary>
        int eap2 { get; set; }

        /// <summary>EnemyAttackPattern ID</summary>
        int eap3 { get; set; }

        /// <summary>EnemyAttackPattern ID</summary>
        int eap4 { get; set; }

        /// <summary>EnemyAttackPattern ID</summary>
        int eap5 { get; set; }

        /// <summary>EnemyAttackPattern ID</summary>
        int eap6 { get; set; }

        /// <summary>EnemyAttackPattern ID</summary>
        int eap7 { get; set; }

        /// <summary>EnemyAttackPattern ID</summary>
        int eap8 { get; set; }

        /// <summary>EnemyAttackPattern ID</summary>
        int eap9 { get; set; }
    }
}
