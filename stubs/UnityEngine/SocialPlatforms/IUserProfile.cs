// Stand-in for UnityEngine.SocialPlatforms: the user profile that a social platform hands out.
namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		UserState state { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		void Authenticate(System.Action<bool> callback);
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class UserProfile : IUserProfile
	{
		public string userName { get; set; } = "";
		public string id { get; set; } = "";
		public UserState state { get; set; } = UserState.Offline;
	}
}
