/*
 * Lists the mcache*.dat files in the document folder by their shortened names, one per line.
 */
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Beltelio.Util;
using UnityEngine;

/// <summary>
/// マスタデータキャッシュ表示クラス
/// </summary>
public class MasterDataCacheInspector : NikuDataInspector
{
	public override string title { get { return "MasterDataCache"; } }

	/// <summary>
	/// 表示テキスト
	/// </summary>
	public override string configText
	{
		get
		{
			var result = new StringBuilder();

			var info = new DirectoryInfo(TextFileUtil.DocumentPath());
			var files = info.GetFiles("mcache*.dat");
			foreach (var file in files)
			{
				// The prefix is stripped, then the regex removes everything from the double
				// underscore through .dat, so mcache_unit__abc.dat becomes unit.
				var fixText = file.Name.Replace("mcache_", string.Empty);
				fixText = Regex.Replace(fixText, "__.*.dat", string.Empty);
				result.Append(fixText + "\n");
			}

			return result.ToString();
		}
	}
}
