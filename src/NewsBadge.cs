using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The news badge of MyPage: counts the news the server lists that the player has not been shown yet.
/// </summary>
public class NewsBadge : Badge
{
	public void SetBadgeNumber(List<int> newsIds)
	{
		SetNumber(newsIds == null ? 0 : newsIds.Count(newsId => !NewNewsManager.instance.IsShown(newsId)));
	}
}
