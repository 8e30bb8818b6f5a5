// Stand-in for the web view plugin's component. It shows no page and loads nothing; it keeps the URLs it is
// given as the view's history (back and forward move through it), the margins and whether it is shown.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<WebViewMessage> callback;
	public string userAgent { get; private set; }
	public bool visible { get; private set; }
	public int[] margins { get; private set; }
	readonly List<string> history = new List<string>();
	int current = -1;

	public void Init(Action<WebViewMessage> cb, string ua) { callback = cb; userAgent = ua; }
	public void SetMargins(int left, int top, int right, int bottom) { margins = new[] { left, top, right, bottom }; }

	public void LoadURL(string url)
	{
		history.RemoveRange(current + 1, history.Count - current - 1);
		history.Add(url);
		current = history.Count - 1;
	}

	public string GetCurrentUrl() { return current < 0 ? null : history[current]; }
	public bool CanGoBack() { return current > 0; }
	public bool CanGoForward() { return current < history.Count - 1; }
	public void BackPage() { if (CanGoBack()) current--; }
	public void ForwordPage() { if (CanGoForward()) current++; }
	public void Show() { visible = true; }
}
