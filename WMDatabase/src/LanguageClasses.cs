using System;
using System.Collections.Generic;
using System.Globalization;

namespace WMDatabase
{
    /// <summary>
    /// The texts of one language, looked up by key (WinMasterResourceManager).
    /// </summary>
    [Serializable]
    public class LanguageResource
    {
        private CultureInfo culture;
        private Dictionary<string, string> strings;

        public LanguageResource(CultureInfo culture, Dictionary<string, string> strings)
        {
            this.culture = culture;
            this.strings = strings;
        }

        public CultureInfo Culture
        {
            get { return culture; }
        }

        /// <summary>
        /// Returns the text stored under key, or null when this language has none.
        /// </summary>
        public string GetString(string key)
        {
            string text;
            return strings.TryGetValue(key, out text) ? text : null;
        }
    }

    /// <summary>
    /// A language of the database and the distributors that offer it.
    /// </summary>
    [Serializable]
    public class LanguageRecord
    {
        public CultureInfo LanguageCulture;
        public List<string> Distributors;
    }

    /// <summary>
    /// Translated names of a registered parameter.
    /// </summary>
    [Serializable]
    public class ParameterTextRecord
    {
    }

    /// <summary>
    /// An image of the starter panel (button, LED or logo) and where it stands.
    /// </summary>
    [Serializable]
    public class PanelImageRecord
    {
        public System.Drawing.Image ActiveImage;
        public System.Drawing.Image DefaultImage;
        public System.Drawing.Point ImagePosition;
    }

    /// <summary>
    /// The look of the distributor's starter panel.
    /// </summary>
    [Serializable]
    public class StarterPanelRecord
    {
        public System.Drawing.Image PanelImage;
        public PanelImageRecord Logo;
        public PanelImageRecord StartButton, StopButton, ResetButton, QStopButton, TripButton, LockedButton, UnLockedButton;
        public PanelImageRecord PowerLED, RestartDelayLED, StartingLED, RunningLED, StoppingLED, TrippedLED;
        public System.Drawing.Point PowerLEDLabelPos, RestartDelayLEDLabelPos, StartingLEDLabelPos, RunningLEDLabelPos, StoppingLEDLabelPos, TrippedLEDLabelPos;
        public System.Drawing.Point DisplayPos;
        public System.Drawing.Color DisplayColourTop, DisplayColourBottom, DisplayTextColour, LabelFontColour;
        public System.Drawing.Font LabelFont;
    }
}
