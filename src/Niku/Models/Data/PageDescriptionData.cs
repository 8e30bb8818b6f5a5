using System;
using System.Collections.Generic;
using Niku.Models;
using Beltelio;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    /// <summary>
    /// PageDescription.tsv
    /// </summary>
    [Serializable]
    public class PageDescriptionData : PageDescriptionDataGenerated
    {
        /// <summary>
        /// Master rows are stored and looked up under this key name, with the page code itself as
        /// the key.
        /// </summary>
        private const string KeyName = "PageCode";

        /// <summary>
        /// Initializes a new instance of the <see cref="PageDescriptionData"/> class.
        /// </summary>
        public PageDescriptionData()
        {
        }
        
        private string key { get { return GetKey(this.pageCode); } }
        
        /// <summary>
        /// The key is the page code unchanged, so storing and looking up both go through here and
        /// stay in step.
        /// </summary>
        private static string GetKey(string pageCode)
        {
            return pageCode;
        }
        
        /// <summary>
        /// List download
        /// </summary>
        /// <param name='dataList'>dataList.</param>
        public static void SetDataList(List<PageDescriptionData> dataList)
        {
            // Each row is stored under its page code, so a later row with the same code takes the
            // place of an earlier one in the store.
            masterDataManager.SetDataListByStrKey(KeyName, dataList, aData => aData.key);
        }
        
        /// <summary>
        /// Gets the data by page code.
        /// </summary>
        /// <returns>The data by page code.</returns>
        /// <param name="pageCode">Page code.</param>
        public static PageDescriptionData GetDataByPageCode(string pageCode)
        {
            string key = GetKey(pageCode);
            return masterDataManager.GetDataByStrKey<PageDescriptionData>(KeyName, key);
        }
        
        /// <summary>
        /// Gets the description by page code.
        /// </summary>
        /// <returns>The description by page code.</returns>
        /// <param name="pageCode">Page code.</param>
        public static string GetDescriptionByPageCode(string pageCode)
        {
            // Nothing here checks for a missing page code, so data is dereferenced as it comes
            // back.
            var data = GetDataByPageCode(pageCode);
            return data.description;
        }
    }
}
