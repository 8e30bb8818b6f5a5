/*
 * Version-check response. It converts requiredVersion to an int with VersionHelper, compares that
 * with Config.versionInt, and finds master data table versions by table name.
 */
using System;
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    [Serializable]
    public class RequiredVersionResponse : RequiredVersionResponseGenerated
    {
        public RequiredVersionResponse ()
        {
            masterDataTableVersions = new List<MasterDataTableVersion>();
        }

        public int requiredVersionInt
        {
            get { return VersionHelper.GetVersionInt(requiredVersion); }
        }

        public bool needsUpdate
        {
            // The comparison is strict, so equal versions do not need an update.
            get { return requiredVersionInt > Config.versionInt; }
        }

        public string GetMasterDataTableVersion (string tableName)
        {
            MasterDataTableVersion data = masterDataTableVersions.Find ((t) => t.tableName == tableName);
            if (data != null)
                return data.version;
            // A table name with no entry in the list returns the string "-1" rather than null.
            return "-1";
        }
    }
}
