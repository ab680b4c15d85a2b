using System;
using System.Windows.Forms;
using System.Collections; 
using WMDatabase;
using System.Runtime.Serialization.Formatters.Binary; // Reserialization

namespace WinMaster
{
	public class ParamSetManager
    {
        public delegate ArrayList GetStarterGroupsDelegate();
        public GetStarterGroupsDelegate getStarterGroupsDelegate;

        public delegate string GetProductNameDelegate(int productCode);
        public GetProductNameDelegate getProductNameDelegate;

        public delegate bool SaveParamSetDelegate(string selectedGroup, string starter, ParameterSet paramSetCopy);
        public SaveParamSetDelegate saveParamSetDelegate;

        bool primaryParamSetUpdated;

        public ParamSetManager()
        {
          
        }

        public ArrayList EditStarterParamSets(StarterRecord selectedStarter, ProductRecord starterProduct, string groupName)
        {
            ParamGroupRecord groupRecord;

            // Get the correct parameter set to suit the starter
            ParameterSet parameterSetSelected = null;

            foreach (ParameterSet ps in starterProduct.ParameterSets)
            {
                if (ps.VersionNumberStr == selectedStarter.StarterParamSetVer)
                {
                    parameterSetSelected = new ParameterSet(ps);
                } // End of if (ps.VersionNumberStr == selectedStarter.StarterParamSetVer)
            } // End of foreach (ParameterSet ps in starterProduct.ParameterSets)

            if (parameterSetSelected == null)
            {
                MessageBox.Show ("Parameter set not found");
                return null;
            }

            // Launch the parameter sets dialog 
            ArrayList psArray = null;

            // Copy the parameter groups so Cancel will retain the original
            ParamGroupRecord[] paramGroupsCopy = new ParamGroupRecord[parameterSetSelected.ParameterGroups.Length];

            for (int i = 0; i < paramGroupsCopy.Length; i++)
            {
                paramGroupsCopy[i] = new ParamGroupRecord(parameterSetSelected.ParameterGroups[i]);
            }

            // Setup the FLC fields from the starter model
            for (int x = 0; x < paramGroupsCopy.Length; x++)
            {
                groupRecord = paramGroupsCopy[x];
                if (groupRecord.ContainsFLC == true)
                {            
                    foreach (int i in groupRecord.FLCIndexList)
                    {
                        groupRecord.ParameterList[i].Default = selectedStarter.Model.DefaultFLC; 
                        groupRecord.ParameterList[i].Minimum = selectedStarter.Model.MinFLC; 
	                    groupRecord.ParameterList[i].Maximum = selectedStarter.Model.MaxFLC; 
                        groupRecord.ParameterList[i].Setting = selectedStarter.Model.DefaultFLC; 
                        groupRecord.ParameterList[i].DisplayDP = selectedStarter.Model.DecimalPlaces; 
                        groupRecord.ParameterList[i].Multiplier = selectedStarter.Model.Multiplier; 
                    } // End of foreach (int i in groupRecord.FLCIndexList)
                } // End of if (groupRecord.ContainsFLC == true)
            } //End of for (int x = 0; x < paramGroupsCopy.Length; x++)

            primaryParamSetUpdated = false;

            StarterParamSetsDialog spsDlg = new StarterParamSetsDialog(selectedStarter, paramGroupsCopy, parameterSetSelected.LanguageCultures, groupName, selectedStarter.StarterName);
            spsDlg.copyParamSetDelegate = new StarterParamSetsDialog.CopyParamSetDelegate(OnCopyParameterSet);

            if (spsDlg.ShowDialog() == DialogResult.OK)
            {
                if (spsDlg.ParamSetsUpdated == true)
                {
                    psArray = spsDlg.ParameterSets;
                    primaryParamSetUpdated = spsDlg.PrimaryUpdated;
                }
            }

            return psArray;
        }

        public bool PrimaryParamSetUpdated
        {
            get { return primaryParamSetUpdated; }
        }

