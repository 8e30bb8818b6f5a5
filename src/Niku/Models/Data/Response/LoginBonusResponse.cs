/*
 * Login bonus response that sets its bonus id, cycle and day count to zero on construction and
 * derives its lookups from the stored ids. hasLoginBonus treats id 0 as no bonus. The two data
 * properties call LoginBonusData.GetDataById again on every read and keep no cached result.
 */
using System;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public class LoginBonusResponse : LoginBonusResponseGenerated
	{
		public LoginBonusResponse()
			: base()
		{
			loginBonusId = 0;
			cycle = 0;
			totalLoginDays = 0;
		}

		/// <summary>
		/// ログインボーナスがあるかどうか.
		/// </summary>
		public bool hasLoginBonus
		{
			// A freshly constructed instance reads false here because the constructor sets the id
			// to 0.
			get { return this.loginBonusId != 0; }
		}

		/// <summary>
		/// 取得したログインボーナス情報.
		/// </summary>
		public LoginBonusData loginBonusData
		{
			get { return LoginBonusData.GetDataById(this.loginBonusId); }
		}

		/// <summary>
		/// 次に取得するログインボーナス情報.
		/// </summary>
		public LoginBonusData nextLoginBonusData
		{
			get { return LoginBonusData.GetDataById(this.nextLoginBonusId); }
		}
	}
}
