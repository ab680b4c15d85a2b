/*
 * Defines plain serializable data holders with no behaviour of their own. ExcelData is the root
 * object. It gathers a parameter set, quick-setup references and rows, two text option tables, a
 * list of per-language CodeGenText entries, a tree of ExcelMenuItem nodes and a list of EDSVersion
 * records. Every property is a direct get/set over a private field, so nothing is validated,
 * copied or created lazily. No constructor sets any field, so each list or reference stays null
 * until a caller assigns it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Globalization;

namespace WMDatabase
{
    /// <summary>
    /// Text for one language: a culture plus a separate string list for each category of text.
    /// Nothing here ties the lengths or indexes of these lists to one another, so any alignment
    /// between them depends on the code that fills them.
    /// </summary>
    [Serializable]
    public class CodeGenText
    {
        private CultureInfo languageCulture;
        /// <summary>
        /// Each list getter returns the stored instance itself. Adding or removing items through a
        /// property changes this object's data directly.
        /// </summary>
        private List<string> languageNameText;
        private List<string> quickSetupText;
        private List<string> parameterNamesText;
        private List<string> parameterOptionsText;
        private List<string> menuText;
        private List<string> tripDetailsText;
        private List<string> additionalText;
        private List<string> agpGroupNameText;
        private List<string> mcd500GroupNameText;
        private List<string> gscGroupNameText;
        private List<string> digistartGroupNameText;

        /// <summary>
        /// Stays false until the DorreviaText setter assigns it.
        /// </summary>
        private bool dorreviaText;

        /// <summary>
        /// Leaves every field at its default: the culture and all lists are null and the flag is
        /// false.
        /// </summary>
        public CodeGenText()
        {
        }


        public CultureInfo LanguageCulture
        {
            get { return languageCulture; }
            set { languageCulture = value; }
        }

        public List<string> LanguageNameText
        {
            get { return languageNameText; }
            set { languageNameText = value; }
        }

        public List<string> QuickSetupText
        {
            get { return quickSetupText; }
            set { quickSetupText = value; }
        }

        public List<string> ParameterNamesText
        {
            get { return parameterNamesText; }
            set { parameterNamesText = value; }
        }

        public List<string> ParameterOptionsText
        {
            get { return parameterOptionsText; }
            set { parameterOptionsText = value; }
        }

        public List<string> MenuText
        {
            get { return menuText; }
            set { menuText = value; }
        }

        public List<string> TripDetailsText
        {
            get { return tripDetailsText; }
            set { tripDetailsText = value; }
        }

        public List<string> AdditionalText
        {
            get { return additionalText; }
            set { additionalText = value; }
        }

        public List<string> AGPGroupNameText
        {
            get { return agpGroupNameText; }
            set { agpGroupNameText = value; }
        }

        public List<string> MCD500GroupNameText
        {
            get { return mcd500GroupNameText; }
            set { mcd500GroupNameText = value; }
        }

        public List<string> GSCGroupNameText
        {
            get { return gscGroupNameText; }
            set { gscGroupNameText = value; }
        }

        public List<string> DigistartGroupNameText
        {
            get { return digistartGroupNameText; }
            set { digistartGroupNameText = value; }
        }

        public bool DorreviaText
        {
            get { return dorreviaText; }
            set { dorreviaText = value; }
        }
    
    }

    /// <summary>
    /// One menu node holding a sheet name, a master reference and a function name. Its children are
    /// further ExcelMenuItem instances in SubMenuItems, so a whole menu forms a tree of these
    /// nodes.
    /// </summary>
    [Serializable]
    public class ExcelMenuItem
    {
        private string excelSheetName;
        private string masterRef;
        private string functionName;
        /// <summary>
        /// Null unless assigned, so code walking the tree must treat both null and an empty list as
        /// a leaf.
        /// </summary>
        private List<ExcelMenuItem> subMenuItems;

        public ExcelMenuItem()
        {
        }

        public string ExcelSheetName
        {
            get { return excelSheetName; }
            set { excelSheetName = value; }
        }

        public string MasterRef
        {
            get { return masterRef; }
            set { masterRef = value; }
        }

        public string FunctionName
        {
            get { return functionName; }
            set { functionName = value; }
        }

        public List<ExcelMenuItem> SubMenuItems
        {
            get { return subMenuItems; }
            set { subMenuItems = value; }
        }

    }

    /// <summary>
    /// One version record made of three strings. Because the values are text, any comparison of
    /// versions is by string unless the caller parses them first.
    /// </summary>
    [Serializable]
    public class EDSVersion
    {
        private string productCode;
        private string edsVersionNum;
        private string paramListVersion;

        /// <summary>
        /// No field is set here, so all three strings are null until assigned.
        /// </summary>
        public EDSVersion()
        {
            // constructor
        }

        public string ProductCode
        {
            get { return productCode; }
            set { productCode = value; }
        }

        public string EDSVersionNum
        {
            get { return edsVersionNum; }
            set { edsVersionNum = value; }
        }

        public string ParamListVersion
        {
            get { return paramListVersion; }
            set { paramListVersion = value; }
        }
    }

    /// <summary>
    /// Root container that bundles every data set. Each member starts as null and is filled
    /// independently, so any one of them may be absent.
    /// </summary>
    [Serializable]
    public class ExcelData
    {
        private ParameterSet gm3kMasterParameters;
        private List<string> qSetupReferences;
        /// <summary>
        /// Each inner list is one row of strings. Rows can differ in length, since nothing here
        /// enforces a shape.
        /// </summary>
        private List<List<string>> qSetupRows;
        private List<List<string>> masterTextOptions;
        private List<List<string>> meteringOptions;
        /// <summary>
        /// Holds one CodeGenText per language entry. Nothing stops two entries from sharing the
        /// same LanguageCulture, and nothing stops an entry from having a null culture.
        /// </summary>
        private List<CodeGenText> codeGenTextTranslations;
        /// <summary>
        /// Top-level menu nodes; each one can carry its own nested submenu tree.
        /// </summary>
        private List<ExcelMenuItem> excelMenus;
        /// <summary>
        /// Nothing here stops two EDSVersion records from sharing a ProductCode.
        /// </summary>
        private List<EDSVersion> edsVersions;

        public ParameterSet GM3kMasterParameters
        {
            get { return gm3kMasterParameters; }
            set { gm3kMasterParameters = value; }
        }

        public List<string> QSetupReferences
        {
            get { return qSetupReferences; }
            set { qSetupReferences = value; }
        }

        public List<List<string>> QSetupRows
        {
            get { return qSetupRows; }
            set { qSetupRows = value; }
        }

        public List<List<string>> MasterTextOptions
        {
            get { return masterTextOptions; }
            set { masterTextOptions = value; }
        }

        public List<List<string>> MeteringOptions
        {
            get { return meteringOptions; }
            set { meteringOptions = value; }
        }

        public List<CodeGenText> CodeGenTextTranslations
        {
            get { return codeGenTextTranslations; }
            set { codeGenTextTranslations = value; }
        }

        public List<ExcelMenuItem> ExcelMenus
        {
            get { return excelMenus; }
            set { excelMenus = value; }
        }

        public List<EDSVersion> EDSVersions
        {
            get { return edsVersions; }
            set { edsVersions = value; }
        }

    }


}
