using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Text;
using System.Xml.Serialization;
using System.Drawing;
using System.IO;

namespace WMDatabase
{
    #region Winmaster Resource Manager Class
    /// <summary>
    /// Contains resources for winmster application
    /// </summary>
    [Serializable]
    public class WinMasterResourceManager
    {
        private List<LanguageResource> languageResources;
        private LanguageResource activeLangResource;



        #region public methods
        public WinMasterResourceManager()
        {
            this.activeLangResource = null;
            this.languageResources = new List<LanguageResource>();
        }

        /// <summary>
        /// Finds the language resource for a given culture and returns the specific string
        /// </summary>
        /// <param name="key"></param>
        /// <param name="currentCulture"></param>
        /// <returns></returns>
        public string GetString(string key, CultureInfo currentCulture)
        {
            // Callers get the culture-matched resource, resolved and cached on the first call and
            // again only when the culture name differs from the cached one.
            CheckCurrentLanguageResource(currentCulture);
            return activeLangResource.GetString(key);
        }


        //Getter/Setters

        /// <summary>
        /// Language Resources
        /// </summary>
        public List<LanguageResource> LanguageResources
        {
            get { return languageResources; }
            set { languageResources = value; }
        }
        #endregion

        #region private methods

        /// <summary>
        /// Checks if the current language resource is valid and available
        /// </summary>
        /// <param name="currentCulture"></param>
        private void CheckCurrentLanguageResource(CultureInfo currentCulture)
        {
            //Check if the active culture is set and valid
            if ( (activeLangResource == null) || (activeLangResource.Culture.Name != currentCulture.Name))
            {
                //Find the active language resource
                activeLangResource = null;
                // The loop does not break, so if several resources share the same culture name,
                // the last one in the list wins; the later passes behave the same way.
                foreach (LanguageResource langRes in languageResources)
                {
                    if (langRes.Culture.Name == currentCulture.Name)
                    {
                        activeLangResource = langRes;
                    }
                }
                //If we couldnt get the right culture, get the general country code
                if (activeLangResource == null)
                {
                    // This second pass matches on language alone, so a request for a regional
                    // culture such as "de-AT" can pick up any "de-*" or neutral "de" resource.
                    foreach (LanguageResource langRes in languageResources)
                    {
                        if (langRes.Culture.TwoLetterISOLanguageName == currentCulture.TwoLetterISOLanguageName)
                        {
                            activeLangResource = langRes;
                        }
                    }
                }
                //If we still couldnt find a culture, default to english language
                if (activeLangResource == null)
                {
                    // The last resort is any resource whose language is English, whatever its
                    // region.
                    foreach (LanguageResource langRes in languageResources)
                    {
                        if (langRes.Culture.TwoLetterISOLanguageName == "en")
                        {
                            activeLangResource = langRes;
                        }
                    }
                }
                // With no exact, same-language or English resource, the lookup fails here instead
                // of returning an empty string, and the cache stays null so the next call searches
                // again.
                if (activeLangResource == null)
                {
                    throw new ApplicationException("No default language resources found");
                }
            }

        }
        #endregion


    }
    #endregion

    #region Distributor Classes
    /// <summary>
    /// A top level class designed to hold all the distributors and information
    /// </summary>
    [Serializable]
    public class DistributorRecord
    {
        /// <summary>
        /// Distributor Name
        /// </summary>
        public string DistributorName;
        /// <summary>
        /// Distributor Address - line 1
        /// </summary>
        public string AddressL1;
        /// <summary>
        /// Distributor Address - line 2
        /// </summary>
        public string AddressL2;
        /// <summary>
        /// Distributor address - line 3
        /// </summary>
        public string AddressL3;
        /// <summary>
        /// Distributor Address - line 4
        /// </summary>
        public string AddressL4;
        /// <summary>
        /// Distributor Phone Number
        /// </summary>
        public string Phone;
        /// <summary>
        /// Distributor fax number
        /// </summary>
        public string Fax;
        /// <summary>
        /// distributor email address
        /// </summary>
        public string Email;
        /// <summary>
        /// distributor web site
        /// </summary>
        public string Web;
        /// <summary>
        /// distributor code
        /// </summary>
        public string DistributorCode;
        /// <summary>
        /// distributor date saved
        /// </summary>
        public System.DateTime DateSaved;
        /// <summary>
        /// The splash screen for the winmaster application
        /// </summary>
        public System.Drawing.Image SplashImage;
        /// <summary>
        /// The background screen image for the winmaster application
        /// </summary>
        public System.Drawing.Image BackgroundImage;
		/// <summary>
		/// The lower left corner location of the active web link link located on the mainform
		/// </summary>
		public Point WebLocationMainForm;
		/// <summary>
		/// The lower left corner location of the active web link located on the 'About Dlg'
		/// </summary>
		public Point WebLocationAboutDlg;
		/// <summary>
		/// The font size of the main form link
		/// </summary>
		public float FontSizeLinkMainForm;
		/// <summary>
		/// The fond size of the 'About' dialog link
		/// </summary>
		public float FontSizeLinkAboutDlg;
		/// <summary>
		/// Main form link back colour
		/// </summary>
		public Color FormLinkBackColour;
		/// <summary>
		/// Dialog link back colour
		/// </summary>
		public Color DialogLinkBackColour;
		/// <summary>
		/// Main form link text colour
		/// </summary>
		public Color FormLinkTextColour;
		/// <summary>
		/// Dialog link text colour
		/// </summary>
		public Color DialogLinkTextColour;

