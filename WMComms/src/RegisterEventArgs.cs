using System;
using System.Collections.Generic;

namespace WMComms
{
    /// <summary>
    /// This class holds the data returned from the starter when a 'Read Registers' request is sent
    /// </summary>
    public class RegisterEventArgs : EventArgs
    {
        /// <summary>
        /// Private variable that holds the register data returned from the starter
        /// </summary>
        private List<int> registerData;
        /// <summary>
        /// Private variable that holds a flag indicating whether the register read was successful or not
        /// </summary>
        private bool readOk;
        /// <summary>
        /// Private variable that holds the address of the starter the register were successfully read from
        /// </summary>
        private int starterAddress;
        /// <summary>
        /// Hold a message indicating a failed register read
        /// </summary>
        private string errorMessage;

        /// <summary>
        /// Constructor for the class
        /// </summary>
        /// <param name="dataReadOk">Flag indicating whether the register read was successful or not</param>
        /// <param name="address">Address of the starter the register were successfully read from</param>
        /// <param name="registers">List of register data returned from the starter</param>
        public RegisterEventArgs(bool dataReadOk, int address, List<int> registers)
        {
            // ErrorMessage is not set by this constructor. It stays null until someone assigns it
            // through the property, so a failed read can still carry a null message.
            readOk = dataReadOk;
            starterAddress = address;
            // The list is kept by reference, not copied. Changes the caller makes to it after the
            // event is built will show through RegisterData.
            registerData = registers;
        }

        /// <summary>
        /// List of register data returned from the starter
        /// </summary>
        public List<int> RegisterData
        {
            // This can be null or empty if that is what was passed in. Check ReadOk before
            // indexing into it.
            get { return registerData; }
        }
        /// <summary>
        /// Flag indicating whether the register read was successful or not
        /// </summary>
        public bool ReadOk
        {
            get { return readOk; }
        }
        /// <summary>
        /// Address of the starter the register were successfully read from
        /// </summary>
        public int StarterAddress
        {
            get { return starterAddress; }
        }
        /// <summary>
        /// Message indicating a failed register read
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
            // ErrorMessage is the only settable member. This lets the event be built first and a
            // failure message attached afterwards.
            set { errorMessage = value; }
        }
    }
}
