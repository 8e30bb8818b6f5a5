/*
 * Holds a login campaign count record read from JSON, pairing a campaign id with a count. Both
 * ints are stored XOR-masked with IntShieldValue and unmasked by their getters, with 0 and
 * IntShieldValue kept raw. Unlike the other records here, it has no binary stream methods.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data
{
	[System.Serializable]
	public abstract class LoginCampaignCountDataGenerated : AbstractEntity, LoginCampaignCountDataEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147;
		
		protected int _loginCampaignId;
		protected int _count;
		
		public LoginCampaignCountDataGenerated()
		{
		}
		
		[Newtonsoft.Json.JsonPropertyAttribute("login_campaign_id")]
		public virtual int loginCampaignId
		{
			get
			{
				return _loginCampaignId == 0 || _loginCampaignId == IntShieldValue ? _loginCampaignId : _loginCampaignId ^ IntShieldValue;
			}
			set
			{
				_loginCampaignId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}
		
		[Newtonsoft.Json.JsonPropertyAttribute("count")]
		public virtual int count
		{
			get
			{
				return _count == 0 || _count == IntShieldValue ? _count : _count ^ IntShieldValue;
			}
			set
			{
				// Setting 0 stores 0, so a freshly constructed record already reads its count as
				// 0.
				_count = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}
		
		public static LoginCampaignCountData Null
		{
			get
			{
				return AbstractEntity.GetNullObject<LoginCampaignCountData>();
			}
		}
		
		/// <summary>
		/// Return true if this instance is null.
		/// </summary>
		public bool isNull
		{
			get
			{
				// This is reference equality against the shared object from Null, so a separate
				// instance with all-zero fields is not treated as null.
				return (object)this == (object)Null;
			}
		}
		
		private void aotCompilerHint()
		{
			System.Collections.Generic.SortedDictionary<int, LoginCampaignCountData> a = new System.Collections.Generic.SortedDictionary<int, LoginCampaignCountData>();
			a.Clear();
			System.Collections.Generic.SortedDictionary<string, LoginCampaignCountData> b = new System.Collections.Generic.SortedDictionary<string, LoginCampaignCountData>();
			b.Clear();
		}
	}
}