        //Online / Offline Status Parameters
        public Image onlineImage;
        public Image offlineImage;
        public Image simulationOnImage;
        public Image simulationOffImage;

		/// <summary>
		/// Upper Header Top Colour
		/// </summary>
		public Color UpperHeaderTopColour;
		/// <summary>
		/// Upper Header Bottom Colour
		/// </summary>
		public Color UpperHeaderBottomColour;
		/// <summary>
		/// Upper Header Text Colour
		/// </summary>
		public Color UpperHeaderTextColour;
		/// <summary>
		/// Lower Header Top Colour
		/// </summary>
		public Color LowerHeaderTopColour;
		/// <summary>
		/// Lower Header Bottom Colour
		/// </summary>
		public Color LowerHeaderBottomColour;
		/// <summary>
		/// Lower Header Text Color
		/// </summary>
		public Color LowerHeaderTextColour;


        #region public/internal methods
        /// <summary>
        /// Default Constructor
        /// </summary>
        public DistributorRecord() { }
        #endregion

		//Getters and Setters

        #region internal members
        private Boolean alarmsToolsOption;
        private Boolean graphsToolsOption;
        private StarterPanelRecord starterPanel;
        private Boolean syncModeEnabled;
        private List<CultureInfo> supportedCultures;
        private string applicationName;
        private string applicationVersionString;
        private byte[] iconBytes;
        private WinMasterResourceManager winMasterResManager;
        #endregion

         
        #region getters / setters
        /// <summary>
        /// Treu if alarms tools are to be shown on the main form
        /// </summary>
        public Boolean AlarmsToolsOption
        {
            get { return alarmsToolsOption; }
            set { alarmsToolsOption = value; }
        }

        /// <summary>
        /// True of graphing tools are to be shown on the main menu
        /// </summary>
        public Boolean GraphsToolsOption
        {
            get { return graphsToolsOption; }
            set { graphsToolsOption = value; }
        }

        /// <summary>
        /// True is starter panel platform support is enabled
        /// </summary>
        public Boolean SyncModeEnabled
        {
            get { return syncModeEnabled; }
            set { syncModeEnabled = value; }
        }

        /// <summary>
        /// Starter Panel Record
        /// </summary>
        public StarterPanelRecord StarterPanel
        {
            get { return starterPanel; }
            set { starterPanel = value; }
        }

        /// <summary>
        /// List of languages supported by winmaster
        /// </summary>
        public List<CultureInfo> SupportedCultures
        {
            get { return supportedCultures; }
            set { supportedCultures = value; }
        }

        /// <summary>
        /// Name of the application
        /// </summary>
        public string ApplicationName
        {
            get { return applicationName; }
            set { applicationName = value; }
        }

        /// <summary>
        /// Application Version string
        /// </summary>
        public string ApplicationVersionString
        {
            get { return applicationVersionString; }
            set { applicationVersionString = value; }
        }

        /// <summary>
        /// Byte array that contains the application icon image;
        /// </summary>
        public byte[] IconBytes
        {
            get { return iconBytes; }
            set { iconBytes = value; }
        }

        /// <summary>
        /// Language Resource manager
        /// </summary>
        public WinMasterResourceManager LanguageResourceManager
        {
            get { return winMasterResManager; }
            set { winMasterResManager = value; }

        }
        #endregion
    }

    #endregion

    #region Parameter Classes

