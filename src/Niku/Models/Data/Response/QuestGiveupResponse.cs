/*
 * Serializable response type whose only addition is a parameterless constructor.
 */
using System;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{

	[System.Serializable]
	 public class QuestGiveupResponse : QuestGiveupResponseGenerated {
		public QuestGiveupResponse ()
		{
		}
	}

}
