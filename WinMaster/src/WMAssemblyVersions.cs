using System;

namespace WinMaster
{
    /// <summary>
    /// The versions written at the head of wmStarters.bin: the WinMaster that wrote it and the
    /// distributor database it was written with.
    /// </summary>
    [Serializable]
    public class WMAssemblyVersions
    {
        private Version winMasterAsVersion;
        private Version databaseVersion;

        public WMAssemblyVersions(Version winMasterVersion, Version databaseVersion)
        {
            this.winMasterAsVersion = winMasterVersion;
            this.databaseVersion = databaseVersion;
        }

        public Version WinMasterAsVersion
        {
            get { return winMasterAsVersion; }
        }
    }
}
