/*
 * A message box entry with read and new status flags, the age of the message, and whether it
 * carries any receivable reward.
 */
using System;
using Beltelio.Util;

namespace Niku.Models.Data
{
	[Serializable]
	public class MessageBoxData : MessageBoxDataGenerated
	{
		private const int StateNew = 0;
		private const int StateRead = 1;

		//new: 0, read: 1
		public bool statusIsNew{
			get{
				return status == StateNew;
			}
		}
		//new: 0, read: 1
		public bool statusIsRead{
			get{
				return status == StateRead;
			}
		}
		
		public System.TimeSpan fromReceive{
			get{
				// Negative when createdAt is later than DateTimeUtil.Now.
				return DateTimeUtil.Now - createdAt;
			}
		}

		public bool isCanReceive{
			get{
				// True when at least one reward has a type other than None; an empty reward list
				// gives false.
				return rewards.Exists(aReward => aReward.itemTypeEnum != ItemType.None);
			}
		}
		public bool isEnableSound{
			get{
				// Sound is enabled exactly when there is something to receive.
				return isCanReceive;
			}
		}

		public void Read(){
			// Only changes this object's status field.
			status = StateRead;
		}
  }
}
