using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

using System.IO;
using WMDatabase;
using WinMaster.Database;
using System.Globalization;
using System.Threading;
using WinMaster.Security;
using WinMaster.Alarms;
using System.Resources;
using WinMaster.Graphs;
using Microsoft.Win32;

namespace WinMaster
{
    /*
    * Database manager class - Responsible for all reading and writing to/from the database.
    * This class loads the distributor record and the product records from the database.
    * */
    public class DatabaseManager
    {
        public delegate void DatabaseErrorDelegate(string errorMessage);      

        /*
         * Used to pass back database errors to the user interface
         * */
        public DatabaseErrorDelegate databaseErrorDelegate;

        // Starter database file name and path
        private string StarterDBfileName;
        // Distributor record
        private static WMDatabase.DistributorRecord distributor;
        // Product records
        private static WMDatabase.ProductRecord[] Products;
        // Version of the WMDatabase file that is currently being used
        private Version wmDatabaseVersion;

        /// <summary>
        /// Starters database object. 
        /// </summary>
        private WinMaster.Database.StartersDatabase startersDatabase;

        /// <summary>
        /// The list of language records
        /// </summary>
        private List<LanguageRecord> languageList; 

        /// <summary>
        /// Static/current UI culture
        /// </summary>
        private static CultureInfo currentUICulture;

        /// <summary>
        /// Creates a new instance of the <see cref="DatabaseManager"/> class. If the distributors database is successfully
        /// opened, the starters database is also opened.
        /// </summary>
        public DatabaseManager()
        {
            if (OpenWinMasterDB())
            {
                OpenStarterDB();              
                currentUICulture = new CultureInfo("en-GB");                
            }            
            else
                Application.Exit();  
        }       

        /// <summary>
        /// Creates a new starter group record
        /// </summary>
        /// <param name="groupName">Name of the new group</param>
        /// <returns>The newly created starter group record, otherwise null</returns>
        public StarterGroupRecord CreateStarterGroupRecord(string groupName)
        {
            StarterGroupRecord sgr = null;

            if (ValidateGroupName(groupName))
            {
                sgr = new StarterGroupRecord();
                sgr.GroupEnabled = true;
                sgr.GroupName = groupName;

                if (startersDatabase == null)
                    CreateNewStartersDB();

                startersDatabase.StarterList.Add(sgr);

                SaveStarterDB();
            }

            return sgr;
        }

        /// <summary>
        /// Creates a new starter group record
        /// </summary>       
        /// <returns>The newly created starter group record, otherwise null</returns>
        public StarterGroupRecord CreateStarterGroupRecord()
        {  
            bool groupEnabled = true, commsEnabled = true;
            StarterGroupRecord sgr = null;

            CreateStarterGroupDialog groupDialog = new CreateStarterGroupDialog(Products);
            // Pass a funktion pointer to the group name validation routine which resides
            // in the database manager.
            groupDialog.ValidateGroupName = ValidateGroupName;

            if (groupDialog.ShowDialog() == DialogResult.OK)
            {
                sgr = new StarterGroupRecord();
                sgr.GroupEnabled = groupEnabled;
                sgr.GroupName = groupDialog.GroupName;

                if (groupDialog.UserStarters)
                {
                    sgr.Starters = groupDialog.Starters;

                    foreach (StarterRecord sr in sgr.Starters)
                    {
                        // If address enabled is true and comms enabled is true
                        if (IsAddressEnabled(sr.StarterAddress) == commsEnabled)
                            sr.CommsEnabled = false;
                    }
                }
            }

            if (sgr != null)
            {
                if (startersDatabase == null)
                    CreateNewStartersDB();

                startersDatabase.StarterList.Add(sgr);

                SaveStarterDB();
            }          

            return sgr;
        }         

        /// <summary>
        /// Finds and returns a group record containing starter with
        /// the specified address. 
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public StarterGroupRecord GetGroupRecordByAddress(int address)
        {
            bool commsEnabled = true;
            StarterGroupRecord sgr = null;

            foreach (StarterGroupRecord tempRecord in startersDatabase.StarterList)
            {
                if (tempRecord.Starters != null && tempRecord.Starters.Length > 0)
                {
                    foreach (StarterRecord sr in tempRecord.Starters)
                    {
                        if ((sr.CommsEnabled == commsEnabled) && (sr.StarterAddress == address))
                            sgr = tempRecord;
                    }
                }
            }

            return sgr;            
        }

        /// <summary>
        /// Save the starters database. This database contains all the
        /// information associated with starters in groups, their parameters, 
        /// graph settings etc.
        /// </summary>
        public void SaveStarterDB()
        {
            FileStream fStream = new FileStream(StarterDBfileName, FileMode.Create, FileAccess.Write, FileShare.None);

            BinaryFormatter bFormat = new BinaryFormatter();

            // Save the database version number to the starter database
            // when it is saved
            if (startersDatabase == null)
                CreateNewStartersDB();

            startersDatabase.WMDatabaseVerion = wmDatabaseVersion;

            WMAssemblyVersions wmAsVersions = new WMAssemblyVersions(
                System.Reflection.Assembly.GetExecutingAssembly().GetName().Version, wmDatabaseVersion);

            try
            {
                bFormat.Serialize(fStream, wmAsVersions);
                bFormat.Serialize(fStream, startersDatabase);
            }
            catch (Exception ex)
            {
                WinMasterMessage.ShowError("Error saving starter database - " + ex.Message);
            }
            finally
            {
                fStream.Close();
            }            
        }

        /// <summary>
        /// Creates a new starters database
        /// </summary>
        public void CreateNewStartersDB()
        {
            startersDatabase = new StartersDatabase();

            // Set up the user information object with default values
            startersDatabase.UserInfo = new UserInformation();
            // Create new starters database object
            startersDatabase.StarterList = new System.Collections.ArrayList();
            // Current WMDatabase version
            startersDatabase.WMDatabaseVerion = wmDatabaseVersion;
            // Set up user info object with default user name
            SetDefaultUserInfo();
        }

        /// <summary>
        /// Initializes the user information in the database - Sets up the user object
        /// with default entries
        /// </summary>
        public void SetDefaultUserInfo()
        {
            startersDatabase.UserInfo.UserName = GetUserName();
            startersDatabase.UserInfo.UserAccessLevel = StarterAccess.MonitorOnly;          

            // Generate and set a new password salt for the default password of "softstarter"
            string newSalt, newHash;             

            newSalt = Guid.NewGuid().ToString();
            newHash = StarterSecurity.GetMD5Hash("softstarter", newSalt);

            startersDatabase.UserInfo.Salt = newSalt;
            startersDatabase.UserInfo.Hash = newHash;
        }
       
        /// <summary>
        /// Reads the user name from the application settings in the machine
        /// </summary>
        /// <returns>The user name, otherwise null</returns>
        public string GetUserName()
        {
            RegistryKey regKey = null;
            String userName = null;
            try
            {
                regKey = Registry.LocalMachine.CreateSubKey(@"Software\WinMaster");
                object value = regKey.GetValue("UserName");
                userName = (value != null ? value.ToString() : null);

                // Try and get/use the current user name
                if (userName == null)
                {
                    regKey = Registry.CurrentUser.CreateSubKey(@"Software\WinMaster");
                    value = regKey.GetValue("UserName");
                    userName = (value != null ? value.ToString() : null);
                }
                regKey.Close();
            }
            catch (Exception)
            {
                // Don't do anything if there's an exceptions thrown
            }
            return userName;            
        }

