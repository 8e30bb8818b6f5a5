using System;
using System.Collections.Generic;
using Niku.Models;
using Beltelio;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    /// <summary>
    /// パネルマスタ.tsv
    /// </summary>
    [Serializable]
    public class PanelData : PanelDataGenerated
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PanelData"/> class.
        /// </summary>
        public PanelData()
        {
        }
        
        /// <summary>
        /// List download
        /// </summary>
        /// <param name='dataList'>dataList.</param>
        public static void SetDataList(List<PanelData> dataList)
        {
            // Rows are stored by their id, so GetDataById and GetDataList read back what this
            // stores.
            masterDataManager.SetDataListById(dataList);
        }
        
        /// <summary>
        /// Gets the data by identifier.
        /// </summary>
        /// <returns>The data by identifier.</returns>
        /// <param name="id">Identifier.</param>
        public static PanelData GetDataById(int id)
        {
            return masterDataManager.GetDataById<PanelData>(id);
        }
        
        /// <summary>
        /// Returns every panel stored by SetDataList.
        /// </summary>
        public static List<PanelData> GetDataList()
        {
            return masterDataManager.GetIdDataList<PanelData>();
        }
    }
}
