using System;
using System.Data;
using System.Collections;
using System.Threading;

namespace WinMaster
{
    /// <summary>
    /// ModelWarningManager class used to handle multiple requests and pass as a queue to MessageBox.Show()
    /// </summary>
    public class ModelWarningManager
    {
        private Queue starterRecordQueue;
        private bool messageDisplayLock;

        /// <summary>
        /// ModelWarningManager constructor, instantiates class objects
        /// </summary>
        public ModelWarningManager()
        {
            starterRecordQueue = new Queue();
            messageDisplayLock = false;
        }

        /// <summary>
        /// Method used to deal with a request from a network processor. The model warning is placed on a queue to avoid calling MessageBox.Show
        /// multiple times in a row as a result of multiple processor requests at the same time.
        /// </summary>
        /// <param name="sr">Starter record for which a model warning will be displayed</param>
        public void RequestModelNumWarning(StarterRecord sr)
        {
            // Waits up to 6 seconds for the queue lock; if the lock is not obtained, the request
            // is dropped without notice.
            if (Monitor.TryEnter(starterRecordQueue, 6000) == true)
            {
                //Check if lock flag is available, if not ignore request
                if (messageDisplayLock == false)
                {
                    //Lock message display, request registers as a new message
                    messageDisplayLock = true;
                    InvokeMessageEventDelegate networkMessageEventDeleg = new InvokeMessageEventDelegate(ShowModelNumWarning);
                    // BeginInvoke runs the warning on a thread pool thread so the caller is not
                    // held up by the modal box. The callback runs once the box has closed.
                    networkMessageEventDeleg.BeginInvoke(sr, new AsyncCallback(MessageEventInvokeCallback), networkMessageEventDeleg);
                }
                else
                {
                    //Attempt to add the new request to the message queue, a lock is needed here to ensure safety from simultaneous
                    //requests as a result of request being from processor.
                    if (starterRecordQueue.Contains(sr) == false)
                    {
                        starterRecordQueue.Enqueue(sr);
                    }
                }
                Monitor.Exit(starterRecordQueue);
            }
        }

        /// <summary>
        /// Method used initially to display a model warning.
        /// </summary>
        /// <param name="sr">Starter record for which a model warning will be displayed</param>
        private void NewMessageEventAsync(StarterRecord sr)
        {
            InvokeMessageEventDelegate networkMessageEventDeleg = new InvokeMessageEventDelegate(ShowModelNumWarning);
            networkMessageEventDeleg.BeginInvoke(sr, new AsyncCallback(MessageEventInvokeCallback), networkMessageEventDeleg);
        }

        /// <summary>
        /// Call back method called once a message has been closed, checks queue to see if there are any messages to display.
        /// </summary>
        /// <param name="result">Final result of model warning</param>
        private void MessageEventInvokeCallback(IAsyncResult result)
        {
            //Need to lock network message queue again to ensure safe access
            Monitor.Enter(starterRecordQueue);
            // The check and the flag update happen under the same lock. Otherwise a request could
            // be queued after the empty check and never be shown.
            if (starterRecordQueue.Count > 0)
            {
                //There are more items to be dequeued for message window display
                try
                {
                    // messageDisplayLock stays true while the next queued warning is chained.
                    NewMessageEventAsync((StarterRecord)starterRecordQueue.Dequeue());
                }
                finally
                {
                    Monitor.Exit(starterRecordQueue);
                }
            }
            else
            {
                //No more messages, clear flag used to ensure that only one alert window is open at a time.
                messageDisplayLock = false;
                Monitor.Exit(starterRecordQueue);
            }
        }

        /// <summary>
        /// Method called to show a warning as to why a model number could not be retrieved. There should be
        /// sufficient information for the practitioner to find and resolve the issue.
        /// </summary>
        /// <param name="sr">Starter record used in creating message to be displayed</param>
        private bool ShowModelNumWarning(StarterRecord sr)
        {
            //Message is displayed by extracting message and replacing specifed details 

            //ss - STARTER_NAME
            //aa - ADDRESS

            string WarningMessage = DatabaseManager.GetString("mb_model_num_unavailable");
            // The localised text carries the placeholders [ss] and [aa]. The address is inserted
            // in decimal.
            WarningMessage = WarningMessage.Replace("[ss]", sr.StarterName);           
            int StarterAddresDec = sr.StarterAddress;
            WarningMessage = WarningMessage.Replace("[aa]", StarterAddresDec.ToString());
  
            WinMasterMessage.ShowWarning(WarningMessage);
            return true;
        }

        private delegate bool InvokeMessageEventDelegate(StarterRecord sr);
    }
}