		public bool ImportParameterSet(StarterRecord selectedStarter)
		{
            ParameterSet ps = null;
            bool retVal = false;

            //Get the file name to be read from
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Parameter File (*.ptr)|*.ptr";
            try
            {
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    if (WinMasterMessage.ShowWarningYesNo(DatabaseManager.GetString("mb_param_set_import_mssg")) == DialogResult.Yes)
                    {
                        using (System.IO.FileStream sStream = new System.IO.FileStream(ofd.FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None))
                        {
                            //Read Binary File
                            BinaryFormatter bf;
                            bf = new BinaryFormatter();
                            bf.Binder = new RecordFileBinder();
                            ps = bf.Deserialize(sStream) as ParameterSet;
                        }
                    }
                }
            }
            catch (ArgumentNullException)
            {
                WinMasterMessage.ShowError("Object could not be accessed");
            }
            catch (System.Runtime.Serialization.SerializationException)
            {
                WinMasterMessage.ShowError("Failed to read from object");
            }

            if (ps != null)
            {
                retVal = true; // Assume we use the selected parameter set

                if (ps.ProductTypeCode != selectedStarter.ProductTypeCode)
                {
                    // Find and compare descriptions
                    string descStarter = "";
                    string descPs = "";
                    foreach (ProductRecord pr in DatabaseManager.ProductRecords)
                    {
                        if (pr.ProductCode == selectedStarter.ProductTypeCode)
                        {
                            descStarter = pr.ProductName;
                        }
                        else
                        {
                            if (pr.ProductCode == ps.ProductTypeCode)
                            {
                                descPs = pr.ProductName;
                            }
                        }
                    }

                    // Warn products not the same
                    string mssg = DatabaseManager.GetString("mb_param_set_import_mssg2");
                    mssg = mssg.Replace("[t1]", descPs);
                    mssg = mssg.Replace("[t2]", descStarter);
                    WinMasterMessage.ShowWarning(mssg);
                    retVal = false;
                } // End of if (ps.ProductTypeCode != selectedStarter.ProductTypeCode)
                else
                {
                    // Otherwise, check whether the parameter set is the same as the Starter's
                    if (ps.VersionNumberStr != selectedStarter.StarterParamSetVer)
                    {
                        // Warn parameter set versions not the same
                        string mssg = DatabaseManager.GetString("mb_param_set_import_mssg3");
                        mssg = mssg.Replace("[n1]", ps.VersionNumberStr);
                        mssg = mssg.Replace("[n2]", selectedStarter.StarterParamSetVer);
                        WinMasterMessage.ShowWarning(mssg);
                        retVal = false;
                    }
                    else
                    {
                        // See whether FLC limits are different...
                        ParameterRecord pr = null;
                        foreach (ParamGroupRecord g in ps.ParameterGroups)
                        {
                            if (g.ContainsFLC == true)
                            {
                                pr = g.ParameterList[g.FLCIndexList[0]];
                            }
                        }

                        if (pr != null)
                        {
                            if (pr.Maximum != selectedStarter.Model.MaxFLC || pr.Minimum != selectedStarter.Model.MinFLC)
                            {
                                if (WinMasterMessage.ShowWarningOkCancel(DatabaseManager.GetString("mb_param_set_import_mssg4")) == DialogResult.OK)
                                {
                                    // Must update limits
                                    foreach (ParamGroupRecord g in ps.ParameterGroups)
                                    {
                                        if (g.ContainsFLC == true)
                                        {
                                            foreach (int i in g.FLCIndexList)
                                            {
                                                g.ParameterList[i].Maximum = selectedStarter.Model.MaxFLC;
                                                g.ParameterList[i].Minimum = selectedStarter.Model.MinFLC;
                                                g.ParameterList[i].Default = selectedStarter.Model.DefaultFLC;
                                                g.ParameterList[i].Setting = selectedStarter.Model.MinFLC;
                                            }
                                        } // End of if group contains FLC
                                    } // End of foreach group
                                } // End of if user wants to load the parameter set when the FLC limits are different
                                else
                                {
                                    // Cease
                                    retVal = false;
                                    WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_param_set_import_mssg5"));
                                }
                            } // End of if the FLC limits are different
                        }
                        else
                        {
                            WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_param_set_import_mssg5") + " - 2");
                            retVal = false;
                        }

                        if (retVal == true)
                        {
                            selectedStarter.UpdatePrimaryParamSet(ps);
                        }
                    } // End of if same parameter set version
                } // End of if Product types are the same
            } // End of if (ps != null)