    /// <summary>
    /// A bottom level class designed to hold a single parameter and its information
    /// </summary>
    [Serializable]
    public class ParameterRecord
    {
        //Internal Members
        /// <summary>
        /// parameter name
        /// </summary>
        public string Name;
        private List<string> nameTranslations;
        /// <summary>
        /// parameter number
        /// </summary>
        public string Number;
        /// <summary>
        /// parameter master reference number
        /// </summary>
        public string MasterRefNum;
        /// <summary>
        /// parameter description
        /// </summary>
        public string Description;
        /// <summary>
        /// parameter minimum value
        /// </summary>
        public int Minimum;
        /// <summary>
        /// parameter maximum value
        /// </summary>
        public int Maximum;
        /// <summary>
        /// parameter default value
        /// </summary>
        public int Default;
        /// <summary>
        /// Parameter Combo box text index
        /// </summary>
        public int MasterOptionTextIndex;
        /// <summary>
        /// Parameter units
        /// </summary>
        public int Units;
        /// <summary>
        /// Parameter value
        /// </summary>
        public int Setting;
        /// <summary>
        /// Parameter multiplier
        /// </summary>
        public double Multiplier;
        /// <summary>
        /// Parameter decimal places
        /// </summary>
        public int DisplayDP;
        /// <summary>
        /// Parameter checkbox options text list
        /// </summary>
        public string[] TextOptions;
        List<List<string>> textOptionTranslations;
        /// <summary>
        /// If parameter is hidden in the setup
        /// </summary>
        public bool Hidden;
        /// <summary>
        /// If the parameter should be shown the 'Basic' menu
        /// </summary>
        public bool BasicMenu;

        /// <summary>
        /// Overload the default constructor
        /// </summary>
        /// 
        public ParameterRecord(ParameterRecord obj)
        {
            Name = obj.Name;
            // A null translation list in the source stays null in the copy rather than becoming an
            // empty list.
            if (obj.nameTranslations != null)
            {
                nameTranslations = new List<string>();
                foreach (string translatedName in obj.nameTranslations)
                {
                    nameTranslations.Add(translatedName);
                }
            }
            Number = obj.Number;
            Minimum = obj.Minimum;
            Maximum = obj.Maximum;
            Default = obj.Default;
            MasterOptionTextIndex = obj.MasterOptionTextIndex;
            Setting = obj.Setting;
            Units = obj.Units;
            Multiplier = obj.Multiplier;
            DisplayDP = obj.DisplayDP;
            MasterRefNum = obj.MasterRefNum;
            // TextOptions is copied by reference, so the copy and the source share one array and
            // changing an element changes both; the translation lists below are duplicated
            // instead.
            TextOptions = obj.TextOptions;
            if (obj.textOptionTranslations != null)
            {
                // Each inner list is rebuilt too, so editing a translated option in the copy
                // leaves the source untouched.
                textOptionTranslations = new List<List<string>>();
                foreach (List<string> optionTranslationList in obj.textOptionTranslations)
                {
                    List<string> translatedOptionList = new List<string>();
                    foreach (string translatedOptionText in optionTranslationList)
                    {
                        translatedOptionList.Add(translatedOptionText);
                    }
                    this.textOptionTranslations.Add(translatedOptionList);
                }
            }
            Description = obj.Description;
            BasicMenu = obj.BasicMenu;
            Hidden = obj.Hidden;
        }



        public ParameterRecord()
        {    
        }
        //Getters and Setters

        public List<string> NameTranslations
        {
            get { return nameTranslations; }
            set { nameTranslations = value; }
        }

        public List<List<string>> TextOptionTranslations
        {
            get { return textOptionTranslations; }
            set { textOptionTranslations = value; }
        }
    }
    #endregion

    #region Parameter Group Class
    /// <summary>
    /// A middle level class designed to hold an array of parameters part of a section (group)
    /// </summary>
    [Serializable]
    public class ParamGroupRecord
    {
        private List<string> groupNameTranslations;

        /// <summary>
        /// parameter group platform name
        /// </summary>
        public string PlatformName;
        /// <summary>
        /// parameter group name
        /// </summary>
        public string GroupName;
        /// <summary>
        /// parameter group number
        /// </summary>
        public string GroupNumber;
        /// <summary>
        /// parameter group product name
        /// </summary>
        public string ProductName;
        /// <summary>
        /// list of individual parameters
        /// </summary>
        public ParameterRecord[] ParameterList;
        /// <summary>
        /// True if group contains FLC
        /// </summary>
        public bool ContainsFLC;
        /// <summary>
        /// Reference to array of 7 model info records
        /// </summary>
        public ModelRecord[] ModelRecordPtr;
        /// <summary>
        /// Set if the FLC ModelRecord list has been modified
        /// </summary>
        public bool ModelRecordsUpdated;
        /// <summary>
        /// True if parameter group is part of the basic menu
        /// </summary>
        public bool BasicMenu;