        /// <summary>
        /// Checks the starter database entire default graph channel list for null values, this usually indicates a
        /// corrupt database.
        /// </summary>
        public void CheckStarterDB()
        {
            try
            {
                int realIndex;
                System.Collections.ArrayList badStarterList;
                string errorMssg;
                int i;

                // Check if there are any nulls in in the starter list 
                foreach (StarterGroupRecord sgr in startersDatabase.StarterList)
                {
                    if (sgr.Starters != null)
                    {
                        badStarterList = new System.Collections.ArrayList();
                        i = 0;
                        errorMssg = "";

                        // Check for null starters in the list
                        foreach (StarterRecord sr in sgr.Starters)
                        {
                            // Set up the default graph channels for the starter record if necessary
                            if (sr != null && sr.DefaultGraphChannels == null)
                                sr.AddDefaultGraphChannels();

                            if (sr == null)
                            {
                                badStarterList.Add(i);
                                errorMssg += "A null referenced starter was found at index " + i + ".\r\n";
                            }
                            else
                            {
                                bool badEntry = false;

                                if (sr.StarterName == null)
                                {
                                    errorMssg += "Starter at index " + i + " was found without a name. \r\n";
                                    badEntry = true;
                                }
                                else if (sr.StarterAddress < 0)
                                {
                                    errorMssg += "Starter at index " + i + " was found with a negative address. \r\n";
                                    badEntry = true;
                                }

                                if (badEntry == true)
                                    badStarterList.Add(i);
                            }
                            i++;
                        }

                        // Check if bad entries have been detected
                        if (badStarterList.Count > 0)
                        {
                            int starterCount;

                            // Determine how many corrupted starter records was found
                            starterCount = badStarterList.Count;

                            WinMasterMessage.ShowError(starterCount + " corrupt starter(s) found in group \""
                                + sgr.GroupName + "\" will be deleted. \r\nError details: \r\n" + errorMssg);

                            int NumGoodStarters = sgr.Starters.Length - badStarterList.Count;
                            StarterRecord[] goodStarters = new StarterRecord[NumGoodStarters];

                            realIndex = 0;   // Index in actual array before removing any readings

                            for (int j = 0; j < NumGoodStarters; j++)
                            {
                                // Search for lowest good index in original array
                                while (!CheckBadStarterIndex(badStarterList, realIndex) && realIndex < sgr.Starters.Length)
                                    realIndex++;

                                if (realIndex < sgr.Starters.Length)
                                    goodStarters[j] = sgr.Starters[realIndex];

                                realIndex++;
                            }

                            sgr.Starters = goodStarters;
                            SaveStarterDB();
                        }                       
                    }                    
                }
            }
            catch (Exception ex)
            {
                string message = ("Unknown starter database error - " + ex.Message + "\r\n" +
                    "The starter database will be erased and all data will be lost");

                WinMasterMessage.ShowError(message);
                CreateNewStartersDB();
            }
        }      

        /// <summary>
        /// Function is used to check each distributor image in the packager/product including 
        /// the startup image and the main background image.
        /// </summary>
        /// <param name="distributor"></param>
        /// <returns></returns>
        public bool CheckDistributor(WMDatabase.DistributorRecord distributor)
        {
            string errorMessage;

            bool returnMessage = true;

            // Check all the images in the distributor database, bg, startup and icon etc

            string appClosingMssg = "The application cannot continue and will now close.";

            if (distributor.BackgroundImage == null)
            {
                errorMessage = "The distributor background image is missing.";
                returnMessage = false;
            }
            else if (distributor.SplashImage == null)
            {
                errorMessage = "The distributor splash image is missing.";
                returnMessage = false;
            }
            else if (distributor.StarterPanel == null)
            {
                errorMessage = "The starter panel record is missing.";
                returnMessage = false;
            }
            else if (distributor.StarterPanel.PanelImage == null)
            {
                errorMessage = "The starter panel image is missing.";
                returnMessage = false;
            }
            else if (distributor.StarterPanel.StartButton == null)
            {
                errorMessage = "The starter panel start button is missing.";
                returnMessage = false;
            }
            else if (distributor.StarterPanel.StopButton == null)
            {
                errorMessage = "The starter panel stop button is missing.";
                returnMessage = false;
            }
            else if (distributor.StarterPanel.ResetButton == null)
            {
                errorMessage = "The starter panel reset button is missing.";
                returnMessage = false;
            }
            else if (distributor.StarterPanel.QStopButton == null)
            {
                errorMessage = "The starter quick-stop button is missing.";
                returnMessage = false;
            }
            else if (distributor.StarterPanel.TripButton == null)
            {
                errorMessage = "The starter trip button is missing.";
                returnMessage = false;
            }
            else if (distributor.StarterPanel.LockedButton == null)
            {
                errorMessage = "The starter locked button is missing.";
                returnMessage = false;
            }
            else if (distributor.StarterPanel.UnLockedButton == null)
            {
                errorMessage = "The starter unlocked button is missing.";
                returnMessage = false;
            }
            else if (distributor.StarterPanel.PowerLED == null)
            {
                errorMessage = "The starter power LED is missing.";
                returnMessage = false;
            }
            else if (distributor.StarterPanel.RestartDelayLED == null)
            {
                errorMessage = "The starter restart delay LED is missing.";
                returnMessage = false;
            }
            else if (distributor.StarterPanel.StartingLED == null)
            {
                errorMessage = "The starter starting LED is missing.";
                returnMessage = false;
            }
            else if (distributor.StarterPanel.StoppingLED == null)
            {
                errorMessage = "The starter stopping LED is missing.";
                returnMessage = false;
            }
            else if (distributor.StarterPanel.TrippedLED == null)
            {
                errorMessage = "The starter tripped LED is missing.";
                returnMessage = false;
            }
            else
                return true;   // All the images have been loaded successfully

            WinMasterMessage.ShowError(errorMessage + " \r\n " + appClosingMssg);

            Environment.Exit(0);

            return returnMessage;
        }

        /// <summary>
        /// Function checks if the index passed in is contained
        /// in the list of bad starter entries. Returns false if it is.
        /// </summary>
        /// <param name="badStarterList"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool CheckBadStarterIndex(System.Collections.ArrayList badStarterList, int index)
        {
            bool returnBool = true;
            foreach (int value in badStarterList)
            {
                if (value == index)
                    returnBool = false;
            }
            return returnBool;
        }      

        public void SaveStarterGroup(StarterGroupRecord sgr)
        {
            if (startersDatabase == null)
                CreateNewStartersDB();

            startersDatabase.StarterList.Add(sgr);

            SaveStarterDB();
        }

        public bool SaveStarter(StarterRecord starter, string groupName)
        {
            bool starterSupportsParams = true;

            bool success = true;

            bool hasParamSets = true;

            if (starter.ParameterSets == null)
                hasParamSets = false;
            else if (starter.ParameterSets.Count == 0)
                hasParamSets = false;

            // Find the product record of the starter
            ProductRecord product = null;

            foreach (ProductRecord pr in Products)
            {
                if (pr.ProductCode == starter.ProductTypeCode)
                    product = pr;
            }

            // Determine if the starter supports parameters
            if (product.ModelRecords == null)
                starter.SupportsParameters = true;
            else
                starter.SupportsParameters = false;

            if (!hasParamSets && starter.SupportsParameters == starterSupportsParams) 
            {
                // Assign the default parameter set for the newly added starter.
                starter.ParameterSets = new System.Collections.ArrayList();
                ParameterSet newParamSet = null;

                // Find the revision in the product's parameter sets
                foreach (ParameterSet ps in product.ParameterSets)
                {
                    if (ps.VersionNumberStr == starter.StarterParamSetVer)
                    {
                        // Create a new instance of parameter set
                        newParamSet = new ParameterSet(ps);
                    }
                }

                if (newParamSet != null)
                {
                    // Set the name and the primary parameter attributes
                    newParamSet.Name = "Parameter set 1";
                    newParamSet.PrimaryParamSet = true;

                    ParamGroupRecord[] lwPGs = newParamSet.ParameterGroups;
                    foreach (ParamGroupRecord pg in lwPGs)
                    {
                        if (pg.ContainsFLC)
                        {
                            foreach (int index in pg.FLCIndexList)
                            {
                                pg.ParameterList[index].Default = starter.Model.DefaultFLC;
                                pg.ParameterList[index].Setting = starter.Model.DefaultFLC;
                                pg.ParameterList[index].Maximum = starter.Model.MaxFLC;
                                pg.ParameterList[index].Minimum = starter.Model.MinFLC;
                                pg.ParameterList[index].DisplayDP = starter.Model.DecimalPlaces;
                                pg.ParameterList[index].Multiplier = starter.Model.Multiplier;
                            }
                        }
                    }

                    // Add the parameter set
                    starter.AddParameterSet(newParamSet);
                }
                else
                {
                    success = false;

                    WinMasterMessage.ShowWarning("Failed to save starter! Parameters revision " + 
                        starter.StarterParamSetVer + " does not exist in product " +
                        product.ProductName + ".");
                }
            }

            if (success)
            {
                foreach (StarterGroupRecord sgr in startersDatabase.StarterList)
                {
                    if (sgr.GroupName == groupName)
                    {
                        sgr.AddStarter(starter);
                        break;
                    }
                }

                SaveStarterDB();
            }
            return success;
        }

