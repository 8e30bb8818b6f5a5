/*
 * Builds log file names from a request URL by filling placeholders in a name template. The
 * template is loaded once from a text file and cached, falling back to a built-in pattern when the
 * read throws. GetFileName splits the URL path at the first "/api/" or "/asset_bundle/" segment
 * into a base part and an action part, flattening dots and slashes to underscores.
 * GetFileNameDefault instead flattens the whole URL after a timestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ApiLogFileNameHelper
{
    private static string _fileNameFormat = null;

    private static readonly string[] pathSeparators = new string[]
    {
        "/api/",               //パスが/api/を含む時：2.6.0以前仕様
        "/asset_bundle/",      //パスが/asset_bundle/を含む場合：2.6.0以降はassetbundleも一緒になったので分けてある。
    };

    /// <summary>
    /// Assigning a value replaces the cached template for all later GetFileName calls; assigning
    /// null or empty makes the next read load the file again.
    /// </summary>
    public static string fileNameFormat
    {
        get
        {
            if (_fileNameFormat.IsNullOrEmpty())
            {
                try
                {
                    _fileNameFormat = FileHelper.ReadAllText("Log/ApiLogFileNameFormat.txt");
                }
                catch
                {
                    _fileNameFormat = "[datetime]_[scheme]_[host]_[base_path]_api_[action_path].json";
                }
            }
            return _fileNameFormat;
        }
        set
        {
            _fileNameFormat = value;
        }
    }

    /// <summary>
    /// 新ファイル名生成ルール
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public static string GetFileName(string url)
    {
        return GetFileName(url, DateTime.Now);
    }

    public static string GetFileName(string url, DateTime datetime)
    {
        //phpファイルとリクエストパス
        var uri = new Uri(url);

        string datetimeStr = datetime.ToString("yyyyMMdd_HHmmss_fff");

        //プロトコル
        string scheme = uri.Scheme;

        //アドレス
        string host = uri.Host.Trim('/').Replace(".", "_").Replace("/", "_");

        //パスの分割
        List<string> splitByPath = uri.LocalPath.Split(pathSeparators, 2, StringSplitOptions.None).ToList();

        // With no separator in the path, Split returns one element; inserting an empty base path
        // turns the whole path into the action path. Example: "/v1/api/user/login" splits into
        // "/v1" and "user/login", giving base "v1" and action "user_login".
        if (splitByPath.Count < 2)
        {
            splitByPath.Insert(0, string.Empty);
        }

        //api以前
        string basePath = splitByPath[0].Trim('/').Replace(".", "_").Replace("/", "_");

        //api以降
        string actionPath = splitByPath[1].Trim('/').Replace(".", "_").Replace("/", "_");

        string fileName = fileNameFormat;

        fileName = fileName.Replace("[datetime]", datetimeStr);
        fileName = fileName.Replace("[scheme]", scheme);
        fileName = fileName.Replace("[host]", host);
        fileName = fileName.Replace("[base_path]", basePath);
        fileName = fileName.Replace("[action_path]", actionPath);
        // Collapses the double underscore left by an empty part, e.g. an empty base path turns
        // "host__api" into "host_api".
        fileName = fileName.Replace("__", "_");
        return fileName;
    }

    /// <summary>
    /// 旧ファイル名生成ルール
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public static string GetFileNameDefault(string url)
    {
        string now = DateTime.Now.ToString("yyyyMMdd_HHmmss_fff");

        string requestFilePath = url.Replace(".", "_").Replace("/", "_").Replace(":", string.Empty).Replace("__", "_");

        string filename = now + "_" + requestFilePath + ".json";
        return filename;
    }
}