        /// <param name="ParentModelRecords"></param>
        public ParamGroupRecord(ModelRecord[] ParentModelRecords)
        {    //Constructor passes Parent paramset ModelRecords
            // The group keeps a reference to the parent's array, not a copy, so changes made
            // through either are seen by both.
            this.ModelRecordPtr = ParentModelRecords;
            this.ModelRecordsUpdated = false;

        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ParamGroupName"></param>
        /// <param name="pParamSetVersion"></param>
        public ParamGroupRecord(string ParamGroupName, string pParamSetVersion)
        {
            this.GroupName = ParamGroupName;
            // The group name is seeded as the first translation, so index 0 of the list always
            // holds the name given here.
            groupNameTranslations = new List<string>();
            groupNameTranslations.Add(ParamGroupName);
            this.paramSetVersionStr = pParamSetVersion;
            this.ModelRecordsUpdated = false;
        }

        /// <summary>
        /// Overloaded constructor
        /// </summary>
        /// <param name="obj"></param>
        public ParamGroupRecord(ParamGroupRecord obj)
        {   //copy constructor member by member
            PlatformName = obj.PlatformName;
            GroupName = obj.GroupName;
            GroupNumber = obj.GroupNumber;
            ProductName = obj.ProductName;
            ContainsFLC = obj.ContainsFLC;
            BasicMenu = obj.BasicMenu;
            paramSetVersionStr = obj.paramSetVersionStr;
            // The copy always ends up with a non-null, possibly empty, array even when the source
            // has none; a null element in the source array throws inside the ParameterRecord copy.
            ParameterList = new ParameterRecord[0];   //new blank paramarray
            if (obj.ParameterList != null)
            {
                foreach (ParameterRecord paramIn in obj.ParameterList)
                {
                    // The array grows by one per parameter, so a source of n parameters ends up
                    // with exactly n copied entries in the same order.
                    Array.Resize(ref ParameterList, ParameterList.Length + 1);
                    ParameterList[ParameterList.Length - 1] = new ParameterRecord(paramIn);
                }
            }

            if (obj.flcIndexList != null)
            {
                flcIndexList = new List<int>();
                foreach (int flcIndex in obj.flcIndexList)
                {
                    flcIndexList.Add(flcIndex);
                }
            }
            if (obj.groupNameTranslations != null)
            {
                this.groupNameTranslations = new List<string>();
                foreach (string translatedGroupName in obj.groupNameTranslations)
                {
                    this.groupNameTranslations.Add(translatedGroupName);
                }
            }
            // A fresh copy is treated as unmodified, whatever the source's flag says.
            ModelRecordsUpdated = false;
        }

        //Getters and Setters
        public List<string> GroupNameTranslations
        {
            get { return groupNameTranslations; }
            set { groupNameTranslations = value; }
        }

        private string paramSetVersionStr;
        /// <summary>
        /// version number loaded from version.xml file or paramater group
        /// </summary>
        public string ParamSetVersionStr
        {
            get { return paramSetVersionStr; }
            set { paramSetVersionStr = value; }
        }
        private List<int> flcIndexList;
        /// <summary>
        /// List of indexes of FLC params in a params array
        /// </summary>
        public List<int> FLCIndexList
        {
            get { return flcIndexList; }
            set { flcIndexList = value; }
        }
    }
    #endregion

    #region Trip Classes
    /// <summary>
    /// Middle-Level class to hold a single trip, trip names and trip codes
    /// </summary>
    [Serializable]
    public class TripRecord
    {
        private string tripName;
        private List<string> tripNameTranslations;
        private int tripCode;
        public TripRecord(TripRecord obj)
        {
            this.tripName = obj.tripName;
            this.tripCode = obj.tripCode;
            List<string> tripTranslations = obj.tripNameTranslations;
            if (tripTranslations != null)
            {
                // The copy gets its own list, but the strings are shared; strings are immutable,
                // so that is harmless.
                this.tripNameTranslations = new List<string>(tripTranslations);
            }
        }
        public TripRecord(string name, int code)
        {
            this.tripName = name;
            this.tripCode = code;
        }

        public string TripName
        {
            get { return tripName; }
            set { tripName = value; }
        }
        public List<string> TripNameTranslations
        {
            get { return tripNameTranslations; }
            set { tripNameTranslations = value; }
        }

        public int TripCode
        {
            get { return tripCode; }
            set { tripCode = value; }
        }
    }
    #endregion

    #region Registered Parameter

    /// <summary>
    /// CLass containing information relating to electronic data sheets
    /// </summary>
    [Serializable]
    public class RegisteredParameter
    {
        private RegisteredParameterID parameterID;
        private int groupIndex;
        private int parameterIndex;
        public RegisteredParameter(RegisteredParameter obj)
        {
            this.parameterID = obj.parameterID;
            this.groupIndex = obj.groupIndex;
            this.parameterIndex = obj.parameterIndex;
        }
        public RegisteredParameter()
        {
        }


