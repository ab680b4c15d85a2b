/*
 * Holds the saved configuration for one starter: its name, comms settings, address, product code,
 * an optional model, a list of parameter sets, and two lists of graph channels. The copy
 * constructor makes new ModelRecord, ParameterSet and ChannelSetting objects through their own
 * copy constructors instead of sharing the source's references. AddDefaultGraphChannels builds a
 * fixed pair of default channels and one plotted channel for each default, and each plotted
 * channel refers back into the default list by index. The parameter-set helpers search the untyped
 * set list for the entry whose PrimaryParamSet flag is true.
 */
namespace WinMaster
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using WinMaster.Graphs;
    using WMDatabase;

    [Serializable]
    public class StarterRecord
    {
        private string commsProtocol;
        private List<ChannelSetting> defaultGraphChannels;
        private List<ChannelSetting> graphChannels;
        private string name;
        private bool overrideDetectedParamRev;
        /// <summary>
        /// An untyped list, and the foreach loops cast each item to ParameterSet, so any item of
        /// another type would throw when those loops reach it.
        /// </summary>
        private ArrayList parameterSets;
        private int prodTypeCode;
        private int rs485ver;
        private bool showModelUnavailableWarning;
        private bool sixWireEnabled;
        private bool commsEnabled;
        private int address;
        private ModelRecord starterModel;
        private string starterParamSet;
        private bool supportsParameters;

        /// <summary>
        /// The scalar settings are copied first, and then the model, the parameter sets and both
        /// channel lists are copied as new objects.
        /// </summary>
        public StarterRecord(StarterRecord obj)
        {
            // Parameter sets are copied only when the source's supportsParameters is true.
            // Otherwise parameterSets stays null even if the source has a list.
            bool supportsParameters = true;
            this.name = obj.name;
            this.commsProtocol = obj.commsProtocol;
            this.address = obj.address;
            this.prodTypeCode = obj.prodTypeCode;
            this.rs485ver = obj.rs485ver;
            this.starterParamSet = obj.starterParamSet;
            this.commsEnabled = obj.commsEnabled;
            this.supportsParameters = obj.supportsParameters;
            this.overrideDetectedParamRev = obj.overrideDetectedParamRev;
            this.showModelUnavailableWarning = obj.showModelUnavailableWarning;
            this.sixWireEnabled = obj.sixWireEnabled;
            // A null model in the source stays null in the copy.
            if (obj.starterModel != null)
            {
                ModelRecord starterModel = new ModelRecord(obj.starterModel);
                this.starterModel = starterModel;
            }
            if (this.supportsParameters == supportsParameters)
            {
                this.parameterSets = new ArrayList();
                if (obj.parameterSets != null)
                {
                    foreach (ParameterSet set in obj.parameterSets)
                    {
                        this.parameterSets.Add(new ParameterSet(set));
                    }
                }
            }
            // With no source defaults, AddDefaultGraphChannels rebuilds both the defaults and a
            // fresh graph channel list. The graph channel block below then replaces that list only
            // when the source has graph channels of its own.
            if (obj.defaultGraphChannels == null)
            {
                this.AddDefaultGraphChannels();
            }
            else
            {
                this.defaultGraphChannels = new List<ChannelSetting>();
                foreach (ChannelSetting setting in obj.defaultGraphChannels)
                {
                    // Each copied channel also deep-copies its own default list.
                    this.defaultGraphChannels.Add(new ChannelSetting(setting));
                }
            }
            // If the source has no graph channels, the list built by AddDefaultGraphChannels stays
            // in place. If the source had defaults but no graph channels, graphChannels stays
            // null.
            if (obj.graphChannels != null)
            {
                this.graphChannels = new List<ChannelSetting>();
                foreach (ChannelSetting channel in obj.graphChannels)
                {
                    // Channels copied here carry their own copied default lists, so they no longer
                    // point at this record's defaultGraphChannels.
                    this.graphChannels.Add(new ChannelSetting(channel));
                }
            }
        }

        /// <summary>
        /// Builds the default graph channels and turns on the model unavailable warning. The
        /// parameter sets and the model stay null, supportsParameters and commsEnabled stay false,
        /// and the address stays 0.
        /// </summary>
        public StarterRecord(int productCode)
        {
            this.prodTypeCode = productCode;
            this.AddDefaultGraphChannels();
            this.overrideDetectedParamRev = false;
            this.showModelUnavailableWarning = true;
        }

        /// <summary>
        /// Replaces both channel lists, so any custom graph channels or defaults already on this
        /// record are discarded.
        /// </summary>
        public void AddDefaultGraphChannels()
        {
            this.defaultGraphChannels = new List<ChannelSetting>(0);
            Color limeGreen = Color.LimeGreen;
            // The defaults are Current, in lime green with division 20, and Temperature, in red
            // with division 10.
            this.defaultGraphChannels.Add(new ChannelSetting(DataType.Current, "Current", limeGreen, 20));
            Color red = Color.Red;
            this.defaultGraphChannels.Add(new ChannelSetting(DataType.Temperature, "Temperature", red, 10));
            this.graphChannels = new List<ChannelSetting>(0);
            int chDataIndex = 0;
            // A do-while loop is safe here because two defaults have just been added, so the body
            // runs for indexes 0 and 1.
            do
            {
                // The default list itself is passed in, so each graph channel shares
                // defaultGraphChannels and copies its name, type, colour and division from the
                // entry at its index.
                ChannelSetting setting = new ChannelSetting(this.defaultGraphChannels, chDataIndex);
                // Spaces the channels' reference positions by 12.5: 0.0 for Current and 12.5 for
                // Temperature.
                setting.ReferencePosition = ((double) chDataIndex) * 12.5;
                this.graphChannels.Add(setting);
                chDataIndex++;
            }
            while (chDataIndex < this.defaultGraphChannels.Count);
        }

        /// <summary>
        /// Creates the list on first use. It does not check for duplicates, for the primary flag,
        /// or for a count limit.
        /// </summary>
        public void AddParameterSet(ParameterSet paramSet)
        {
            if (this.parameterSets == null)
            {
                this.parameterSets = new ArrayList();
            }
            this.parameterSets.Add(paramSet);
        }

        /// <summary>
        /// Goes through every parameter set and every group that reports ContainsFLC, and lowers
        /// any FLC parameter whose setting is above its maximum down to that maximum. For example,
        /// a setting of 120 with a maximum of 100 becomes 100, while a setting of exactly 100 is
        /// left as it is. FLCIndexList gives the positions of these parameters inside
        /// ParameterList.
        /// </summary>
        public void Check3WireMaxFLC()
        {
            bool primaryParamSet;
            bool secondaryParamSet;
            if (this.parameterSets != null)
            {
                foreach (ParameterSet set in this.parameterSets)
                {
                    ParamGroupRecord[] parameterGroups = set.ParameterGroups;
                    for (int recIndex = 0; recIndex < parameterGroups.Length; recIndex++)
                    {
                        ParamGroupRecord group = parameterGroups[recIndex];
                        if (group.ContainsFLC)
                        {
                            foreach (int flcIndex in group.FLCIndexList)
                            {
                                ParameterRecord parameter = group.ParameterList[flcIndex];
                                int maximum = parameter.Maximum;
                                if (parameter.Setting > maximum)
                                {
                                    parameter.Setting = maximum;
                                    if (set.PrimaryParamSet)
                                    {
                                        primaryParamSet = true;
                                    }
                                    else
                                    {
                                        secondaryParamSet = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scans the whole list and keeps the last set flagged primary, so if several are flagged
        /// the later one wins. It returns null when the list is null or no set is flagged.
        /// </summary>
        public ParameterSet GetPrimaryParamSet()
        {
            ParameterSet set = null;
            if (this.parameterSets != null)
            {
                foreach (ParameterSet candidate in this.parameterSets)
                {
                    if (candidate.PrimaryParamSet)
                    {
                        set = candidate;
                    }
                }
            }
            return set;
        }

        /// <summary>
        /// Needs a non-null, non-empty list. Overwrites the position of the last set flagged
        /// primary, and overwrites index 0 when none is flagged. For example, with sets [secondary,
        /// primary, secondary], position 1 is replaced.
        /// </summary>
        public void UpdatePrimaryParamSet(ParameterSet paramSet)
        {
            int index = 0;
            int setIndex = 0;
            foreach (ParameterSet set in this.parameterSets)
            {
                if (set.PrimaryParamSet)
                {
                    index = setIndex;
                }
                setIndex++;
            }
            this.parameterSets[index] = paramSet;
        }

        public string CommsProtocol
        {
            get
            {
                return this.commsProtocol;
            }
            set
            {
                this.commsProtocol = value;
            }
        }

        public List<ChannelSetting> DefaultGraphChannels
        {
            get
            {
                return this.defaultGraphChannels;
            }
            set
            {
                this.defaultGraphChannels = value;
            }
        }

        public List<ChannelSetting> GraphChannels
        {
            get
            {
                return this.graphChannels;
            }
            set
            {
                this.graphChannels = value;
            }
        }

        public ModelRecord Model
        {
            get
            {
                return this.starterModel;
            }
            set
            {
                this.starterModel = value;
            }
        }

        public bool OverrideDetectedParamRev
        {
            get
            {
                return this.overrideDetectedParamRev;
            }
            set
            {
                this.overrideDetectedParamRev = value;
            }
        }

        /// <summary>
        /// The getter and setter pass the list reference itself through, so outside edits change
        /// this record's sets directly.
        /// </summary>
        public ArrayList ParameterSets
        {
            get
            {
                return this.parameterSets;
            }
            set
            {
                this.parameterSets = value;
            }
        }

        public int ProductTypeCode
        {
            get
            {
                return this.prodTypeCode;
            }
            set
            {
                this.prodTypeCode = value;
            }
        }

        public int RS485Version
        {
            get
            {
                return this.rs485ver;
            }
            set
            {
                this.rs485ver = value;
            }
        }

        public bool ShowModelUnavailableWarning
        {
            get
            {
                return this.showModelUnavailableWarning;
            }
            set
            {
                this.showModelUnavailableWarning = value;
            }
        }

        public bool SixWireEnabled
        {
            get
            {
                return this.sixWireEnabled;
            }
            set
            {
                this.sixWireEnabled = value;
            }
        }

        public int StarterAddress
        {
            get
            {
                return this.address;
            }
            set
            {
                this.address = value;
            }
        }

        public bool CommsEnabled
        {
            get
            {
                return this.commsEnabled;
            }
            set
            {
                this.commsEnabled = value;
            }
        }

        public string StarterName
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        public string StarterParamSetVer
        {
            get
            {
                return this.starterParamSet;
            }
            set
            {
                this.starterParamSet = value;
            }
        }

        public bool SupportsParameters
        {
            get
            {
                return this.supportsParameters;
            }
            set
            {
                this.supportsParameters = value;
            }
        }
    }
}
