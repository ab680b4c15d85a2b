using System;

namespace WMComms
{
    /// <summary>
    /// This class holds the result of a ReadText request.
    /// </summary>
    public class ReadTextEventArgs : EventArgs
    {
        /// <summary>
        /// Private variable that holds the string returned from the starter
        /// </summary>
        private string text;
        /// <summary>
        /// Private variable that holds a flag indicating whether the text read was successful or not
        /// </summary>
        private bool readOk;
        /// <summary>
        /// Private variable that holds the address of the starter the text was successfully read from
        /// </summary>
        private int starterAddress;
        /// <summary>
        /// Holds a message indicating a failed text read
        /// </summary>
        private string errorMessage;

        /// <summary>
        /// Constructor for the class
        /// </summary>
        /// <param name="textReadOk">Flag indicating whether the text read was successful or not</param>
        /// <param name="address">Address of the starter the text was successfully read from</param>
        /// <param name="textResult">String of data returned from the starter.</param>
        public ReadTextEventArgs(bool textReadOk, int address, string textResult)
        {
            // ErrorMessage is left null here. Set it through the property when the read fails, or
            // handlers will see null.
            readOk = textReadOk;
            starterAddress = address;
            // The string is stored as given, with no check. It may be null or empty when the read
            // failed, so test ReadOk first.
            text = textResult;
        }

        /// <summary>
        /// String of text data returned from the starter
        /// </summary>
        public string Text
        {
            get { return text; }
        }
        /// <summary>
        /// Flag indicating whether the text read request was successful or not
        /// </summary>
        public bool ReadOk
        {
            get { return readOk; }
        }
        /// <summary>
        /// Address of the starter the text was successfully read from
        /// </summary>
        public int StarterAddress
        {
            get { return starterAddress; }
        }
        /// <summary>
        /// Message indicating a failed text request
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
            // This is the only settable member, so a failure message can be added after the event
            // has been constructed.
            set { errorMessage = value; }
        }
    }
}