        public RegisteredParameterID ParameterID
        {
            get { return parameterID; }
            set { parameterID = value; }         
        }

        public int GroupIndex
        {
            get { return groupIndex; }
            set { groupIndex = value; }
        }
        public int ParameterIndex
        {
            get { return parameterIndex; }
            set { parameterIndex = value; }
        }
    }

    #endregion


    #region Protocol Definition Classes
    /// <summary>
    /// Class defining a single register function
    /// </summary>
    [Serializable]
    public class RegisterFunctionRecord
    {
        private bool readOnly;
        private string functionName;
        private int registerBitCount;
        private int units;
        private int startBitNumber;
        private int minValue, maxValue;
        private List<string> optionList;

        public RegisterFunctionRecord(RegisterFunctionRecord obj)
        {
            this.functionName = obj.functionName;
            this.registerBitCount = obj.registerBitCount;
            this.units = obj.units;
            this.startBitNumber = obj.startBitNumber;
            this.minValue = obj.minValue;
            this.maxValue = obj.maxValue;
            this.readOnly = obj.readOnly;
            if (obj.optionList != null)
            {
                // The option list is rebuilt so adding or removing options on the copy does not
                // affect the source.
                this.optionList = new List<string>();
                foreach (string optionString in obj.optionList)
                {
                    optionList.Add(optionString);
                }
            }
        }
        public RegisterFunctionRecord()
        { 
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; }
        }

        public string FunctionName
        {
            get { return functionName; }
            set { functionName = value; }
        }

        public int RegisterBitCount
        {
            get { return registerBitCount; }
            set { registerBitCount = value; }
        }

        public int Units
        {
            get { return units; }
            set { units = value; }
        }

        public int StartBitNumber
        {
            get { return startBitNumber; }
            set { startBitNumber = value; }
        }

