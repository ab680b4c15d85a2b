/*
 * Holds everything saved with WinMaster as one serializable object: the starter list, the database
 * version, user details, the configured alarms and the graph settings. The constructor sets
 * nothing, so every member is null until a loader or caller assigns it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;
using System.Xml.Serialization;

using WinMaster.Alarms;
using WinMaster.Graphs;


namespace WinMaster.Database
{
    /// <summary>
    /// Starter database class. This is serialized and saved iwth WinMaster.
    /// </summary>
    [Serializable()]
    public class StartersDatabase
    {
        /// <summary>
        /// This is an untyped ArrayList, so the element type is not checked when items are added or
        /// read.
        /// </summary>
        private ArrayList starterList;
        private Version wmDatabaseVersion;
        private UserInformation userInfo;
        /// <summary>
        /// Each Alarm here is serialized with its AlarmOutput settings. The output's window, timer
        /// and alarm name are not stored.
        /// </summary>
        private List<Alarm> alarmList;
        private GraphSettingRecord graphSettings;

        public StartersDatabase()
        {
        }

        public ArrayList StarterList
        {
            get { return starterList; }
            set { this.starterList = value; }
        }
        public Version WMDatabaseVerion
        {
            get { return wmDatabaseVersion; }
            set { wmDatabaseVersion = value; }
        }
        public UserInformation UserInfo
        {
            get { return userInfo; }
            set { userInfo = value; }
        }
        public List<Alarm> AlarmList
        {
            get { return alarmList; }
            set { alarmList = value; }
        }
        public GraphSettingRecord GraphSettings
        {
            get { return graphSettings; }
            set { graphSettings = value; }
        }
    }
}
