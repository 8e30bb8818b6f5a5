// Stand-in for the Google Play Games plugin's user profile: the name and id it is given.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesUserProfile : IUserProfile
	{
		protected PlayGamesUserProfile(string displayName, string playerId, string avatarUrl)
		{
			userName = displayName;
			id = playerId;
		}

		public string userName { get; private set; }
		public string id { get; private set; }
		public UserState state { get { return UserState.Offline; } }
	}
}