        public int MinValue
        {
            get { return minValue; }
            set { minValue = value; }
        }
        public int MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; }
        }

        public List<string> OptionList
        {
            get { return optionList; }
            set { optionList = value; }
        }




    }

    /// <summary>
    /// Class defining a single protocol register
    /// </summary>
    [Serializable]
    public class ProtocolRegisterRecord
    {
        private string registerName;
        private int registerByteSize;
        private List<RegisterFunctionRecord> registerFunctions;
        public ProtocolRegisterRecord(ProtocolRegisterRecord obj)
        {
            this.registerName = obj.registerName;
            this.registerByteSize = obj.registerByteSize;
            if (obj.registerFunctions != null)
            {
                // Only the list is new; the RegisterFunctionRecord objects inside are the same
                // instances as in the source, so editing a function through the copy changes the
                // source too.
                this.registerFunctions = new List<RegisterFunctionRecord>();
                foreach (RegisterFunctionRecord registerFunction in obj.registerFunctions)
                {
                    registerFunctions.Add(registerFunction);
                }
            }
        }

        public ProtocolRegisterRecord()
        { 
        }

        public string RegisterName
        {
            get { return registerName; }
            set { registerName = value; }
        }

        public int RegisterByteSize
        {
            get { return registerByteSize; }
            set { registerByteSize = value; }
        }

        public List<RegisterFunctionRecord> RegisterFunctions
        {
            get { return registerFunctions; }
            set { registerFunctions = value; }
        }
    }

    /// <summary>
    /// Class defining a serial protocol
    /// </summary>
    [Serializable]
    public class SerialProtocolRecord
    {
        private string protocolName;
        private int protocolRevision;
        private List<ProtocolRegisterRecord> registers;
        public SerialProtocolRecord(SerialProtocolRecord obj)
        {
            this.protocolName = obj.protocolName;
            this.protocolRevision = obj.protocolRevision;
            if (obj.registers != null)
            {
                // Only the list is new; the ProtocolRegisterRecord objects are shared with the
                // source.
                this.registers = new List<ProtocolRegisterRecord>();
                foreach (ProtocolRegisterRecord register in obj.registers)
                {
                    this.registers.Add(register);
                }
            }
        }
        public SerialProtocolRecord()
        { 
        }

        public string ProtocolName
        {
            get { return protocolName; }
            set { protocolName = value; }
        }

        public int ProtocolRevision
        {
            get { return protocolRevision; }
            set { protocolRevision = value; }
        }

        public List<ProtocolRegisterRecord> Registers
        {
            get { return registers; }
            set { registers = value; }
        }

   
    }


    #endregion

    #region Parameter Set

    #region Model Classes
    /// <summary>
    /// A class designed to hold model information for FLC parameters
    /// </summary>
    [Serializable]
    public class ModelRecord
    {
        //Needs modelname,defaultFLC,minFLC,maxFLC,DecimalPlaces must be created for each model

        /// <summary>
        /// Model name or number
        /// </summary>
        public string ModelName;
        /// <summary>
        /// Model Number
        /// </summary>
        public int ModelNumber;
        /// <summary>
        /// FLC Default value
        /// </summary>
        public int DefaultFLC;
        /// <summary>
        /// Min FLC value
        /// </summary>
        public int MinFLC;
        /// <summary>
        /// Max FLC value
        /// </summary>
        public int MaxFLC;
        /// <summary>
        /// FLC Multiplier
        /// </summary>
        public double Multiplier;
        /// <summary>
        /// Number of Decimal places
        /// </summary>
        public int DecimalPlaces;

        /// <param name="obj"></param>
        public ModelRecord(ModelRecord obj)
        {   //copy constructor passes a single ModelRecord
            ModelName = obj.ModelName;
            DefaultFLC = obj.DefaultFLC;
            MinFLC = obj.MinFLC;
            MaxFLC = obj.MaxFLC;
            Multiplier = obj.Multiplier;
            DecimalPlaces = obj.DecimalPlaces;
            this.ModelNumber = obj.ModelNumber;
        }


        /// <summary>
        /// Constructor
        /// </summary>
        public ModelRecord(string Name)
        {
            // Only the name is set; the FLC range, multiplier, decimal places and model number
            // stay at zero until assigned.
            this.ModelName = Name;
        }

    }
    #endregion
    /// <summary>
    /// A  paramater set class designed to hold all the individual parameters for a specific model
    /// (i.e. Motor Starter, level, etc.)
    /// </summary>
    [Serializable]
    public class ParameterSet
    {
        /// <summary>
        /// paramet set name
        /// </summary>
        private string name;
        /// <summary>
        /// list of parameter groups (sections) in the parameter set
        /// (i.e. Protection, FLC, Setup, etc.)
        /// </summary>
        private ParamGroupRecord[] parameterGroups;
        /// <summary>
        /// primary parameter set at root of tree
        /// </summary>
        private bool primaryParamSet = false;
        /// <summary>
        /// product type code
        /// </summary>
        private int prodTypeCode;
        private List<System.Globalization.CultureInfo> languageCultures;
        private string versionNumberStr;
        private string currentModelWM;
        /// <summary>
        /// List of FLC Ranges for different models
        /// </summary>
        public ModelRecord[] modelRecords;
        private SerialProtocolRecord serialProtocol;


        /// <summary>
        /// Constructor for ParameterSet Class
        /// </summary>
        /// <param name="paramSetName"></param>
        /// <param name="productCode"></param>
        public ParameterSet(string paramSetName, int productCode)
        {
            name = paramSetName;
            primaryParamSet = false;
            this.prodTypeCode = productCode;
        }

        /// <summary>
        /// Constructor require for XML Serialiser
        /// </summary>
        public ParameterSet()
        {
        }

        /// <summary>
        /// Overloaded Constructor
        /// </summary>
        public ParameterSet(ParameterSet obj) //copy constructor passes a single paramSet
        {
            this.name = obj.name;
            this.primaryParamSet = obj.primaryParamSet;
            this.prodTypeCode = obj.prodTypeCode;
            this.versionNumberStr = obj.versionNumberStr;
            this.spreadsheetVersion = obj.spreadsheetVersion;
            ParamGroupRecord[] paramGroups = obj.parameterGroups;
            if (paramGroups != null)
            {
                // Each group is copied through its own copy constructor, so parameters within the
                // groups are duplicated as well.
                this.parameterGroups = new ParamGroupRecord[paramGroups.Length];
                for (int i = 0; i < this.parameterGroups.Length; i++)
                {
                    ParamGroupRecord[] thisParamGroups = obj.parameterGroups;
                    this.parameterGroups[i] = new ParamGroupRecord(thisParamGroups[i]);
                }
            }

            ModelRecord[] modelRecords = obj.modelRecords;

            if (modelRecords != null)
            {
                // Model records are duplicated one for one, keeping the same count and order as
                // the source.
                this.modelRecords = new ModelRecord[modelRecords.Length];
                for (int i = 0; i < this.modelRecords.Length; i++)
                {
                    ModelRecord[] thisModelRecord = obj.modelRecords;
                    this.modelRecords[i] = new ModelRecord(thisModelRecord[i]);
                }
            }
            if (obj.languageCultures != null)
            {
                // The list is new but the CultureInfo objects are the same instances as in the
                // source.
                this.languageCultures = new List<CultureInfo>();
                foreach (CultureInfo languageCulture in obj.languageCultures)
                {
                    this.languageCultures.Add(languageCulture);
                }
            }

            SerialProtocolRecord sp = obj.serialProtocol;
            if (sp != null)
            {
                SerialProtocolRecord thisSerialProtocol = sp;
                // The protocol object itself is new, but its registers are shared with the source.
                this.serialProtocol = new SerialProtocolRecord(thisSerialProtocol);
            }
        }

        //Getters and Setters
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private DateTime dateTime;
        /// <summary>
        /// Date and time the parameter file was created
        /// </summary>
        public DateTime ImportDateTime
        {
            get { return dateTime; }
            set { dateTime = value; }
        }

        public ParamGroupRecord[] ParameterGroups
        {
            get { return parameterGroups; }
            set { parameterGroups = value; }
        }

        public bool PrimaryParamSet
        {
            get { return primaryParamSet; }
            set { primaryParamSet = value; }
        }
        public int ProductTypeCode
        {
            get { return prodTypeCode; }
            set { prodTypeCode = value; }
        }

        public List<System.Globalization.CultureInfo> LanguageCultures
        {
            get { return languageCultures; }
            set { languageCultures = value; }
        }

        /// <summary>
        /// Contains the version of the product
        /// </summary>
        public string VersionNumberStr
        {
            get { return versionNumberStr; }
            set { versionNumberStr = value; }
        }

        /// <summary>
        /// The current default FLC model (e.g. WM1)
        /// </summary>
        public string CurrentModelWM
        {
            get { return currentModelWM; }
            set { currentModelWM = value; }
        }


        public ModelRecord[] ModelRecords
        {
            get { return modelRecords; }
            set { modelRecords = value; }
        }

        
        public SerialProtocolRecord SerialProtocol
        {
            get { return serialProtocol; }
            set { serialProtocol = value; }
        }

        private int spreadsheetVersion;
        /// <summary>
        /// Spreadsheet Version
        /// </summary>
        public int SpreadsheetVersion
        {
            get { return spreadsheetVersion; }
            set { spreadsheetVersion = value; }
        }

    }
    #endregion
    #region Utility methods and extensions
    /// <summary>
    /// Helpers for converting images and icons to and from bytes.
    /// </summary>
    public static class Utility
    {
        public static Image DeepCopyImage(Image imageIn)
        {
            MemoryStream inStream = new MemoryStream();
            // Saving in the image's own raw format keeps the encoded format of the source.
            imageIn.Save(inStream, imageIn.RawFormat);
            // The image is saved to bytes and reloaded, so the result does not depend on the
            // source image; the new stream is left open because GDI+ needs the stream that backs
            // an image loaded from a stream for as long as that image is used.
            return Image.FromStream(new MemoryStream(inStream.ToArray()));
        }

        public static byte[] ImageToByteArray(Image imageIn)
        {
            MemoryStream inStream = new MemoryStream();
            imageIn.Save(inStream, imageIn.RawFormat);
            return inStream.ToArray();
        }

        public static Image ByteArrayToImage(byte[] byteArrayIn)
        {
            // The stream is left open because the returned image may still read from it.
            return Image.FromStream(new MemoryStream(byteArrayIn));
        }

        public static Icon ByteArrayToIcon(byte[] byteArrayIn)
        {
            return new Icon(new MemoryStream(byteArrayIn));
        }
    }
    #endregion
    #region Product Record
    /// <summary>
    /// A class designed at a product (i.e. EMT6/Platinum, Platinum A, FCU, FCU2, etc.)
    /// </summary>
    [Serializable]
    public class ProductRecord
    {
        /// <summary>
        /// distributor code
        /// </summary>
        public string DistributorCode;
        /// <summary>
        /// product name
        /// </summary>
        public string ProductName;          //ProductName
        /// <summary>
        /// is these trip currents?
        /// </summary>
        public TripRecord[] Trips;


        private List<TripRecord> tripList;
        /// <summary>
        /// product code
        /// </summary>
        public int ProductCode; //Product Code
        private List<ParameterSet> parameterSets;
        private ModelRecord[] modelRecords;            //List of model records for product (MinFLC, MaxFLC, etc.)
        private bool sixWire;
        private List<RegisteredParameter> registeredParameters;
        private Image productImage;
        private List<System.Globalization.CultureInfo> tripTextLanguageCultures;

        /// <summary>
        /// Overloaded constructor
        /// </summary>
        /// <param name="obj"></param>
        public ProductRecord(ProductRecord obj)
        { //copy constructor member by member
            this.DistributorCode = obj.DistributorCode;
            this.ProductName = obj.ProductName;
            if (obj.tripList != null)
            {
                this.tripList = new List<TripRecord>();
                foreach (TripRecord tr in obj.tripList)
                {
                    // Each trip is copied, so renaming a trip in the copy leaves the source
                    // untouched.
                    tripList.Add(new TripRecord(tr));
                }
            }
            this.ProductCode = obj.ProductCode;
            if (obj.parameterSets != null)
            {
                this.parameterSets = new List<ParameterSet>();
                foreach (ParameterSet parameterSet in obj.parameterSets)
                {
                    // Parameter sets are copied deeply through the ParameterSet copy constructor.
                    parameterSets.Add(new ParameterSet(parameterSet));
                }
            }
            if (obj.modelRecords != null)
            {
                ModelRecord[] modelRecordsIn = obj.modelRecords;
                this.modelRecords = new ModelRecord[modelRecordsIn.Length];
                for (int i = 0; i < modelRecordsIn.Length; i++)
                {
                    ModelRecord[] thisModelRecords = modelRecordsIn;
                    this.modelRecords[i] = new ModelRecord(thisModelRecords[i]);
                }
            }
         
           this.sixWire = obj.sixWire;
            if (obj.registeredParameters != null)
            {
              
                this.registeredParameters = new List<RegisteredParameter>();
                foreach (RegisteredParameter registerParameter in obj.registeredParameters)
                {
                    // Registered parameters are copied one by one; their ID values are copied as
                    // they stand.
                    registeredParameters.Add(new RegisteredParameter(registerParameter));
                }
               

            }

            if (obj.productImage != null)
            {
                // Going through a byte array gives the copy its own image, so disposing one
                // product's image does not affect the other.
                byte[] imageBytes = Utility.ImageToByteArray(obj.productImage);
                this.productImage = Utility.ByteArrayToImage(imageBytes);
            }

            if (obj.tripTextLanguageCultures != null)
            {

                tripTextLanguageCultures = new List<CultureInfo>();
                // The culture list is new but the CultureInfo objects are shared with the source.
                foreach (CultureInfo cultureInfo in obj.tripTextLanguageCultures)
                {
                    this.tripTextLanguageCultures.Add(cultureInfo);
                }

            }
    
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="DistCode">distributor</param>
        /// <param name="ProdName">product name</param>
        /// <param name="productCode">product code</param>
        public ProductRecord(string DistCode, string ProdName, int productCode)
        {
            DistributorCode = DistCode;
            ProductName = ProdName;
            ProductCode = productCode;
        }

        /// <summary>
        /// Trip List
        /// </summary>
        public List<TripRecord> TripList
        {
            get { return tripList; }
            set { tripList = value; }
        }

        /// <summary>
        /// List of parameter sets
        /// </summary>
        public List<ParameterSet> ParameterSets
        {
            get { return parameterSets; }
            set { parameterSets = value; }
        }

        /// <summary>
        /// List of model records
        /// </summary>
        public ModelRecord[] ModelRecords
        {
            get { return modelRecords; }
            set { modelRecords = value; }
        }

        /// <summary>
        /// True if six wire connection
        /// </summary>
        public bool SixWire
        {
            get { return sixWire; }
            set { sixWire = value; }
        }

        /// <summary>
        /// List of registered params
        /// </summary>
        public List<RegisteredParameter> RegisteredParameters
        {
            get { return registeredParameters; }
            set { registeredParameters = value; }
        }

        /// <summary>
        /// product image
        /// </summary>
        public Image ProductImage
        {
            get { return productImage; }
            set { productImage = value; }
        }

        /// <summary>
        /// Culture table for trip names
        /// </summary>
        public List<CultureInfo> TripTextLanguageCultures
        {
            get { return tripTextLanguageCultures; }
            set { tripTextLanguageCultures = value; }
        }
    }
    #endregion
    #region Database
    /// <summary>
    /// A global class designed to hold all the database info
    /// </summary>
    [Serializable]
    public class wmDatabase
    { 
        /// <summary>
        /// Distributor contained in the database
        /// </summary>
        public System.Collections.ArrayList Distributors;
        /// <summary>
        /// Platforms
        /// </summary>
        public System.Collections.ArrayList Platforms;
        /// <summary>
        /// Text Library Records
        /// </summary>
        public List<ParameterTextRecord> RegisteredParamNames;
        /// <summary>
        /// Database Version Number
        /// </summary>
        public Version databaseVersion;
        /// <summary>
        /// DistributorRecord
        /// </summary>
        public DistributorRecord Distributor;
        /// <summary>
        /// List of language records
        /// </summary>
        private List<LanguageRecord> languageList;
        private bool excelDBWritten;
        /// <summary>
        /// Constructor for an empty database
        /// </summary>
        public wmDatabase()
        {         
        }

        public List<LanguageRecord> LanguageList
        {
            get { return languageList; }
            set { languageList = value; }
        }

        public bool ExcelDBWritten
        {
            get { return excelDBWritten; }
            set { excelDBWritten = value; }
        }
    }
    #endregion
}
