using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps the vertical scroll bar value of each page (by the page's title, GlobalKey) so that a page shows
/// where it was scrolled when the player comes back to it.
/// </summary>
public class ScrollBarHelper
{
	static ScrollBarHelper instance;

	/// <summary>The key of the page shown now; empty until a page sets it.</summary>
	public static string GlobalKey = string.Empty;

	public static Dictionary<string, float> ScrollValueDict = new Dictionary<string, float>();

	public static ScrollBarHelper Instance
	{
		get
		{
			if (instance == null) instance = new ScrollBarHelper();
			return instance;
		}
	}

	public void SaveScrollToDict(string key, float value)
	{
		if (key == null) return;
		ScrollValueDict[key] = value;
	}

	/// <summary>The saved value, or 0 (the top) for a page not saved yet.</summary>
	public float ScrollbarDictValue(string key)
	{
		float value;
		return key != null && ScrollValueDict.TryGetValue(key, out value) ? value : 0f;
	}

	/// <summary>Forgets every saved position at the end of the frame, so pages open at the top again.</summary>
	public IEnumerator Co_ClearScrollBarPositions()
	{
		yield return YieldInstructionCache.WaitForEndOfFrame;
		ScrollValueDict.Clear();
	}
}
