/*
 * Builds the text for an "Application" inspector page from Unity's Application properties, read
 * afresh on each get of configText. The four storage paths come first in Format1, which puts each
 * long path on its own line under its name. After a blank line, every other property follows as a
 * single "name = value" line in Format2.
 */
using UnityEngine;
using System.Text;

public class ApplicationDataInspector : UnityDataInspector
{
	public override string title {
		get { return "Application"; }
	}

	public override string configText {
		get {
			// Each Append adds one finished, newline-terminated entry, so entries appear in the
			// order written here. For example, Format2 with "isEditor" and true gives " isEditor =
			// [ff0000]True[-]\n", with the value wrapped in a red colour tag.
			var sb = new StringBuilder ();
			sb.Append (string.Format(Format1, "dataPath", Application.dataPath));
			sb.Append (string.Format(Format1, "persistentDataPath", Application.persistentDataPath));
			sb.Append (string.Format(Format1, "streamingAssetsPath", Application.streamingAssetsPath));
			sb.Append (string.Format(Format1, "temporaryCachePath", Application.temporaryCachePath));

			// A lone newline between the path block and the rest shows as an empty line, since
			// every entry already ends with its own newline.
			sb.Append ("\n");

			// string.Format turns enum and bool values such as backgroundLoadingPriority or
			// genuine into text through their ToString, so enums show their member name and bools
			// show True or False.
			sb.Append (string.Format(Format2, "absoluteURL", Application.absoluteURL));
			sb.Append (string.Format(Format2, "backgroundLoadingPriority", Application.backgroundLoadingPriority));
			sb.Append (string.Format(Format2, "bundleIdentifier", Application.bundleIdentifier));
			sb.Append (string.Format(Format2, "cloudProjectId", Application.cloudProjectId));
			sb.Append (string.Format(Format2, "companyName", Application.companyName));
			sb.Append (string.Format(Format2, "genuine", Application.genuine));
			sb.Append (string.Format(Format2, "genuineCheckAvailable", Application.genuineCheckAvailable));
			sb.Append (string.Format(Format2, "installMode", Application.installMode));
			sb.Append (string.Format(Format2, "internetReachability", Application.internetReachability));
			sb.Append (string.Format(Format2, "isConsolePlatform", Application.isConsolePlatform));
			sb.Append (string.Format(Format2, "isEditor", Application.isEditor));
			sb.Append (string.Format(Format2, "isMobilePlatform", Application.isMobilePlatform));
			sb.Append (string.Format(Format2, "isPlaying", Application.isPlaying));
			sb.Append (string.Format(Format2, "isShowingSplashScreen", Application.isShowingSplashScreen));
			sb.Append (string.Format(Format2, "isWebPlayer", Application.isWebPlayer));
			sb.Append (string.Format(Format2, "platform", Application.platform));
			sb.Append (string.Format(Format2, "productName", Application.productName));
			sb.Append (string.Format(Format2, "runInBackground", Application.runInBackground));
			sb.Append (string.Format(Format2, "sandboxType", Application.sandboxType));
			sb.Append (string.Format(Format2, "srcValue", Application.srcValue));
			sb.Append (string.Format(Format2, "stackTraceLogType", Application.stackTraceLogType));
			sb.Append (string.Format(Format2, "streamedBytes", Application.streamedBytes));
			sb.Append (string.Format(Format2, "systemLanguage", Application.systemLanguage));
			sb.Append (string.Format(Format2, "targetFrameRate", Application.targetFrameRate));
			sb.Append (string.Format(Format2, "unityVersion", Application.unityVersion));
			sb.Append (string.Format(Format2, "version", Application.version));
			sb.Append (string.Format(Format2, "webSecurityEnabled", Application.webSecurityEnabled));
			sb.Append (string.Format(Format2, "webSecurityHostUrl", Application.webSecurityHostUrl));

			return sb.ToString ();
		}
	}
}
