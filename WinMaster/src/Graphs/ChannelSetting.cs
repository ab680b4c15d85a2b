/*
 * Describes one plotted graph channel: its data type, name, colour, division setting, reference
 * position, enabled flag, live value and plot buffer. A channel can be built directly from values,
 * copied from another channel, or taken from an entry in a list of default channels. When it is
 * taken from a list, it keeps that list and its index, so it records which default it came from.
 * The three constructors handle the default list differently: they share it, deep-copy it, or
 * leave it null.
 */
namespace WinMaster.Graphs
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    [Serializable]
    public class ChannelSetting
    {
        public const int MAX_GRAPH_BUF_SIZE = 0x1000;
        /// <summary>
        /// Position, in defaultChannelList, of the default entry this channel was built from. It is
        /// 0 for channels built directly from values.
        /// </summary>
        private int channelDataIndex;
        private DataType chnlDataType;
        /// <summary>
        /// The list-based constructor stores the caller's list itself, the copy constructor stores
        /// a new deep-copied list, and the value constructor leaves this null.
        /// </summary>
        private List<ChannelSetting> defaultChannelList;
        private int divisionSetting;
        private bool enabled;
        private double liveData;
        private string name;
        private Color plotColour;
        private List<double> plotData;
        private double referencePosition;

        /// <summary>
        /// Copies the configuration only, so liveData starts at 0 and plotData starts null in the
        /// copy. The default list is rebuilt entry by entry through this same constructor, and if
        /// the source has no list the copy gets an empty one rather than null.
        /// </summary>
        public ChannelSetting(ChannelSetting obj)
        {
            this.name = obj.name;
            this.plotColour = obj.plotColour;
            this.enabled = obj.enabled;
            this.divisionSetting = obj.divisionSetting;
            this.chnlDataType = obj.chnlDataType;
            this.channelDataIndex = obj.channelDataIndex;
            this.referencePosition = obj.referencePosition;
            this.defaultChannelList = new List<ChannelSetting>(0);
            if (obj.defaultChannelList != null)
            {
                foreach (ChannelSetting setting in obj.defaultChannelList)
                {
                    this.defaultChannelList.Add(new ChannelSetting(setting));
                }
            }
        }

        /// <summary>
        /// The reference position starts at 0 and the channel starts enabled, while
        /// defaultChannelList stays null and channelDataIndex stays 0.
        /// </summary>
        public ChannelSetting(DataType chDataType, string chName, Color chColor, int divSetting)
        {
            this.chnlDataType = chDataType;
            this.name = chName;
            this.plotColour = chColor;
            this.divisionSetting = divSetting;
            this.referencePosition = 0.0;
            this.enabled = true;
        }

        /// <summary>
        /// chDataIndex must be a valid index into defaultChannels, or the list indexer throws. The
        /// name, type, colour, division and reference position are copied from that entry once, so
        /// later edits to the entry do not show up here. The channel starts enabled whatever the
        /// entry's setting.
        /// </summary>
        public ChannelSetting(List<ChannelSetting> defaultChannels, int chDataIndex)
        {
            this.defaultChannelList = defaultChannels;
            this.channelDataIndex = chDataIndex;
            this.name = defaultChannels[chDataIndex].name;
            this.chnlDataType = this.defaultChannelList[this.channelDataIndex].chnlDataType;
            this.plotColour = this.defaultChannelList[this.channelDataIndex].plotColour;
            this.divisionSetting = this.defaultChannelList[this.channelDataIndex].divisionSetting;
            this.referencePosition = this.defaultChannelList[this.channelDataIndex].referencePosition;
            this.enabled = true;
        }

        public int ChannelDataIndex
        {
            get
            {
                return this.channelDataIndex;
            }
            set
            {
                this.channelDataIndex = value;
            }
        }

        public DataType ChannelDataType
        {
            get
            {
                return this.chnlDataType;
            }
            set
            {
                this.chnlDataType = value;
            }
        }

        /// <summary>
        /// Returns the stored list itself, so adding to it or removing from it changes what this
        /// channel, and any channel sharing that list, holds.
        /// </summary>
        public List<ChannelSetting> DefaultChannelList
        {
            get
            {
                return this.defaultChannelList;
            }
        }

        public int DivisionSetting
        {
            get
            {
                return this.divisionSetting;
            }
            set
            {
                this.divisionSetting = value;
            }
        }

        public bool Enabled
        {
            get
            {
                return this.enabled;
            }
            set
            {
                this.enabled = value;
            }
        }

        public double LiveData
        {
            get
            {
                return this.liveData;
            }
            set
            {
                this.liveData = value;
            }
        }

        public string Name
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

        public Color PlotColour
        {
            get
            {
                return this.plotColour;
            }
            set
            {
                this.plotColour = value;
            }
        }

        /// <summary>
        /// Starts null under every constructor, and the copy constructor does not carry it over.
        /// </summary>
        public List<double> PlotData
        {
            get
            {
                return this.plotData;
            }
            set
            {
                this.plotData = value;
            }
        }

        public double ReferencePosition
        {
            get
            {
                return this.referencePosition;
            }
            set
            {
                this.referencePosition = value;
            }
        }
    }
}
