/*
 * Writes editor-only log files for master data, API traffic and Photon messages under a Log folder
 * beside the project's Assets folder. Every writer checks UnityDefineSymbols.isUnityEditor and
 * does nothing outside the editor. All writing goes through WriteFile, which creates missing
 * folders and overwrites any existing file. The dictionary overload of WriteToAPILogFile flattens
 * its dictionaries into text and hands off to the string overload, which names the file through
 * ApiLogFileNameHelper and pretty-prints the response through JsonFormatter. GetMasterJsonLog
 * reads back the file the master writer produces when called with filename "master".
 */
using System.Collections.Generic;
using System.IO;

public static class ApiLogUtil
{
    public static readonly string LogFolderName = "/Log";
    /// <summary>
    /// In the editor, dataPath is the Assets folder, so "/.." puts the Log folder in the project
    /// root.
    /// </summary>
    public static readonly string LogFolderPath = UnityEngine.Application.dataPath + "/.." + LogFolderName;
    public static readonly string MasterLogFolderPath = LogFolderPath + "/Master";
    public static readonly string ApiLogFolderPath = LogFolderPath + "/API";
    public static readonly string PhotonLogFolderPath = LogFolderPath + "/Photon";

    /// <summary>
    /// The text is formatted and written but never reassigned, so the caller's string is left
    /// unchanged.
    /// </summary>
    public static void WriteToMasterLogFile( string filename, ref string text )
    {
        if( UnityDefineSymbols.isUnityEditor )
        { //ログ作成
            // The timestamped copy keeps a history of every write, while the second file below
            // always holds only the latest content under a fixed name.
            var filenameWithTimestamp = System.DateTime.Now.ToString( "yyyyMMdd_HHmmss_fff" ) + "_"+ filename + ".json";
            //ファイル生成
            var dir = MasterLogFolderPath + "/";
            var timestampFilePath = dir + filenameWithTimestamp;
            string json = JsonFormatter.FormatJson( text ); ;
            WriteFile( timestampFilePath, json );


            //上書きログ作成
            var overridedFilePath = MasterLogFolderPath + "/" + filename + ".json";
            WriteFile( overridedFilePath , json );

        }
    }

    //2.6.0以前仕様
    public static void WriteToAPILogFile( string url, string method, IDictionary<string, string> requestHeadersDict, IDictionary<string, object> paramsDict, string document, IDictionary<string, string> responseHeadersDict, string errorCode, string response )
    {
        if( UnityDefineSymbols.isUnityEditor )
        {
            //パラメータをDictionary→Stringに変換
            var paramsStr = string.Empty;
            // Each entry becomes one "key=value" line, e.g. {id: 1, name: a} gives
            // "id=1\nname=a\n"; the line order follows the dictionary's key order.
            paramsDict.Keys.ForEach( aKey =>
            {
                paramsStr += aKey + "=" + paramsDict[aKey] + "\n";
            } );

            //リクエストヘッダをDictionary→Stringに変換
            var requestHeadersStr = string.Empty;
            requestHeadersDict.Keys.ForEach( aKey =>
            {
                requestHeadersStr += aKey + "=" + requestHeadersDict[aKey] + "\n";
            } );

            //レスポンスヘッダをDictionary→Stringに変換
            var responseHeadersStr = string.Empty;
            responseHeadersDict.Keys.ForEach( aKey =>
            {
                responseHeadersStr += aKey + "=" + responseHeadersDict[aKey] + "\n";
            } );

            // Because all three headers and parameters are now strings, this call resolves to the
            // string overload rather than recursing.
            WriteToAPILogFile( url, method, requestHeadersStr, paramsStr, document, responseHeadersStr, errorCode, response );
        }
    }

    public static void WriteToPhotonLogFile( string filename, string text )
    {
        if( UnityDefineSymbols.isUnityEditor )
        {
            var filenameWithTimestamp = System.DateTime.Now.ToString( "yyyyMMdd_HHmmss_fff" ) + "_" + filename + ".photon.txt";
            //ファイル生成
            var dir = PhotonLogFolderPath + "/";
            var timestampFilePath = dir + filenameWithTimestamp;
            WriteFile( timestampFilePath, text );
        }
    }

    //2.6.0以降仕様
    public static void WriteToAPILogFile( string url, string method, string requestHeaders, string parameters, string document, string responseHeaders, string errorCode, string response )
    {
        if( UnityDefineSymbols.isUnityEditor )
        {
            //ファイル生成
            string filename = ApiLogFileNameHelper.GetFileName( url );
            var dir = ApiLogFolderPath + "/";
            var filepath = dir + filename;

            //リクエストパラメータ整理
            string parametersConvert = parameters.Replace( "?", string.Empty ).Replace( "&", "\n" ).Trim( '\n' );//URLエンコードされていることが前提

            //テキスト生成
            var sb = new System.Text.StringBuilder();
            sb.Append( "■リクエスト\n" );
            sb.Append( "○URL\n" );
            sb.Append( url );
            sb.Append( "\n" );
            sb.Append( "○メソッド\n" );
            sb.Append( method );
            sb.Append( "\n" );
            sb.Append( "○ヘッダー\n" );
            sb.Append( requestHeaders );
            sb.Append( "\n" );
            sb.Append( "○パラメータ\n" );
            sb.Append( parametersConvert );
            sb.Append( "\n" );
            sb.Append( "○ドキュメント\n" );
            sb.Append( document );
            sb.Append( "\n" );
            sb.Append( "■レスポンス\n" );
            sb.Append( "○ヘッダー\n" );
            sb.Append( responseHeaders );
            sb.Append( "\n" );
            sb.Append( "○エラーコード\n" );
            sb.Append( errorCode );
            sb.Append( "\n" );
            sb.Append( "○コンテンツ\n" );
            // A response that isn't valid JSON is written unchanged, because FormatJson falls back
            // to its input.
            sb.Append( JsonFormatter.FormatJson( response ) );
            sb.Append( "\n" );

            //ファイル書き込み
            WriteFile( filepath, sb.ToString() );
        }
    }

    public static void WriteFile( string filepath, string text )
    {
        // The check is repeated here so that direct calls to WriteFile also do nothing outside the
        // editor.
        if( UnityDefineSymbols.isUnityEditor )
        {
            string folderPath = Path.GetDirectoryName( filepath );
            CreateFolders( folderPath );
            // CreateText creates the file or truncates an existing one, so each write replaces
            // earlier content.
            var fileinfo = new System.IO.FileInfo( filepath );
            var streamWriter = fileinfo.CreateText();
            streamWriter.Write( text );
            streamWriter.Flush();
            streamWriter.Close();
        }
    }

    public static string GetMasterJsonLog()
    {
        var result = FileHelper.ReadAllText( MasterLogFolderPath + "/master.json" );
        return result;
    }

    public static string GetTestMasterData()
    {
        var result = TestDataFileHelper.ReadAllText( "test_master.json" );
        return result;
    }

    private static void CreateFolders(string path)
    {
        // CreateDirectory creates every missing level of the path and does nothing if the folder
        // already exists.
        System.IO.Directory.CreateDirectory(path);
    }

}
