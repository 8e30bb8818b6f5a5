/*
 * Serializable loading-message row whose class also carries a static list of messages.
 */
using System;
using System.Collections.Generic;
using Niku.Models.Data;
using UnityEngine;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    [Serializable]
    public class LoadingMessageData : LoadingMessageDataGenerated
    {
        /// <summary>
        /// Static, so one list is shared by all code; it stays null until something assigns it.
        /// </summary>
        public static List<LoadingMessageData> messagesData;
    }
}
