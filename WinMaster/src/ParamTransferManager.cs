/*
 * Runs a parameter upload or download with a starter through the comms object and reports it in a
 * modal ParamTransferDialog. UploadParamSet and DownloadParamSet open the dialog and block in
 * ShowDialog. The comms events then feed the progress in and close the dialog on error or
 * completion. When ShowDialog returns, its result picks whether the transfer is cancelled in the
 * comms layer or logged and reported as successful. A completed download is passed on through
 * ParamSetDownloadHandler.
 */
using System;
using System.Windows.Forms;
using WMComms;
using WMDatabase;

namespace WinMaster
{
	/// <summary>
	/// Uploads and downloads parameter sets to and from starters.
	/// </summary>
	public class ParamTransferManager
	{
        /// <summary>
        /// Holds the dialog of the transfer in progress. The event handlers reach it through this
        /// field, so only one transfer can be tracked at a time.
        /// </summary>
        private ParamTransferDialog paramTransferDlg;
        private WMComms.IComms wmCommsRef;

        public delegate void ParamSetDownloadDelegate(int address, ParameterSet ps);
        /// <summary>
        /// Receives the address and the downloaded set. It is called without a null check, so it
        /// must be assigned before any download completes.
        /// </summary>
        public ParamSetDownloadDelegate ParamSetDownloadHandler;

        public ParamTransferManager(WMComms.IComms iCommsObjectRef)
        {
            this.wmCommsRef = iCommsObjectRef;
            // The handlers are attached once for the life of this object and act on whichever
            // dialog paramTransferDlg currently holds.
            this.wmCommsRef.ParameterUploadEvent += new WMComms.ParameterUploadHandler(OnParamUploadEvent);
            this.wmCommsRef.ParameterDownloadEvent += new WMComms.ParameterDownloadHandler(OnParamDownloadEvent);
        }

        public void UploadParamSet(int address, WMDatabase.ParameterSet ps)
        {
            paramTransferDlg = new ParamTransferDialog(true, address);

            // The transfer starts once the dialog shows, so that its end cannot close the dialog
            // before it is open.
            paramTransferDlg.Shown += delegate { wmCommsRef.UploadParameters(ps, address); };

            StatusLog.LogStatus(DatabaseManager.GetString("log_param_upload_start") + " " + address);

            // ShowDialog blocks until the user cancels or an event handler closes the dialog. A
            // modal form closed without a result reports Cancel, so the error paths also lead into
            // the cancel branch here.
            if (paramTransferDlg.ShowDialog() == DialogResult.Cancel)
            {
                wmCommsRef.CancelParamUpload();
                StatusLog.LogStatus(DatabaseManager.GetString("mb_param_upload_cancelled"));
                WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_param_upload_cancelled"));
            }
            else
            {
                string mssg = DatabaseManager.GetString("mb_param_upload_success") + " " + address + ".";
                StatusLog.LogStatus(mssg);
                WinMasterMessage.ShowInfo(mssg);
            }
        }

		public void DownloadParamSet(int address, ParameterSet psTemplate)
		{
			paramTransferDlg = new ParamTransferDialog(false, address);

			// Starts the download only once the dialog is shown, as in UploadParamSet.
			paramTransferDlg.Shown += delegate { wmCommsRef.DownloadParameters(psTemplate, address, true); };

			StatusLog.LogStatus(DatabaseManager.GetString("log_param_download_start") + " " + address);

            if (paramTransferDlg.ShowDialog() == DialogResult.Cancel)
            {
                wmCommsRef.CancelParamDownload();
                StatusLog.LogStatus(DatabaseManager.GetString("mb_param_download_cancelled"));
                WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_param_download_cancelled"));
            }
            else
            {
                string mssg = DatabaseManager.GetString("mb_param_download_success") + " " + address;
                StatusLog.LogStatus(mssg);
                WinMasterMessage.ShowInfo(mssg);
            }
		}

        /// <summary>
        /// There are three cases: an error closes the dialog after a warning, an incomplete upload
        /// updates the percentage, and completion closes the dialog with OK.
        /// </summary>
        private void OnParamUploadEvent(object sender, WMComms.ParamUploadEventArgs e)
        {
            if (e.UploadError == true)
            {
                string mssg = DatabaseManager.GetString("mb_param_upload_error");
                mssg = mssg.Replace("[nn]",e.StarterAddress.ToString());
                WinMasterMessage.ShowWarning(mssg);
                paramTransferDlg.Close();
            }
            else if (e.UploadComplete == false)
            {
                if (paramTransferDlg != null)
                    paramTransferDlg.Progress = e.Percent;
            }
            else
            {
                paramTransferDlg.DialogResult = DialogResult.OK;
                paramTransferDlg.Close();
            }
        }

        private void OnParamDownloadEvent(object sender, WMComms.ParamDownloadEventArgs e)
        {
            if (e.DownloadError == true)
            {
                string mssg = DatabaseManager.GetString("mb_param_download_error");
                mssg = mssg.Replace("[nn]", e.StarterAddress.ToString());
                WinMasterMessage.ShowWarning(mssg);
                paramTransferDlg.Close();
            }
            else if (e.DownloadComplete == false)
            {
                if (paramTransferDlg != null)
                    paramTransferDlg.Progress = e.Percent;
            }
            else
            {
                // A download that completes without a parameter set is ended as Cancel, so
                // DownloadParamSet reports it as cancelled.
                if (e.ParamSet != null)
                {
                    paramTransferDlg.DialogResult = DialogResult.OK;
                    paramTransferDlg.Close();
                    // Hands on the set only after OK has been set, so the caller's success branch
                    // and this delivery go together.
                    ParamSetDownloadHandler(e.StarterAddress, e.ParamSet);
                }
                else
                {
                    paramTransferDlg.DialogResult = DialogResult.Cancel;
                    paramTransferDlg.Close();
                }
            }
        }
	}
}