        /// <summary>
        /// Function accepts the name of the starter to search for and the it's parent group name 
        /// and returns a copy of the starter object.
        /// </summary>
        /// <param name="StarterName"></param>
        /// <param name="GroupName"></param>
        /// <returns></returns>
        public StarterRecord GetStarterRecord(string StarterName, string GroupName)
        {
            StarterRecord returnVal = null;

            // Get the group record that the starter is in
            foreach (StarterGroupRecord sgr in startersDatabase.StarterList)
            {
                if (sgr.GroupName == GroupName)
                {
                    // Search the sgr's starter list for the corrosponding
                    // starter
                    foreach (StarterRecord sr in sgr.Starters)
                    {
                        if (sr != null && sr.StarterName == StarterName)
                            returnVal = sr;
                    }
                }
            }

            if (returnVal == null)
                databaseErrorDelegate(string.Format("Internal error! - Starter record {0} could not be found.", StarterName));
            else
                returnVal = new StarterRecord(returnVal); // Return a copy

            return returnVal;
        }

        /// <summary>
        /// Returns a reference to a starter object with the specified
        /// address. If comms to this starter are disabled the method
        /// will return null.
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public StarterRecord GetStarterRecordByAddress(int address)
        {
            bool commsEnabled = true;
            StarterRecord returnVal = null;

            foreach (StarterGroupRecord sgr in startersDatabase.StarterList)
            {
                if (sgr.Starters != null)
                {
                    foreach (StarterRecord sr in sgr.Starters)
                    {
                        if (sr.StarterAddress == address && sr.CommsEnabled == commsEnabled)
                            returnVal = sr;
                    }
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Function returns the product code of the starter with the
        /// specified address.
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public int GetProductCode(int address)
        {
            int returnVal = -1;

            StarterRecord sr = GetStarterRecordByAddress(address);

            if (sr != null)
                returnVal = sr.ProductTypeCode;

            return returnVal;            
        }

        /// <summary>
        /// Function returns the index in the array for the model number
        /// for the starter with the specified address
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public int GetModelIndex(int address)
        {            
            int returnVal = -1;

            StarterRecord sr = GetStarterRecordByAddress(address);

            if (sr != null)
            {
                foreach (ProductRecord pr in Products)
                {
                    if (pr.ProductCode == sr.ProductTypeCode)
                    {
                        ModelRecord[] mrA;

                        // Special case for EMR3 and EMR3L
                        if (pr.ModelRecords == null)
                            mrA = sr.GetPrimaryParamSet().ModelRecords;
                        else
                            mrA = pr.ModelRecords;

                        returnVal = 0;

                        for (int i = 0; i < mrA.Length; i++)
                        {
                            if (mrA[i].ModelName == sr.Model.ModelName)
                                returnVal = mrA[i].ModelNumber;
                        }
                    }
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Function accepts the group name to search for and returns a copy of the group record.
        /// </summary>
        /// <param name="GroupName"></param>
        /// <returns></returns>
        public StarterGroupRecord GetStarterGroupRecord(string GroupName)
        {
            StarterGroupRecord sgr = null;

            foreach (StarterGroupRecord sr in startersDatabase.StarterList)
            {
                if (sr.GroupName == GroupName)
                    sgr = sr;
            }

            if (sgr != null)
                // Return a copy
                sgr = new StarterGroupRecord(sgr);

            return sgr;
        }     

        /// <summary>
        /// Updates the primary parameter set of the specified starter in the 
        /// database.
        /// </summary>
        /// <param name="GroupName"></param>
        /// <param name="StarterName"></param>
        /// <param name="psToUpdate"></param>
        public void UpdatePrimaryParamSet(string GroupName, string StarterName, ParameterSet psToUpdate)
        {
            StarterRecord srToUpdate = null;

            StarterGroupRecord sgrTemp = GetStarterGroupRecord(GroupName);

            foreach (StarterRecord sr in sgrTemp.Starters)
            {
                if (sr.StarterName == StarterName)
                    srToUpdate = sr;            
            }

            if (srToUpdate != null)
            {
                // Set the primary param set of the starter record
                srToUpdate.UpdatePrimaryParamSet(psToUpdate);

                // Update starter record in the database
                UpdateStarterGroupRecord(sgrTemp);
            }                       
        }

        /// <summary>
        /// Saves the specified parameter set to ther starter database for the
        /// specified starter. Function returns true if the starter parameters
        /// were successfully saved to the database otherwise false.
        /// </summary>
        /// <param name="GroupName"></param>
        /// <param name="StarterName"></param>
        /// <param name="paramSet"></param>
        /// <returns></returns>
        public bool SaveParameterSet(string GroupName, string StarterName, ParameterSet paramSet)
        {
            bool parametersSaved = false;
            StarterRecord sr;

            StarterGroupRecord sgr = GetStarterGroupRecord(GroupName);

            // Iterate through the starters in the sgr record 
            // to get the starter

            foreach (StarterRecord srtemp in sgr.Starters)
            {
                if (srtemp.StarterName == StarterName)
                {
                    sr = srtemp;

                    // Bring the FLC parameters in line with the starter model
                    foreach (ParamGroupRecord pg in paramSet.ParameterGroups)
                    {
                        if (pg.ContainsFLC)
                        {
                            CheckFLCParam(pg, sr.Model);
                        }
                    }

                    // Set a limit on how many parameters sets a starter can have
                    if (sr.ParameterSets.Count < 20)
                    {
                        bool uniqueName = true;

                        //Check for parameter sets with the same name
                        foreach (ParameterSet ps in sr.ParameterSets)
                        {
                            if (ps.Name == paramSet.Name)
                            {
                                DialogResult dlgResult;
                                bool unique = false;
                                int counter = 1;
                                string newName = null;

                                // *** Rename the parameter set ***
                                while (!unique)
                                {
                                    newName = paramSet.Name + "#" + counter;
                                    unique = true;

                                    foreach (ParameterSet compParamSet in sr.ParameterSets)
                                    {
                                        if (compParamSet.Name == newName)
                                            unique = false;
                                    }
                                    counter++;
								}

                                dlgResult = WinMasterMessage.ShowWarningOkCancel(
                                    "A parameter set called '" + paramSet.Name +
                                    "' already exists in starter '" +
                                    sr.StarterName + "'. " + "\r\n" +
                                    "Select 'OK' to rename the parameter set to '" +
                                    newName + "' for this starter.");

                                if (dlgResult == DialogResult.OK)
                                {
                                    paramSet.Name = newName;
                                    break;
                                }
                                else
                                    uniqueName = false;

                                break;
                            }
                        }

                        if (uniqueName)
                        {
                            parametersSaved = true;
                            // Add parameter set to starter
                            sr.AddParameterSet(paramSet);

                        }
                    }
                    else
                    {
                        int setLimit = 20;

                        //Set limit of starter parameters has been reached
                        WinMasterMessage.ShowWarning("Cannot add parameter set to starter '" +
                            sr.StarterName +"' because the parameter " + 
                            "set limit of " + setLimit + " has already been reached for " +
                            "this starter.");
                    }
                }                
            }
            if (parametersSaved == true)
                UpdateStarterGroupRecord(sgr);

            return parametersSaved;
        }

        /// <summary>
        /// Updates a starters collections of parameter sets. This function 
        /// save a new collection, it erases all the paramters that previously
        /// were stored in the starter.
        /// </summary>
        /// <param name="GroupName"></param>
        /// <param name="StarterName"></param>
        /// <param name="parameterSets"></param>
        public void UpdateParamSetCollection(string GroupName, string StarterName, System.Collections.ArrayList parameterSets)
        {
            StarterGroupRecord sgr = GetStarterGroupRecord(GroupName);

            foreach (StarterRecord sr in sgr.Starters)
            {
                if (sr.StarterName == StarterName)
                    sr.ParameterSets = parameterSets;
            }
            UpdateStarterGroupRecord(sgr);
        }     

        /// <summary>
        /// Function updates the full load current param list and min/max fields
        /// from the model number table.
        /// </summary>
        /// <param name="pgr"></param>
        /// <param name="mr"></param>
        public void CheckFLCParam(ParamGroupRecord pgr, ModelRecord mr)
        {
            foreach (int index in pgr.FLCIndexList)
            {
                ParameterRecord pr = pgr.ParameterList[index];

                // Check the default FLC
                int defaultFLC = mr.DefaultFLC;

                if (pr.Default != defaultFLC)
                    pr.Default = defaultFLC;

                // Check the minimum
                ParameterRecord pr1 = pgr.ParameterList[index];

                int minFLC = mr.MinFLC;

                if (pr1.Minimum != minFLC)
                    pr1.Minimum = minFLC;

                // Check the maximum
                ParameterRecord pr2 = pgr.ParameterList[index];

                int maxFLC = mr.MaxFLC;

                if (pr2.Maximum != maxFLC)
                    pr2.Maximum = maxFLC;

                // If the setting exceeds the bounds then set it to the default setting
                ParameterRecord pr3 = pgr.ParameterList[index];

                int setting = pr3.Setting;

                if (setting > mr.MaxFLC || setting < mr.MinFLC)
                    pr3.Setting = mr.DefaultFLC;

                // Update the multiplier
                pgr.ParameterList[index].Multiplier = mr.Multiplier;

                // Update the display dp's
                pgr.ParameterList[index].DisplayDP = mr.DecimalPlaces;
            }
        }      

        /// <summary>
        /// Function returns a reference to the modelrecord specified with the parameters
        /// product code and model number
        /// </summary>
        /// <param name="prodCode"></param>
        /// <param name="modelNumber"></param>
        /// <returns></returns>
        public ModelRecord GetModelRecord(int prodCode, int modelNumber, string paramSetRevision)
        {
            ModelRecord returnRecord = null; 

            // Adjust modelnumber to suit special case where
            // model number is 0, e.g. for MRX
            if (modelNumber == 0)
                modelNumber = 1;
            
            // Find the model record
            foreach (ProductRecord pr in Products)
            {
                if (pr.ProductCode == prodCode)
                {
                    if (pr.ModelRecords == null)
                    {
                        foreach (ParameterSet ps in pr.ParameterSets)
                        {
                            if (ps.VersionNumberStr == paramSetRevision)
                            {
                                foreach (ModelRecord mr in ps.ModelRecords)
                                {
                                    if (mr.ModelNumber == modelNumber)
                                        returnRecord = mr;
                                } 
                            }
                        }                        
                    }
                    else
                    {
                        foreach (ModelRecord mr in pr.ModelRecords)
                        {
                            if (mr.ModelNumber == modelNumber)
                            returnRecord = mr;
                        }
                    }
                }
            }
            if (returnRecord == null)
                WinMasterMessage.ShowError("Model number '" + modelNumber + "\' was not found in the WinMaster database under " +
                                           " product code " + prodCode + "!");
            return returnRecord;
        }    

        /// <summary>
        /// Returns an array of the addresses of starters with comms enabled
        /// </summary>
        /// <returns></returns>
        public int[] GetActiveStarterAddresses()
        {
            int[] intArray = new int[0];

            foreach (StarterGroupRecord sgr in startersDatabase.StarterList)
            {
                if (sgr.Starters != null)
                {
                    foreach (StarterRecord sr in sgr.Starters)
                    {
                        // Check the starter comms enabled flag
                        if (sr.CommsEnabled)
                        {
                            Array.Resize(ref intArray, intArray.Length + 1);

                            // Add the active starter
                            intArray[intArray.Length - 1] = sr.StarterAddress;
                        }
                    }
                }
            }
            return intArray;
        }
        
        /// <summary>
        /// Functions returns a list of all configured starters
        /// for all the groups currently stored in the database
        /// (including disabled starters and disabled groups)
        /// </summary>
        /// <returns></returns>
        public int[] GetAllStarterAddresses()
        {
            int[] intArray = new int[0];

            foreach (StarterGroupRecord sgr in startersDatabase.StarterList)
            {
                if (sgr.Starters != null)
                {
                    foreach (StarterRecord sr in sgr.Starters)
                    {
                        Array.Resize(ref intArray, intArray.Length + 1);

                        // Add the starter
                        intArray[intArray.Length - 1] = sr.StarterAddress;                        
                    }
                }
            }
            return intArray;
        }

        /// <summary>
        /// Returns a list containing all the starter names under the specified group and store in order.
        /// </summary>
        /// <returns></returns>
        public string[] GetStarterNames(string GroupName)
        {
            string[] returnArray = new string[0];

            foreach (StarterGroupRecord sgr in startersDatabase.StarterList)
            {
                if (sgr.GroupName == GroupName && sgr.Starters != null)
                {
                    foreach (StarterRecord sr in sgr.Starters)
                    {
                        if (sr != null)
                        {
                            Array.Resize(ref returnArray, returnArray.Length + 1);
                            returnArray[returnArray.Length - 1] = sr.StarterName;
                        }
                    }
                }
            }

            return returnArray;
        }

        /// <summary>
        /// Accepts an updated starter group record and updates it in the database 
        /// </summary>
        /// <param name="updatedRecord"></param>
        public void UpdateStarterGroupRecord(StarterGroupRecord updatedRecord)
        {
            int counter = 0;

            foreach (StarterGroupRecord sgr in startersDatabase.StarterList)
            {
                if (sgr.GroupName == updatedRecord.GroupName)
                {
                    startersDatabase.StarterList[counter] = updatedRecord;
                    break;
                }
                counter++;
            }

            SaveStarterDB();
        }

        /// <summary>
        /// Function disables the specified group record. Any newly discovered starters
        /// will not be added to a disabled group.
        /// </summary>
        /// <param name="groupName"></param>
        public void DisableGroup(string groupName)
        {
            bool commsEnabled = true;

            StarterGroupRecord sgr = GetStarterGroupRecord(groupName);

            // Disable the group
            sgr.GroupEnabled = false;

            if (sgr.EnabledStarterAddresses == null)
                sgr.EnabledStarterAddresses = new List<int>();

            // Clear the current address list
            sgr.EnabledStarterAddresses.Clear();

            // If starter is being monitored, add it to the EnabledStarterList
            foreach (StarterRecord sr in sgr.Starters)
            {
                if (sr.CommsEnabled == commsEnabled)
                    sgr.EnabledStarterAddresses.Add(sr.StarterAddress);
            }

            UpdateStarterGroupRecord(sgr);
        }

        /// <summary>
        /// Accepts an updated starter record and updates it in the database 
        /// </summary>
        /// <param name="updatedSR"></param>
        public void UpdateStarterRecord(string GroupName, StarterRecord updatedSR, string oldStarterName)
        {
            bool SupportsParams = true;

            StarterRecord srToRemove = GetStarterRecord(oldStarterName, GroupName);

            StarterGroupRecord sgr = GetStarterGroupRecord(GroupName);

            // Check the FLC params only if the starter supports params
            if (updatedSR.SupportsParameters == SupportsParams && srToRemove.Model.ModelName != updatedSR.Model.ModelName)
            {
                foreach (ParameterSet ps in updatedSR.ParameterSets)
                {
                    foreach (ParamGroupRecord pgr in ps.ParameterGroups)
                    {
                        if (pgr.ContainsFLC)
                        {
                            CheckFLCParam(pgr, updatedSR.Model);
                        }
                    }
                }
            }

            int counter = 0;

            StarterRecord[] srTemp = sgr.Starters;

            for (int i = 0; i < srTemp.Length; i++)
            {
                if (srTemp[i].StarterName == srToRemove.StarterName)
                {
                    sgr.Starters[counter] = updatedSR;
                    break;
                }
                counter++;
            }
            UpdateStarterGroupRecord(sgr);
        }

        /// <summary>
        /// Accepts the group name and the starter name as a parameter and deletes the corresponding record in the database
        /// </summary>
        /// <param name="GroupName"></param>
        /// <param name="StarterName"></param>
        public bool DeleteStarterRecord(string GroupName, string StarterName)
        {
            int arraySize, arrayCount;
            StarterGroupRecord sgr;

            bool successfullyDeleted = false ;

            foreach (StarterGroupRecord sgrTemp in startersDatabase.StarterList)
            {
                if (sgrTemp.GroupName == GroupName)
                {
                    sgr = sgrTemp;

                    arrayCount = 0;
                    // Resize the array
                    StarterRecord[] newArray = new StarterRecord[sgr.Starters.Length - 1];

                    for (arraySize = 0; arraySize < sgr.Starters.Length; arraySize++)
                    {
                        if (sgr.Starters[arraySize].StarterName != StarterName)
                        {
                            //Add value to new array
                            newArray[arrayCount] = sgr.Starters[arraySize];
                            arrayCount++;
                        }
                    }
                    sgr.Starters = newArray;

                    SaveStarterDB();	
                    successfullyDeleted = true;
                    break;
                }
            }

            return successfullyDeleted;
        }

        /// <summary>
        /// Accepts the group name as a parameter and deletes the corresponding record in the database
        /// </summary>
        /// <param name="GroupName"></param>
        public bool DeleteGroupRecord(string GroupName)
        {
            StarterGroupRecord temp = null;
            bool successfullyDeleted = false;

            // Search for the group
            foreach (StarterGroupRecord sgr in startersDatabase.StarterList)
            {
                if (sgr.GroupName == GroupName)
                {
                    temp = sgr;
                }
            }

            // If the group record was found, then remove it
            if (temp != null)
            {
                startersDatabase.StarterList.Remove(temp);

                SaveStarterDB();
                successfullyDeleted = true;
            }

            return successfullyDeleted;
        }      

        /// <summary>
        /// Function determines if the starter group name is unique. Function check the current list of starter
        /// group names against the passed parameter. The method returns a bool representing weather
        /// the group name is unique or not. The bool value is true if the group is unique (i.e no other group with the same
        /// group name) and false if the group name is not unique.
        /// </summary>
        /// <param name="groupName"></param>
        /// <returns></returns>
        public bool ValidateGroupName(string groupName)
        {
            string[] starterGroupNames = this.StarterGroupNames;

            string messageString;
            bool uniqueName = true;

            // Check the group name
            foreach (string s in starterGroupNames)
            {
                if (s == groupName)
                {
                    messageString = GetString("mb_group_name_unique");
                    messageString = messageString.Replace("[gg]", groupName);

                    WinMasterMessage.ShowWarning(messageString);
                    uniqueName = false;
                }
            }
            return uniqueName;
        }      

        /// <summary>
        /// Accepts a product code and returns a bool reprenting weather the product code
        /// passed as a paramter is valid.
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public bool ValidateProductCode(int code)
        {
            bool validProductCode = false;

            foreach (ProductRecord pr in ProductRecords)
            {
                if (pr.ProductCode == code)
                {
                    validProductCode = true;
                }
            }

            return validProductCode;
        }

        /// <summary>
        /// Function moves a starter from a sourceGroup to a targetGroup. If the starter name
        /// already exists in the target group, the starter is given a unique name.
        /// </summary>
        /// <param name="starterName"></param>
        /// <param name="sourceGroup"></param>
        /// <param name="targetGroup"></param>
        /// <returns>The new starter name if it is changed, otherwise it returns the original starter name.</returns>
        public string MoveStarter(string starterName, string sourceGroup, string targetGroup)
        {
            string newStarterName;

            StarterRecord tempRecord = GetStarterRecord(starterName, sourceGroup);

            // Check if the starter name is unique in the target group, if this is not the case a new name is generated.
            newStarterName = CheckStarterNameInGroup(targetGroup, starterName);

            if (newStarterName != starterName)
            {
                tempRecord.StarterName = newStarterName;
                UpdateStarterRecord(sourceGroup, tempRecord, starterName);
            }                  

            if (tempRecord != null)
            {
                // Delete the starter from the source group
                DeleteStarterRecord(sourceGroup, newStarterName);

                // Save the starter to the target group
                SaveStarter(tempRecord, targetGroup);
            }

            return newStarterName;
        }

        /// <summary>
        /// Uses the tripCode integar value passed in to look up the 
        /// corrosponding trip text string. Returns null if the trip record
        /// is not found.
        /// </summary>
        /// <param name="productCode">Product type code</param>
        /// <param name="tripCode"></param>
        /// <returns></returns>
        public string GetTripText(int tripCode, int productCode)
        {
            string returnString = null;

            foreach (ProductRecord product in Products)
            {
                if (product.ProductCode == productCode)
                {
                    // The index of the product text for the font that is currently being used
                    int index = GetTripLanguageIndex(product);

                    foreach (TripRecord trip in product.TripList)
                    {
                        if (trip.TripCode == tripCode)
                            returnString = trip.TripNameTranslations[index];
                    }
                }
            }
            return returnString;
        }  

        /// <summary>
        /// Uses the trip string name to look up the corrosponding trip code
        /// integer value. Function returns 0 if the corrosponding trip code cannot be 
        /// found.
        /// </summary>
        /// <param name="tripName"></param>
        /// <param name="productCode"></param>
        /// <returns></returns>
        public int GetTripCode(string tripName, int productCode)
        {
            int returnString = 0;
  
            foreach (ProductRecord product in Products)
            {
                if (product.ProductCode == productCode)
                {
                    // The index of the product text for the font that is currently being used
                    int index = GetTripLanguageIndex(product);

                    foreach (TripRecord trip in product.TripList)
                    {
                        if (trip.TripNameTranslations[index] == tripName)
                            returnString = trip.TripCode;
                    }
                }
            }
            return returnString;
        }       

        /// <summary>
        /// Function accepts the starter group name to find and then exports the
        /// corrosponding binary sgr file to the location selected by the user.
        /// </summary>
        /// <param name="groupName"></param>
        public void ExportStarterGroup(string groupName)
        {
            foreach (StarterGroupRecord sgr in startersDatabase.StarterList)
            {
                if (sgr.GroupName == groupName)
                {
                    // Select the location to save the file
                    SaveFileDialog saveDlg = new SaveFileDialog();

                    saveDlg.Filter = "Starter Group (*.sgr)|*.sgr";

                    saveDlg.FileName = groupName + ".sgr";

                    if (saveDlg.ShowDialog() == DialogResult.OK)
                    {
                        // Write the binary sgr file to the selected location
                        FileStream fs = new FileStream(saveDlg.FileName, FileMode.Create);
                        BinaryFormatter format = new BinaryFormatter();

                        try
                        {
                            format.Serialize(fs, sgr);
                        }
                        catch (ArgumentNullException)
                        {
                            WinMasterMessage.ShowError("Object could not be accessed");
                        }
                        catch (SerializationException)
                        {
                            WinMasterMessage.ShowError("Object could not be saved");
                        }
                        finally
                        {
                            fs.Close();
                        }
                    }                    
                }
            }
        }   

        /// <summary>
        /// Function opens a file dialog and imports the sgr file to the application database,
        /// the user is required to select a sgr file before selecting the file location via the provided file dialog.
        /// 
        /// </summary>
        /// <returns>Returns the starter group record, otherwise null.</returns>
        public StarterGroupRecord ImportStarterGroup()
        {
            bool commsEnabled = true;
            StarterGroupRecord importedGroup = null;
            StarterRecord sr;

            // Import the starter group 
            OpenFileDialog openDlg = new OpenFileDialog();

            openDlg.Filter = "Starter Group (*.sgr)|*.sgr";

            // Prompt an open file dialog
            if (openDlg.ShowDialog() == DialogResult.OK)
            {
                // Read the binary sgr file from the selected location
                FileStream fs = new FileStream(openDlg.FileName, FileMode.Open, FileAccess.Read, FileShare.None);
                BinaryFormatter format = new BinaryFormatter();;
                format.Binder = new RecordFileBinder();

                try
                {
                    importedGroup = format.Deserialize(fs) as StarterGroupRecord;
                }
                catch (ArgumentNullException)
                {
                    WinMasterMessage.ShowError("Object could not be accessed");
                }
                catch (SerializationException)
                {
                    WinMasterMessage.ShowError("Failed to read from object");
                }
                finally
                {
                    fs.Close();
                }
            }

            if (importedGroup != null)
            {
                // Check group name, if the group name exists, 
                // then add a number to the group name
                string groupName = importedGroup.GroupName;
                bool groupNameIsUnique;

                int counter = 0;

                do
                {
                    counter++;
                    groupNameIsUnique = true;

                    foreach (string s in StarterGroupNames)
                    {
                        if (s == groupName)
                        {
                            groupNameIsUnique = false;

                            groupName = importedGroup.GroupName + "(" + counter.ToString() + ")";
                        }
                    }
                }
                while (groupNameIsUnique == false);

                importedGroup.GroupName = groupName;

                // Create a new commsdisabled starter list
                List<int> commsDisabledList = new List<int>();

                // Search through the starters and check the addresses
                // are not already in the database, if they are then disable the comms for 
                // the imported starter and add the address to the list of address which need to be disabled
                if (importedGroup.Starters != null)
                {
                    foreach (StarterRecord srtemp in importedGroup.Starters)
                    {
                        sr = srtemp;

                        // Check if a starter with the same address is already in the database
                        if (sr.CommsEnabled && CheckForEnabledStarter(sr.StarterAddress) == commsEnabled)
                        {
                            sr.CommsEnabled = false;
                            commsDisabledList.Add(sr.StarterAddress);
                        }
                    }
                }

                if (startersDatabase == null)
                    CreateNewStartersDB();

                startersDatabase.StarterList.Add(importedGroup);

                SaveStarterDB();

                // Some starter comms were disabled, inform the user
                if (commsDisabledList.Count > 0)
                {
                    string messageString = GetString("mb_group_import_mssg");
                    string addresses = "";

                    foreach (int i in commsDisabledList)
                    {
                        addresses += (i + ", ");
                    }
                    messageString = messageString.Replace("[aa]", addresses);
                    WinMasterMessage.ShowWarning(messageString);
                }
            }
            return importedGroup;
        }

        /// <summary>
        /// Function searches the starters database to check if a starter record
        /// exists with the specified address and that its commsenabled bool value is 
        /// true.
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public bool CheckForEnabledStarter(int address)
        {
            bool match = false;

            // Search for the address in the starter database
            foreach (StarterGroupRecord sgr in startersDatabase.StarterList)
            {
                if (sgr.Starters != null)
                {
                    foreach (StarterRecord sr in sgr.Starters)
                    {
                        if (sr.CommsEnabled && (sr.StarterAddress == address))
                            match = true;
                    }
                }

            }
            return match;
        }      

        /// <summary>
        /// Function loops through all the groups to check whether an address
        /// is being monitored (commsenabled = true)
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public bool IsAddressEnabled(int address)
        {
            bool commsEnabled = true;
            bool match = false;

            // Search for the address in the starter database
            foreach (StarterGroupRecord sgr in startersDatabase.StarterList)
            {
                if (sgr.Starters != null)
                {
                    foreach (StarterRecord sr in sgr.Starters)
                    {
                        if (sr.StarterAddress == address && sr.CommsEnabled == commsEnabled)
                            match = true;
                    }
                }
            }
            return match;
        }     

        /// <summary>
        /// Function returns the value of the paramID specified in the passed in enum.
        /// This function is designed to work with simulated starters.
        /// </summary>
        /// <param name="address"></param>
        /// <param name="paramID"></param>
        /// <returns></returns>
        public int GetParamValue(int address, RegisteredParameterID paramID)
        {
            int paramValue = 0;

            StarterRecord sr = GetStarterRecordByAddress(address);

            // Get the productrecord for the associated starter
            ProductRecord pr = null;
            foreach (ProductRecord prTemp in Products)
            {
                if (prTemp.ProductCode == sr.ProductTypeCode)
                    pr = prTemp;      
            }

            // Check if the product supports params
            if (pr.ModelRecords == null)
            {
                RegisteredParameter rp = null;
                foreach (RegisteredParameter regParam in pr.RegisteredParameters)
                {
                    if (regParam.ParameterID == paramID)
                        rp = regParam;
                }

                if (rp == null)
                    WinMasterMessage.ShowError("Registered parameter not found");

                paramValue = sr.GetPrimaryParamSet().ParameterGroups[rp.GroupIndex].ParameterList[rp.ParameterIndex].Setting;
            }
            else
            {
                switch (paramID)
                {
                    case RegisteredParameterID.StartTime:
                        paramValue = SimStarterDefaults.StartTime;
                        break;

                    case RegisteredParameterID.StopTime:
                        paramValue = SimStarterDefaults.StopTime;
                        break;

                    case RegisteredParameterID.CurrentLimit:
                        paramValue = SimStarterDefaults.CurrentLimit;
                        break;

                    case RegisteredParameterID.MotorFLC:

                        ModelRecord[] mRecords = pr.ModelRecords;

                        for (int i = 0; i < mRecords.Length; i++)
                        {
                            if (mRecords[i].ModelName == sr.Model.ModelName)
                                paramValue = mRecords[i].MaxFLC;
                        }
                        break;

                    case RegisteredParameterID.RestartDelay:
                        paramValue = SimStarterDefaults.RestartDelay;
                        break;
                }
            }

            return paramValue;
        }    

        /// <summary>
        /// Function returns the user information, access level username and the password
        /// from the database
        /// </summary>
        /// <returns></returns>
        public UserInformation GetUserInfo()
        {
            if (startersDatabase.UserInfo == null)
                SetDefaultUserInfo();

            return startersDatabase.UserInfo;

        }

        /// <summary>
        /// Accepts the user information which needs to be updated and
        /// then updates the information and saves it to the database
        /// </summary>
        /// <param name="userInfo"></param>
        public void SetUserInfo(UserInformation userInfo)
        {
            startersDatabase.UserInfo = userInfo;
            SaveStarterDB();
        }        

        /// <summary>
        /// Function retrieves an alarm list from the database (alarms array)
        /// </summary>
        /// <returns></returns>
        public List<Alarm> GetAlarmList()
        {
            if (startersDatabase.AlarmList == null)
                startersDatabase.AlarmList = new List<Alarm>();

            return startersDatabase.AlarmList;
        }

        /// <summary>
        /// Function sets the alarms to the starters database and saves the database
        /// </summary>
        /// <param name="alarms"></param>
        public void SetAlarmList(List<Alarm> alarms)
        {
            startersDatabase.AlarmList = alarms;
            SaveStarterDB();
        }

        /// <summary>
        /// Function retrives the graphsetting record from the database
        /// </summary>
        /// <returns></returns>
        public GraphSettingRecord GetGraphSettings()
        {
            return startersDatabase.GraphSettings;
        }

        /// <summary>
        /// Function saves the graph settings record to the database
        /// </summary>
        /// <param name="graphSettings"></param>
        public void SaveGraphSettings(GraphSettingRecord graphSettings)
        {
            startersDatabase.GraphSettings = graphSettings;
            SaveStarterDB();
        }

        /// <summary>
        /// Function is executed when the application is closing.
        /// </summary>
        public void WinMasterClosing()
        {
            // Ensure the latest starter database version number is saved
            if (startersDatabase == null)
                CreateNewStartersDB();

            startersDatabase.WMDatabaseVerion = wmDatabaseVersion;
            // Save the database - some database entries might have been updated
            SaveStarterDB();
        }

        /// <summary>
        /// Function returns true if a starter with address 20 exists in the database
        /// </summary>
        /// <returns></returns>
        public bool IsAddress20Available()
        {
            bool returnVal = false;

            foreach (StarterGroupRecord sr in startersDatabase.StarterList)
            {
                if (sr.Starters != null)
                {
                    foreach (StarterRecord s in sr.Starters)
                    {
                        if (s.StarterAddress == 20)
                            returnVal = true;
                    }
                }
            }
            return returnVal;
        }

        /// <summary>
        /// Returns the total number of starters in all the groups of the database
        /// </summary>
        /// <returns></returns>
        public int GetTotalStarterCount()
        {
            int returnValue = 0;

            // Check database is accessible
            if (startersDatabase.StarterList != null)
            {
                foreach (StarterGroupRecord sgr in startersDatabase.StarterList)
                {
                    if (sgr.Starters != null)
                        returnValue = returnValue + sgr.Starters.Length;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Function accepts the product code as a parameter and returns the corresponding
        /// product image
        /// </summary>
        /// <param name="productCode"></param>
        /// <returns></returns>
        public Image GetProductImage(int productCode)
        {
            ProductRecord pr = null;

            foreach (ProductRecord product in Products)
            {
                if (product.ProductCode == productCode)
                    pr = product;
            }

            if (pr != null)
                return pr.ProductImage;

            return null;
        }

        /// <summary>
        /// Function updates the starter channel settings
        /// </summary>
        /// <param name="GroupName"></param>
        /// <param name="StarterName"></param>
        /// <param name="channelList"></param>
        public void SaveGraphChannelSettings(string GroupName, string StarterName, List<ChannelSetting> channelList)
        {
            StarterRecord srToUpdate = null;

            StarterGroupRecord sgrTemp = GetStarterGroupRecord(GroupName);

            foreach (StarterRecord sr in sgrTemp.Starters)
            {
                if (sr.StarterName == StarterName)
                    srToUpdate = sr;
            }

            if (srToUpdate != null)
            {
                srToUpdate.GraphChannels = channelList;

                // Update starter record in the database
                UpdateStarterGroupRecord(sgrTemp);
            }
        }

        /// <summary>
        /// Function resets the primary parameter set of the specified starter
        /// to the default values as specified in the configuration file
        /// </summary>
        /// <param name="groupName"></param>
        /// <param name="starterName"></param>
        public bool ResetToDefaultParams(string groupName, string starterName)
        {
            bool okClicked = false;

            StarterRecord srToUpdate = null;

            StarterGroupRecord sgrTemp = GetStarterGroupRecord(groupName);

            foreach (StarterRecord sr in sgrTemp.Starters)
            {
                if (sr.StarterName == starterName)
                    srToUpdate = sr;          
            }

            if (srToUpdate != null)
            {
                string messageString = GetString("mb_param_default_reset");
                messageString = messageString.Replace("[ss]", starterName);

                if (WinMasterMessage.ShowWarningOkCancel(messageString) == DialogResult.OK)
                {
                    ParamGroupRecord[] pgr = srToUpdate.GetPrimaryParamSet().ParameterGroups;

                    for (int i = 0; i < pgr.Length; i++)
                    {
                        ParameterRecord[] prArray = pgr[i].ParameterList;

                        for (int j = 0; j < prArray.Length; j++)
                        {
                            prArray[j].Setting = prArray[j].Default;
                        }
                    }
                    UpdateStarterGroupRecord(sgrTemp);
                    okClicked = true;
                }
            }
            return okClicked;
        }

        /// <summary>
        /// Function renames the specified starter group
        /// </summary>
        /// <param name="existingGroupName"></param>
        public string RenameGroup(string existingGroupName)
        {
            RenameGroupDialog dlg;

            string returnValue = existingGroupName;

            RenameGroupDialog.CheckGroupNameDelegate checkGroupNameFunk =
                new RenameGroupDialog.CheckGroupNameDelegate(this.ValidateGroupName);

            dlg = new RenameGroupDialog(existingGroupName, checkGroupNameFunk);

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                StarterGroupRecord VarGroup = GetStarterGroupRecord(existingGroupName);
                VarGroup.GroupName = dlg.GroupName;

                returnValue = dlg.GroupName;

                int j = 0;
                foreach (StarterGroupRecord sgr in startersDatabase.StarterList)
                {
                    if (sgr.GroupName == existingGroupName)
                        j = startersDatabase.StarterList.IndexOf(sgr);
                }

                startersDatabase.StarterList[j] = VarGroup;
                SaveStarterDB();
            }
            return returnValue;
        }

        /// <summary>
        /// Returns a list of the languages that have translations for the current distributor
        /// </summary>
        public List<CultureInfo> GetLanguageCultureList()
        {
            bool languageAvailable;
            List<CultureInfo> newList = new List<CultureInfo>();

            if (languageList != null)
            {
                foreach (LanguageRecord lr in languageList)
                {
                    languageAvailable = false;

                    foreach (string s in lr.Distributors)
                    {
                        if (s == distributor.DistributorCode)
                            languageAvailable = true;
                    }
                    if (languageAvailable)
                        newList.Add(lr.LanguageCulture);
                }
            }
            return newList;
        }

        /// <summary>
        /// Function checks if a starter name exists in the specified group.
        /// The new starter name of the starter is returned (which might be changed if
        /// the new starter name exists in the group).
        /// </summary>
        /// <param name="groupName"></param>
        /// <param name="starterName"></param>
        /// <returns></returns>
        public string CheckStarterNameInGroup(string groupName, string starterName)
        {
            string returnStarterName = starterName;
            
            StarterGroupRecord sgr = GetStarterGroupRecord(groupName);

            bool nameIsUsed;
            int counter = 2;

            do
            {
                nameIsUsed = true;

                foreach (StarterRecord sr in sgr.Starters)
                {
                    if (sr.StarterName == returnStarterName)
                    {
                        returnStarterName = starterName + " (" + counter + ")";
                        nameIsUsed = false;
                    }
                }
                counter++;
            } while(!nameIsUsed);

            return returnStarterName;
        }     

        /// <summary>
        /// Uses a distributor product code to get the current starter trip language index
        /// </summary>
        /// <param name="productCode"></param>
        /// <returns></returns>
        public static int GetTripLanguageIndex(int productCode)
        {
            int index = 0;

            ProductRecord identProductRecord = null;

            // Search for the product record
            foreach (ProductRecord pr in Products)
            {
                if (pr.ProductCode == productCode)
                    identProductRecord = pr;
            }

            // Get the trip index
            if (identProductRecord != null)
                index = GetTripLanguageIndex(identProductRecord);

            return index;
        }

        /// <summary>
        /// Uses a product record to get the current starter trip language index
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        public static int GetTripLanguageIndex(ProductRecord product)
        {
            int index = 0;

            bool identifierFound;

            CultureInfo currentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;

            identifierFound = false;

            // Try to find a culture which matches the current cultures name
            for (int i = 0; i < product.TripTextLanguageCultures.Count; i++)
            {
                if (product.TripTextLanguageCultures[i].Name == currentCulture.Name)
                {
                    identifierFound = true;
                    index = i;
                }
            }

            // Try to find a culture with the same language name
            if (!identifierFound)
            {
                for (int i = 0; i < product.TripTextLanguageCultures.Count; i++)
                {
                    if (product.TripTextLanguageCultures[i].TwoLetterISOLanguageName == currentCulture.TwoLetterISOLanguageName)
                    {
                        index = i;
                    }
                }
            }

            return index;
        }

        /// <summary>
        /// Method converts the constant integer value of the units to
        /// a upto 16 char display text.
        /// </summary>
        /// <param name="units"></param>
        /// <returns></returns>
        public static string GetUnitText(int units)
        {
            string returnString = GetString("units_dimensionless");

            switch (units)
            {
                case 0:
                    returnString = GetString("units_dimensionless");
                    break;
                case 1:
                    returnString = GetString("units_percent");
                    break;
                case 2:
                    returnString = GetString("units_percent_flc");
                    break;
                case 3:
                    returnString = GetString("units_percent_temperature");
                    break;
                case 4:
                    returnString = GetString("units_year");
                    break;
                case 5:
                    returnString = GetString("units_month_day");
                    break;
                case 6:
                    returnString = GetString("units_hours_mins");
                    break;
                case 7:
                    returnString = GetString("units_seconds");
                    break;
                case 8:
                    returnString = GetString("units_amps");
                    break;
                case 9:
                    returnString = GetString("units_volts");
                    break;
                case 10:
                    returnString = GetString("units_degrees_c");
                    break;
                case 11:
                    returnString = GetString("units_bits");
                    break;
                case 12:
                    returnString = GetString("units_minutes");
                    break;
                case 13:
                    returnString = GetString("units_minutes_seconds");
                    break;
                case 14:
                    returnString = GetString("units_milliseconds");
                    break;
                case 15:
                    returnString = GetString("units_option_list");
                    break;
                case 16:
                    returnString = GetString("units_watts");
                    break;
                case 17:
                    returnString = GetString("units_degrees");
                    break;
            }
            return returnString;
        }   

        /// <summary>
        /// Function returns a list of all the trip names for the associated
        /// product code for all models. Returns an empty list if the product code could not be found.
        /// </summary>
        /// <param name="productCode"></param>
        /// <returns></returns>
        public static List<string> GetAllTripNames(int productCode)
        {
            List<string> names = new List<string>();

            foreach (ProductRecord product in Products)
            {
                if (product.ProductCode == productCode && product.TripList != null)
                {
                    foreach (TripRecord trip in product.TripList)
                    {
                        string tripName = trip.TripNameTranslations[GetTripLanguageIndex(product)];

                        if (tripName.Length > 0)
                            names.Add(tripName);
                    }
                }
            }
            return names;
        }                 

        /// <summary>
        /// Function returns a trip record for the product code
        /// specified as a parameter
        /// </summary>
        /// <param name="productCode"></param>
        /// <returns></returns>
        public static List<TripRecord> GetProductTripRecords(int productCode)
        {
            List<TripRecord> newRecord = null;

            foreach (ProductRecord pr in Products)
            {
                if (pr.ProductCode == productCode)
                    newRecord = pr.TripList;
            }

            return newRecord;
        }       

        //#################################################################################
        // Accessor methods
        //#################################################################################
#region Accessor_Methods
        /// <summary>
        /// Returns the distributor record
        /// </summary>
        public WMDatabase.DistributorRecord DistributorRcrd
        {
            get { return distributor; }
        }

        /// <summary>
        /// Returns the background image distributor database
        /// </summary>
        public Image DistributorBackground
        {
            get
            {
                return distributor.BackgroundImage;
            }
        }

        /// <summary>
        /// Returns the startup image from the distributor database
        /// </summary>
        public Image DistributorSplash
        {
            get
            {
                return distributor.SplashImage;
            }
        }
        /// <summary>
        /// Returns the online image from the distributor database
        /// </summary>
        public Image OnlineImage
        {
            get
            {
                return distributor.onlineImage;
            }
        }

        /// <summary>
        /// Returns the offline image from the distributor database
        /// </summary>
        public Image OfflineImage
        {
            get
            {
                return distributor.offlineImage;
            }
        }

        /// <summary>
        /// Returns the simulation on image from the distributor database
        /// </summary>
        public Image SimulationOnImage
        {
            get
            {
                return distributor.simulationOnImage;
            }
        }

        /// <summary>
        /// Returns the simulation off image from the distributor database
        /// </summary>
        public Image SimulationOffImage
        {
            get
            {
                return distributor.simulationOffImage;
            }
        }

        /// <summary>
        /// Function returns a list of the starter group names
        /// </summary>
        public string[] StarterGroupNames
        {
            get
            {
                string[] returnArray = new string[0];

                foreach (StarterGroupRecord sgr in startersDatabase.StarterList)
                {
                    Array.Resize(ref returnArray, returnArray.Length + 1);
                    returnArray[returnArray.Length - 1] = sgr.GroupName;
                }

                return returnArray;
            }
        }

        /// <summary>
        /// Function returns a reference to the product record array
        /// </summary>
        public static ProductRecord[] ProductRecords
        {
            get
            {
                return Products;
            }
        }

        /// <summary>
        /// Returns the starterPanel record from the distributor
        /// </summary>
        public WMDatabase.StarterPanelRecord StarterPanelRec
        {
            get
            {
                return distributor.StarterPanel;
            }
        }

        /// <summary>
        /// Returns the application icon as an icon object
        /// </summary>
        public static Icon ApplicationIcon
        {
            get
            {
                return WMDatabase.Utility.ByteArrayToIcon(distributor.IconBytes);
            }
        }

        public static string GetString(string key)
        {
            if (distributor != null)
            {
                string returnStr = distributor.LanguageResourceManager.GetString(key, currentUICulture);

                // Replace WinMaster with current application name if it is available

                if (returnStr.Contains("WinMaster"))
                {
                    returnStr = returnStr.Replace("WinMaster", (distributor != null ? distributor.ApplicationName : ""));
                }

                return returnStr;
            }

            else
                return "Text unavailable";
        }

        /// <summary>
        /// Method used to set the current UI culture
        /// </summary>
        public static void SetUICulture(CultureInfo newCulture)
        {
            currentUICulture = newCulture;
        }

        /// <summary>
        /// Function returns the distributor application name if this value is null then an empty
        /// string is returned.
        /// </summary>
        public static String ApplicationName
        {
            get
            {
                return (distributor != null ? distributor.ApplicationName : "");
            }
        }
#endregion     
        
        private void OpenStarterDB()
        {
        
            string localPath;

            // Registry key only exists if system is configured using the setup program 
            RegistryKey regKey = null;
            bool configured = false;

            try
            {
                regKey = Registry.LocalMachine.CreateSubKey(@"Software\WinMaster");
                if (regKey.GetValue("UserName") != null)
                    configured = true;
                regKey.Close();
            }
            catch (Exception)
            {
                // Don't do anything if there's an exceptions thrown
            }

            // Choose an applications data folder depending if WinMaster
            // is configured using the setup program or whether it is running
            // in standalone mode            
            if (configured == true)
                localPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            else
                localPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData); 

            localPath = localPath + @"\" + (distributor != null ? distributor.ApplicationName : "") + @"\Database";

            if (!Directory.Exists(localPath))
                Directory.CreateDirectory(localPath);

            string tempStarterDBfileName = localPath + @"\wmStarters.bin";

            StarterDBfileName = tempStarterDBfileName;            

            if (File.Exists(tempStarterDBfileName))
            {
                // Open the starter database
                FileStream fStream = null;
                BinaryFormatter bFormat = null;  
                bool dbIsReadable = false;
                Version databaseVersionRequired = null, databaseVersionReadable = null;
                WMAssemblyVersions asVersions = null;               

                try
                {
                    fStream = new FileStream(StarterDBfileName, FileMode.Open, FileAccess.Read, FileShare.None);

                    bFormat = new BinaryFormatter(); 

                    // Deserialise the assembly version numbers
                    asVersions = (WMAssemblyVersions) bFormat.Deserialize(fStream);

                    // The database must have been written by version 2.0 or later of the application
                    databaseVersionRequired = new System.Version(2, 0);

                    databaseVersionReadable = new Version(1, 0);

                    // Check if the database is old and cannot be read
                    if (asVersions.WinMasterAsVersion < databaseVersionRequired || asVersions.WinMasterAsVersion < databaseVersionReadable)
                    {
                        CreateNewStartersDB();
                    }
                    else
                    {
                        // Deserialise the starter database
                        StartersDatabase starterDB = (StartersDatabase)bFormat.Deserialize(fStream);

                        startersDatabase = starterDB;

                        // If startersDB is null then create a new one
                        if (starterDB == null)
                        {
                            CreateNewStartersDB();
                        }
                        else
                        {
                            // Indicate that the database was readable
                            dbIsReadable = true;                        
                        }
                    }
                }
                catch (Exception ex)
                {
                    WinMasterMessage.ShowError("Error reading starter database - " + ex.Message);
                    CreateNewStartersDB();
                }
                finally
                {
                    if (fStream != null)
                        fStream.Close();
                }

                if (dbIsReadable)
                {
                    CheckStarterDB();
                }           
            }
            else
            {
                // Create the database to save a new database to                
                SaveStarterDB();                
            }
        }

        /// <summary>
        /// Opens the WinMaster database, reads in all the distributor information
        /// </summary>
        private bool OpenWinMasterDB()
        {
            string fullPath;
            string utilityDir;
            string[] intakeArray;
            WMDatabase.PlatformRecord intakePR;
            bool returnResult = true;            

            utilityDir = Path.GetDirectoryName(Application.ExecutablePath);

            fullPath = null;

            // Search the directory and get the full path for the wmb file
            intakeArray = Directory.GetFiles(utilityDir);

            foreach (string s in intakeArray)
            {
                if (Path.GetExtension(s) == ".wmb")
                {
                    fullPath = s;
                }
            }                      

            if (fullPath == null)
            {
                MessageBox.Show("Application error! - the wmb file is missing.");
                returnResult = false;
            }
            else
            {
                FileStream fileStream = null;
                wmDatabase tempDB;
                string distributorCode = null;

                try
                {
                    fileStream = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.None);

                    // Open the database
                    tempDB = (WMDatabase.wmDatabase)new BinaryFormatter().Deserialize(fileStream);

                    // Save the WinMaster database version number,
                    // this value will be saved in the starters.bin database value
                    wmDatabaseVersion = tempDB.databaseVersion;

                    // Check that the distributor record is not null before reading the products
                    distributor = tempDB.Distributor;              
   
                    if (distributor != null)
                    {
                        // Save the distributor code for faster access
                        distributorCode = distributor.DistributorCode;

                        // Loop through the product records of every platform
                        if (tempDB.Platforms != null)
                        {
                            Products = new ProductRecord[0];

                            foreach (object obj in tempDB.Platforms)
                            {
                                intakePR = obj as WMDatabase.PlatformRecord;

                                foreach (ProductRecord pr in intakePR.ProductList)
                                {
                                    if (pr.DistributorCode == distributorCode)
                                    {
                                        // Remove revision info from the product name
                                        int strIndex = pr.ProductName.IndexOf('[');
                                        string stringResult = (strIndex >= 0 ? pr.ProductName.Remove(strIndex) : pr.ProductName);
                                        pr.ProductName = stringResult.Trim();
                                        // Add to list

                                        Array.Resize(ref Products, Products.Length + 1);
                                        Products[Products.Length - 1] = pr;
                                    }
                                }
                            }
                        }
                        else
                        {
                            returnResult = false;
                            MessageBox.Show("Database error - Platform records missing!");
                        }

                        // Add the starter language list
                        languageList = tempDB.LanguageList;
                    }
                    else
                    {
                        returnResult = false;
                        MessageBox.Show("Database error - Distributor record missing!");
                    }
                }
                catch (ArgumentNullException)
                {
                    WinMasterMessage.ShowError("Database error - Object could not be accessed");
                    returnResult = false;
                }
                catch (SerializationException)
                {
                    WinMasterMessage.ShowError("Database error - Failed to read from object");
                    returnResult = false;
                }
                finally
                {
                    fileStream.Close();
                }
            }
            return returnResult;
        }

        private string LoadDistributorCode()
        {
            string startPath = Path.GetDirectoryName(Application.ExecutablePath);
            string distributorCode = "";

            string filePath = startPath + @"\setup.ini";

            if (File.Exists(filePath))
            {
                try
                {
                    FileStream baseStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                    StreamReader reader = new StreamReader(baseStream);

                    if (reader.ReadLine() == "[code]")
                        distributorCode = reader.ReadLine();

                    if (distributorCode.Length == 0)
                    {
                        WinMasterMessage.ShowError("Distributor file 'setup.ini' is invalid! The application will not function correctly.");                       
                    }
                }
                catch (Exception)
                {
                    WinMasterMessage.ShowError("Distributor code read exception - The application will not function correctly.");
                }
            }
            else
            {
                WinMasterMessage.ShowError("Failed to find distributor file 'setup.ini'. The application will not function correctly.");
            }
            return distributorCode;
        }
    }
}
