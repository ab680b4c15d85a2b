/*
 * Holds a named group of starter records, with a group enabled flag and a list of enabled starter
 * addresses. The copy constructor copies the whole group, making a new StarterRecord for each
 * starter and a new address list. AddStarter appends to a plain array that grows by one slot on
 * each call.
 */
namespace WinMaster
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class StarterGroupRecord
    {
        private List<int> enabledStarterAddresses;
        private string groupName;
        private bool groupEnabled;
        private StarterRecord[] starterList;

        /// <summary>
        /// A null source array becomes an empty array, and a null entry stays null at the same
        /// index in the copy. A null address list becomes an empty list, and otherwise its values
        /// are copied into a new list.
        /// </summary>
        public StarterGroupRecord(StarterGroupRecord obj)
        {
            this.groupName = obj.groupName;
            this.groupEnabled = obj.groupEnabled;
            if (obj.starterList != null)
            {
                StarterRecord[] starterList = obj.starterList;
                this.starterList = new StarterRecord[starterList.Length];
                int index = 0;
                // This check is needed because a do-while loop runs its body once even when the
                // array is empty.
                if (0 < obj.starterList.Length)
                {
                    do
                    {
                        if (obj.starterList[index] != null)
                        {
                            StarterRecord[] sourceStarters = obj.starterList;
                            // Each starter is copied through StarterRecord's copy constructor
                            // rather than shared with the source group.
                            this.starterList[index] = new StarterRecord(sourceStarters[index]);
                        }
                        index++;
                    }
                    while (index < obj.starterList.Length);
                }
            }
            else
            {
                this.starterList = new StarterRecord[0];
            }
            List<int> enabledAddresses = obj.enabledStarterAddresses;
            if (enabledAddresses != null)
            {
                this.enabledStarterAddresses = new List<int>(enabledAddresses);
            }
            else
            {
                this.enabledStarterAddresses = new List<int>(0);
            }
        }

        /// <summary>
        /// Leaves the name, the starter array and the address list null until they are set or
        /// AddStarter runs.
        /// </summary>
        public StarterGroupRecord()
        {
        }

        /// <summary>
        /// Creates the array on first use, then resizes it to one more slot and puts the starter in
        /// the last slot. For example, two calls on a new group give length 1 and then length 2. A
        /// null starter is accepted and stored.
        /// </summary>
        public void AddStarter(StarterRecord starter)
        {
            if (this.starterList == null)
            {
                this.starterList = new StarterRecord[0];
            }
            Array.Resize<StarterRecord>(ref this.starterList, this.starterList.Length + 1);
            StarterRecord[] starterList = this.starterList;
            starterList[starterList.Length - 1] = starter;
        }

        public List<int> EnabledStarterAddresses
        {
            get
            {
                return this.enabledStarterAddresses;
            }
            set
            {
                this.enabledStarterAddresses = value;
            }
        }

        public string GroupName
        {
            get
            {
                return this.groupName;
            }
            set
            {
                this.groupName = value;
            }
        }

        public bool GroupEnabled
        {
            get
            {
                return this.groupEnabled;
            }
            set
            {
                this.groupEnabled = value;
            }
        }

        /// <summary>
        /// The setter stores the caller's array itself and does not copy it.
        /// </summary>
        public StarterRecord[] Starters
        {
            get
            {
                return this.starterList;
            }
            set
            {
                this.starterList = value;
            }
        }
    }
}
