// Stand-in for the Google Play Games plugin's user profile: the name, id and avatar it is given.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesUserProfile : IUserProfile
	{
		protected PlayGamesUserProfile(string displayName, string playerId, string avatarUrl)
		{
			userName = displayName;
			id = playerId;
			this.avatarUrl = avatarUrl;
		}

		public string userName { get; private set; }
		public string id { get; private set; }
		public string avatarUrl { get; private set; }
		public UserState state { get { return UserState.Offline; } }
	}
}
