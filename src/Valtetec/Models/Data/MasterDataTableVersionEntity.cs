/*
 * Pairs a master-data table name with its version string.
 */
namespace Valtetec.Models.Data
{
    public interface MasterDataTableVersionEntity
    {
        string tableName { get; set; }
        string version { get; set; }
    }
}
