using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Models.Parameter;
using UnityEngine;

namespace Niku.Models.Data
{
    [Serializable]
    public class LoadingMessageData : LoadingMessageDataGenerated
    {
        /// <summary>
        /// Static list shared by every user of loading messages.
        /// </summary>
        public static List<LoadingMessageData> messagesData;
    }
}
