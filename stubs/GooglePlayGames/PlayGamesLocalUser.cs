// Stand-in for the Google Play Games plugin's local user: not signed in, and sign-in is refused.
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesLocalUser : PlayGamesUserProfile, ILocalUser
	{
		public PlayGamesLocalUser() : base("", "", "") { }

		public bool authenticated { get { return false; } }
		public void Authenticate(Action<bool> callback) { callback(false); }

		/// <summary>The player's statistics, named by the plugin's client interface.</summary>
		public class PlayerStats { }
	}
}
