/*
 * Shows the six BuildInfo values as "name = value" lines on a "BuildInfo" page in the FW category.
 * A value whose text asset is missing shows as nothing between the colour tags.
 */
using UnityEngine;
using System.Text;

public class BuildInfoInspector : FWDataInspector
{
	public override string title {
		get { return "BuildInfo"; }
	}

	public override string configText {
		get {
			var sb = new StringBuilder ();
			sb.Append (string.Format(Format2, "BuildInfo.buildDataTime", BuildInfo.buildDataTime));
			sb.Append (string.Format(Format2, "BuildInfo.gitCommitHash", BuildInfo.gitCommitHash));
			sb.Append (string.Format(Format2, "BuildInfo.gitShortCommitHash", BuildInfo.gitShortCommitHash));
			sb.Append (string.Format(Format2, "BuildInfo.gitAuthorName", BuildInfo.gitAuthorName));
			sb.Append (string.Format(Format2, "BuildInfo.gitAuthorDate", BuildInfo.gitAuthorDate));
			sb.Append (string.Format(Format2, "BuildInfo.gitTitle", BuildInfo.gitTitle));

			return sb.ToString ();
		}
	}
}
