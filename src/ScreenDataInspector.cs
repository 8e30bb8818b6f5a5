/*
 * Builds a "Screen" page of Unity's Screen settings, each as a "name = value" line through
 * Format2, read each time configText is got.
 */
using UnityEngine;
using System.Text;

public class ScreenDataInspector : UnityDataInspector
{
	public override string title {
		get { return "Screen"; }
	}

	public override string configText {
		get {
			var result = new StringBuilder ();
			result.Append (string.Format(Format2, "autorotateToLandscapeLeft", Screen.autorotateToLandscapeLeft));
			result.Append (string.Format(Format2, "autorotateToLandscapeRight", Screen.autorotateToLandscapeRight));
			result.Append (string.Format(Format2, "autorotateToPortrait", Screen.autorotateToPortrait));
			result.Append (string.Format(Format2, "autorotateToPortraitUpsideDown", Screen.autorotateToPortraitUpsideDown));
			result.Append (string.Format(Format2, "currentResolution", Screen.currentResolution));
			result.Append (string.Format(Format2, "dpi", Screen.dpi));
			result.Append (string.Format(Format2, "fullScreen", Screen.fullScreen));
			// Each entry of Screen.resolutions gets its own "aResolution" line here, so the number
			// of lines varies with the device, and an empty array adds none.
			Screen.resolutions.ForEach (aRes => {
				result.Append (string.Format(Format2, "aResolution", aRes));
			});
			result.Append (string.Format(Format2, "orientation", Screen.orientation));
			result.Append (string.Format(Format2, "resolutions", Screen.resolutions));
			result.Append (string.Format(Format2, "sleepTimeout", Screen.sleepTimeout));
			result.Append (string.Format(Format2, "width", Screen.width));
			result.Append (string.Format(Format2, "height", Screen.height));
			// Every Format2 entry ends with a newline, so the returned text ends with one after
			// the height line.
			return result.ToString ();
		}
	}
}
