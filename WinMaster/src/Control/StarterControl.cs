/*
 * Gates starter commands by the current StarterSecurity access level, sends permitted ones over
 * the IComms link and writes a localized entry to StatusLog for each. Single-starter commands
 * arrive as StarterCommand or PanelCommands values, and group commands go to the comms-enabled
 * starters of a StarterGroupRecord. Every path follows the same rules. MonitorOnly access sends
 * nothing and shows a warning instead. ControlOnce access drops to monitor-only after one accepted
 * command call, so each grant of that level covers exactly one send.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WinMaster.Security;
using WMComms;

namespace WinMaster.Control
{
    public class StarterControl
    {
        /// <summary>
        /// Carries the actual command to the starters; this class only decides whether to call it
        /// and what to log.
        /// </summary>
        private IComms commsController;
        /// <summary>
        /// Shared access state, read before each command and written back when a ControlOnce grant
        /// is used up.
        /// </summary>
        private StarterSecurity starterSecurity;

        public StarterControl(IComms pCommsController, StarterSecurity pSecurity)
        {
            commsController = pCommsController;
            starterSecurity = pSecurity;
        }

        /// <summary>
        /// Sends one command to the starter at address if access allows. The database log template
        /// holds [aa] and [cc] tokens, which get the address and the localized command name. For
        /// example, address 5 with Start logs the template with [aa] as 5 and [cc] as the
        /// menu_start text.
        /// </summary>
        public void SendCommand(StarterCommand command, int address)
        {
            string commandString;
            if (starterSecurity.AccessLevel != StarterAccess.MonitorOnly)
            {
                string cmdString = DatabaseManager.GetString("log_starter_command");
                cmdString = cmdString.Replace("[aa]", address.ToString());

                // Stays empty for a command value not matched below; nothing is then sent, but the
                // log line is still written with [cc] removed.
                commandString = "";
                switch (command)
                {
                    case StarterCommand.Start:
                        commsController.SendCommand(StarterCommand.Start, address);
                        commandString = DatabaseManager.GetString("menu_start");
                        break;

                    case StarterCommand.Stop:
                        commsController.SendCommand(StarterCommand.Stop, address);
                        commandString = DatabaseManager.GetString("menu_stop");
                        break;

                    case StarterCommand.Reset:
                        commsController.SendCommand(StarterCommand.Reset, address);
                        commandString = DatabaseManager.GetString("menu_reset");
                        break;

                    case StarterCommand.QuickStop:
                        commsController.SendCommand(StarterCommand.QuickStop, address);
                        commandString = DatabaseManager.GetString("menu_quick_stop");
                        break;
                    case StarterCommand.Trip:
                        commsController.SendCommand(StarterCommand.Trip, address);
                        commandString = DatabaseManager.GetString("menu_trip");
                        break;
                }

                cmdString = cmdString.Replace("[cc]", commandString);
                StatusLog.LogStatus(cmdString);

                // The downgrade comes after the send and the log, so a ControlOnce user's command
                // goes through once and the next call is refused.
                if (starterSecurity.AccessLevel == StarterAccess.ControlOnce)
                {
                    starterSecurity.SetMonitorOnlyAccess();
                }
            }
            else
            {
                // Refused commands are neither sent nor logged.
                WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_command_not_allowed"));
            }
        }

        /// <summary>
        /// Maps panel commands onto starter commands. Start, Stop and Reset delegate to the
        /// overload above. QuickStop and Trip repeat the access check, send, log and ControlOnce
        /// downgrade inline, so a change to those rules has to be made in both places. Any other
        /// PanelCommands value does nothing.
        /// </summary>
        public void SendCommand(PanelCommands command, int Address)
        {
            switch (command)
            {
                case PanelCommands.Start:
                    SendCommand(StarterCommand.Start, Address);
                    break;
                case PanelCommands.Stop:
                    SendCommand(StarterCommand.Stop, Address);
                    break;
                case PanelCommands.Reset:
                    SendCommand(StarterCommand.Reset, Address);
                    break;
                case PanelCommands.QuickStop:
                    if (starterSecurity.AccessLevel != StarterAccess.MonitorOnly)
                    {
                        string cmdString = DatabaseManager.GetString("log_starter_command");
                        cmdString = cmdString.Replace("[aa]", Address.ToString());
                        commsController.SendCommand(StarterCommand.QuickStop, Address);

                        string commandString = DatabaseManager.GetString("menu_quick_stop");

                        cmdString = cmdString.Replace("[cc]", commandString);
                        StatusLog.LogStatus(cmdString);

                        if (starterSecurity.AccessLevel == StarterAccess.ControlOnce)
                        {
                            starterSecurity.SetMonitorOnlyAccess();
                        }
                    }
                    else
                    {
                        WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_command_not_allowed"));
                    }

                    break;
                case PanelCommands.Trip:
                    if (starterSecurity.AccessLevel != StarterAccess.MonitorOnly)
                    {
                        string cmdString = DatabaseManager.GetString("log_starter_command");
                        cmdString = cmdString.Replace("[aa]", Address.ToString());
                        commsController.SendCommand(StarterCommand.Trip, Address);

                        string commandString = DatabaseManager.GetString("menu_trip");

                        cmdString = cmdString.Replace("[cc]", commandString);
                        StatusLog.LogStatus(cmdString);

                        if (starterSecurity.AccessLevel == StarterAccess.ControlOnce)
                        {
                            starterSecurity.SetMonitorOnlyAccess();
                        }
                    }
                    else
                    {
                        WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_command_not_allowed"));
                    }
                    break;

            }
        }

        /// <summary>
        /// Sends one command to every comms-enabled starter of the group in a single comms call,
        /// after writing one log line for the whole group.
        /// </summary>
        public void SendGroupCommand(StarterCommand Command, StarterGroupRecord sgr)
        {
            // Only starters whose CommsEnabled equals this value are included.
            bool enabled = true;
            // Left null for an unmatched command value; string.Replace with a null replacement
            // removes the [cc] token from the log line.
            string commandString = null;
            if (starterSecurity.AccessLevel != StarterAccess.MonitorOnly)
            {
                switch (Command)
                {
                    case StarterCommand.Start:
                        commandString = DatabaseManager.GetString("menu_start");
                        break;

                    case StarterCommand.Stop:
                        commandString = DatabaseManager.GetString("menu_stop");
                        break;

                    case StarterCommand.Reset:
                        commandString = DatabaseManager.GetString("menu_reset");
                        break;

                    case StarterCommand.QuickStop:
                        commandString = DatabaseManager.GetString("menu_quick_stop");
                        break;
                    case StarterCommand.Trip:
                        commandString = DatabaseManager.GetString("menu_trip");
                        break;
                }

                string cmdString = DatabaseManager.GetString("log_group_command");
                cmdString = cmdString.Replace("[cc]", commandString);
                List<int> starterAddressList = new List<int>();

                string addressText = "";
                foreach (StarterRecord sr in sgr.Starters)
                {
                    if (sr.CommsEnabled == enabled)
                    {
                        starterAddressList.Add(sr.StarterAddress);
                        // Builds a comma list with a trailing separator: addresses 3 and 7 give
                        // "3, 7, ".
                        addressText += ((sr.StarterAddress).ToString() + ", ");
                    }
                }
                // If no starter is comms-enabled, [aa] becomes empty and an empty address list is
                // still passed to the comms controller.
                cmdString = cmdString.Replace("[aa]", addressText);
                StatusLog.LogStatus(cmdString);
                commsController.SendGroupCommand(Command, starterAddressList);

                // The whole group send counts as the single ControlOnce command.
                if (starterSecurity.AccessLevel == StarterAccess.ControlOnce)
                {
                    starterSecurity.SetMonitorOnlyAccess();
                }
            }
            else
            {
                WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_command_not_allowed"));
            }
        }
    }
}
