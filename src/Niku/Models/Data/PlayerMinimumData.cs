/*
 * Player summary data. Its name getter turns half-width square brackets into full-width ones and
 * returns null as empty; the setter stores the value unchanged.
 */
using System;

namespace Niku.Models.Data
{
	[Serializable]
	public class PlayerMinimumData : PlayerMinimumDataGenerated
	{
        public PlayerMinimumData()
        {
        }

		public override string name
		{
			set
			{
				base.name = value;
			}

			get
			{
				return base.name != null
						// 半角角見括弧を全角角見括弧に変換する。
						? base.name.Replace('[', '［').Replace(']', '］')
							// nullは空文字列として返す。
							: string.Empty;
			}
		}
	}
}