            return retVal;
        }

        public void ExportParameterSet(StarterRecord selectedStarter)
        {
     
            //Get the file name to be saved to
            ParameterSet ps;
            ps = selectedStarter.GetPrimaryParamSet();
            if (ps != null)
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "Parameter File (*.ptr)|*.ptr";

                // Construct a file name
                ProductRecord productRecord;
                string productName = "";
                foreach(ProductRecord p in DatabaseManager.ProductRecords)
                {
                    productRecord = (ProductRecord)p;
                    if (productRecord.ProductCode == selectedStarter.ProductTypeCode)
                    {
                        productName = productRecord.ProductName;
                    }
                }

                sfd.FileName = productName + "_" + selectedStarter.StarterName + "_" + "parameters" + ".ptr";
              

                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    //Create the file
                    System.IO.FileStream fStream = new System.IO.FileStream(sfd.FileName, System.IO.FileMode.Create);
                    //Write Binary File
                    BinaryFormatter bf;
                    bf = new BinaryFormatter();
                    try
                    {
                        bf.Serialize(fStream, ps);
                    }
                    catch (ArgumentNullException)
                    {
                        WinMasterMessage.ShowError("Object could not be accessed");
                    }
                    catch (System.Runtime.Serialization.SerializationException)
                    {
                        WinMasterMessage.ShowError("Object could not be saved");
                    }
                    finally
                    {
                        fStream.Close();
                    }
                }
            }
        }

        private void OnCopyParameterSet(ParameterSet ps, string sourceGroup, string sourceStarter)
        {
            // Launch the copy dialog
            ArrayList starters = getStarterGroupsDelegate();
            string productName = getProductNameDelegate(ps.ProductTypeCode);
            ParamCopyDialog cDlg = new ParamCopyDialog(ps, starters, productName, sourceGroup, sourceStarter);
            if (cDlg.ShowDialog() == DialogResult.OK)
            {
                ArrayList starterNames = new ArrayList();

                // Parameter set copied to these targets
                int[] q = cDlg.CheckedIndices;
                for (int i = 0; i < q.Length; i++)
                {
                    int index = (int)q[i];
                    string iDestination = cDlg.GetCheckedStarterName(index);
                    string groupDestination = cDlg.GetCheckedGroupName(index);

                    // Do not assume it's primary, because we aren't necessarily copying it to another instance of this primary starter
                    ParameterSet paramSetCopy = new ParameterSet(ps);
                    paramSetCopy.PrimaryParamSet = false;

                    bool success = saveParamSetDelegate(groupDestination, iDestination, paramSetCopy);
                    if (success == true)
                    {
                        // Keep track of what we copied so we can inform the user what we did
                        starterNames.Add(iDestination);
                    }
                } // End of for (int i = 0; i < q.Length; i++)

                // List to the user the parameter file was copied to which starters
                if (starterNames.Count > 0)
                {
                    // Build a string
                    string listOfStarters = "";
                    foreach (string s in starterNames)
                    {
                        listOfStarters = listOfStarters + s + ", ";
                    }

                    WinMasterMessage.ShowInfo("Parameter set successfully copied to the following starter(s): " + "\r\n" +
                        listOfStarters);
                } // End of if (starterNames.Count > 0)
            }
        }
	}
}
