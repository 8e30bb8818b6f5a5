/*
 * Builds the download address for master data: the whole set comes from one of two version-info
 * URLs, or a single table is fetched by appending its file name to a divided-data base URL. Both
 * classes choose the compressed form whenever version info has a non-empty compressed URL, and the
 * plain one otherwise.
 */
using Beltelio.Logic.Backend;
using Niku.Models.Data.Request;
using Niku.Models.Data.Response;

namespace Niku.Models.Data.Request
{

public class MasterDataRequestEx : MasterDataRequest
{
	protected const string compressedFileFormat = "{0}.dat";
	protected const string plainTextFileFormat = "{0}.json";
	private const string tableName = "master_data";

	public MasterDataRequestEx()
	{
		// Raises the inherited timeout to 120 for master data downloads.
		timeout = 120;
	}

	public override string url
	{
		get {
			return isCompressedFileAvailable ?
				ApplicationLogic.instance.versionInfo.compressedMasterDataUrl :
				ApplicationLogic.instance.versionInfo.masterDataUrl;
		}
	}

	public override string path
	{
		get { return string.Empty; }
	}

	public bool isCompressedFileAvailable
	{
		get { return !string.IsNullOrEmpty(ApplicationLogic.instance.versionInfo.compressedMasterDataUrl); }
	}
}

public class MasterDataTableRequest : MasterDataRequestEx
{
	private string tableName;

	public MasterDataTableRequest(string tableName)
	{
		this.tableName = tableName;
	}

	public override string url
	{
		get {
			string url_format = ApplicationLogic.instance.versionInfo.dividedMasterDataURL;
			// For table "hero" with a compressed URL present, this gives base + "hero.dat", and
			// without one, base + "hero.json"; no separator is inserted, so the base value must
			// end with one.
			return isCompressedFileAvailable ?
				(url_format + string.Format(compressedFileFormat, tableName)) :
				(url_format + string.Format(plainTextFileFormat, tableName));
		}
	}
}

}
