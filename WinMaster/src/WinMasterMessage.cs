/*
 * Shows modal message boxes whose caption is the application name, with an icon and buttons chosen
 * for error, information or warning messages.
 */
namespace WinMaster
{
    using System.Windows.Forms;

    public class WinMasterMessage
    {
        /// <summary>
        /// Uses the Hand icon and a single OK button, and returns nothing.
        /// </summary>
        public static void ShowError(string MessageText)
        {
            MessageBox.Show(MessageText, DatabaseManager.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        /// <summary>
        /// Uses the Asterisk icon and a single OK button.
        /// </summary>
        public static void ShowInfo(string MessageText)
        {
            MessageBox.Show(MessageText, DatabaseManager.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        public static void ShowWarning(string MessageText)
        {
            MessageBox.Show(MessageText, DatabaseManager.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Returns the button the user chose, OK or Cancel, so callers can stop the action when it
        /// is Cancel.
        /// </summary>
        public static DialogResult ShowWarningOkCancel(string MessageText)
        {
            return MessageBox.Show(MessageText, DatabaseManager.ApplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Returns Yes or No from the user's choice, with the Exclamation icon.
        /// </summary>
        public static DialogResult ShowWarningYesNo(string MessageText)
        {
            return MessageBox.Show(MessageText, DatabaseManager.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
        }
    }
}
