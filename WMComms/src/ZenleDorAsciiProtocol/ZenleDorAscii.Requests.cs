/*
 * Carries out the AP ASCII requests of the serial worker: connecting a starter, sending commands,
 * polling live data, reading and writing parameters one at a time, and searching addresses 1 to
 * 99. Every request first selects the starter with SelectStarter and then sends one request frame,
 * so each read or command costs two exchanges. A parameter write costs a third exchange for its
 * value frame. The other methods build on ReadValue, SendAcknowledged and WriteValue. Results
 * leave as events, and paramDownloadActive, paramUploadActive and netSearchActive are checked
 * before each parameter or address of a long transfer or search.
 */
using System;
using System.Collections.Generic;
using WMDatabase;

namespace WMComms.ZenleDorAsciiProtocol
{
    /// <summary>
    /// The requests the AP ASCII serial worker carries out (see AsciiCommand for the frames).
    /// </summary>
    internal partial class ZenleDorASCII
    {
        /// <summary>
        /// A request frame is STX, three characters, two LRC characters and ETX.
        /// </summary>
        private const int RequestLength = 7;
        /// <summary>
        /// A value reply is STX, four hex digits, two LRC characters and ETX; the value frame of a
        /// parameter write has the same layout.
        /// </summary>
        private const int ValueReplyLength = 8;

        /// <summary>Selects the starter at address; true when it acknowledges.</summary>
        private unsafe bool SelectStarter(int address)
        {
            byte* txBuf = stackalloc byte[RequestLength];
            byte* rxBuf = stackalloc byte[1];
            // The address goes as two decimal digits: starter 7 is selected with "A07".
            BuildRequestMessage(txBuf, AsciiCommand.Address + address.ToString("D2"));
            // The one-byte reply is expected to be ACK.
            return TrySendReceive(txBuf, RequestLength, rxBuf, 1, AsciiCommand.ACK);
        }

        /// <summary>Sends request to the starter at address; true when it acknowledges.</summary>
        private unsafe bool SendAcknowledged(int address, string request)
        {
            byte* txBuf = stackalloc byte[RequestLength];
            byte* rxBuf = stackalloc byte[1];
            // Selection comes first in every exchange; a starter that does not acknowledge it is
            // not sent the request.
            if (!SelectStarter(address))
                return false;
            BuildRequestMessage(txBuf, request);
            return TrySendReceive(txBuf, RequestLength, rxBuf, 1, AsciiCommand.ACK);
        }

        /// <summary>Reads one value from the starter at address.</summary>
        private unsafe bool ReadValue(int address, string request, out int value)
        {
            byte* txBuf = stackalloc byte[RequestLength];
            byte* rxBuf = stackalloc byte[ValueReplyLength];
            // value is set before any return, as an out parameter must be, and stays 0 on failure.
            value = 0;
            if (!SelectStarter(address))
                return false;
            BuildRequestMessage(txBuf, request);
            if (!TrySendReceive(txBuf, RequestLength, rxBuf, ValueReplyLength, AsciiCommand.STX))
                return false;
            // Bytes 1 to 4 are the hex digits: "01F4" gives 500. The value lies from 0 to 65535
            // and is never negative.
            value = Convert.ToInt32(new string((sbyte*)rxBuf, 1, 4), 16);
            return true;
        }

        /// <summary>Writes the parameter at index: the write request, then the value frame.</summary>
        private unsafe bool WriteValue(int address, int index, int value)
        {
            byte* txBuf = stackalloc byte[ValueReplyLength];
            byte* rxBuf = stackalloc byte[1];
            // The index goes as two hex digits: parameter 26 is written with "W1A".
            if (!SendAcknowledged(address, AsciiCommand.WriteParameter + index.ToString("X2")))
                return false;
            // Only the low 16 bits are sent: -1 goes as "FFFF", 500 as "01F4".
            string digits = (value & 0xFFFF).ToString("X4");
            txBuf[0] = AsciiCommand.STX;
            for (int i = 0; i < 4; i++)
                txBuf[1 + i] = (byte)digits[i];
            // CalcLRC is given STX and the four digits; ETX goes at byte 7, as in a value reply.
            CalcLRC(txBuf, 5);
            txBuf[7] = AsciiCommand.ETX;
            return TrySendReceive(txBuf, ValueReplyLength, rxBuf, 1, AsciiCommand.ACK);
        }

        private void ConnectToStarter(ConnectRequest request)
        {
            int productCode, modelIndex, revision;
            // A new entry is made on every call, whether or not the address is listed already.
            NetStarter starter = new NetStarter(request.Address, request.SixWireEnabled);
            starter.ModelNumAvailable = true;

            // The three reads stop at the first failure, so a silent starter costs one selection
            // attempt, not three.
            if (ReadValue(request.Address, AsciiCommand.ReadProductCode, out productCode)
                && ReadValue(request.Address, AsciiCommand.ReadModelIndex, out modelIndex)
                && ReadValue(request.Address, AsciiCommand.ReadParamRevision, out revision))
            {
                // A starter with another product code is not added to the list and is reported
                // Offline.
                if (productCode != request.ProductCode)
                {
                    NetworkStatusEventArgs args = new NetworkStatusEventArgs(CommsMode.Error, CommsErrorType.IncompatibleStarter, CommsErrorOutput.ShowMessageBox);
                    args.ErrorMessage = "Starter " + request.Address + " has product code " + productCode + ", not " + request.ProductCode;
                    raise_NetworkStatusEvent(this, args);
                    FireStateChangeEvent(request.Address, StarterStatus.Offline, 0, false);
                    return;
                }
                // netStarters is replaced by a new list rather than changed, so a loop going over
                // the old list is not disturbed.
                netStarters = new List<NetStarter>(netStarters) { starter };
                starter.StarterState = StarterStatus.Online;
                FireStateChangeEvent(starter.Address, StarterStatus.Online, 0, true);
                // With roundRobin true a state change can be raised, but no LiveDataEvent.
                ReadLiveData(starter, true);
            }
            else
            {
                // Kept in the list, so the round robin finds it when it answers.
                netStarters = new List<NetStarter>(netStarters) { starter };
                OnNoStarterResponse(starter, getMessageDelegate("log_no_response"));
                // WinMaster may try the other AP protocol once the last starter to connect has
                // gone unanswered like all before it.
                bool connectPending = false;
                // requestQueue is read under its own lock; a queued Connect means another starter
                // still has a chance to answer.
                lock (requestQueue)
                    foreach (SerialRequest queued in requestQueue)
                        connectPending |= queued.RequestType == SerialRequestType.Connect;
                // CommsTimeout is raised only when no connect is pending and every listed starter
                // is Offline.
                if (!connectPending && netStarters.TrueForAll(s => s.StarterState == StarterStatus.Offline))
                    raise_NetworkStatusEvent(this, new NetworkStatusEventArgs(CommsMode.Error, CommsErrorType.CommsTimeout, CommsErrorOutput.LogOnly));
            }
        }

        private void SendStarterCommand(CommandRequest request)
        {
            if (!SendAcknowledged(request.Address, request.CommandString))
            {
                OnCommsError(getMessageDelegate("log_comms_fail"), CommsErrorType.CommandFailure, CommsErrorOutput.LogOnly, false);
                return;
            }
            // ToArray takes a snapshot of the list, and every entry at the address is read again
            // so the command's effect shows; only the active starter gets a LiveDataEvent.
            foreach (NetStarter starter in netStarters.ToArray())
            {
                if (starter.Address == request.Address)
                    ReadLiveData(starter, starter != activeStarter);
            }
        }

        /// <summary>
        /// Reads state, trip code, current and temperature; a state change goes to the
        /// application as StateChangeEvent, and the active starter's readings (roundRobin false)
        /// as LiveDataEvent.
        /// </summary>
        private void ReadLiveData(NetStarter starter, bool roundRobin)
        {
            int stateCode, tripCode, current, temperature;
            // Four selections and four reads; any failure drops the whole poll.
            if (!(ReadValue(starter.Address, AsciiCommand.ReadState, out stateCode)
                && ReadValue(starter.Address, AsciiCommand.ReadTripCode, out tripCode)
                && ReadValue(starter.Address, AsciiCommand.ReadCurrent, out current)
                && ReadValue(starter.Address, AsciiCommand.ReadTemperature, out temperature)))
            {
                if (starter.StarterState != StarterStatus.Offline)
                    OnNoStarterResponse(starter, getMessageDelegate("log_no_response"));
                return;
            }

            // The ready code maps straight to Ready; other codes go through
            // ASCIIStateToWinMasterState.
            StarterStatus state = stateCode == AsciiCommand.StateReady ? StarterStatus.Ready : ASCIIStateToWinMasterState(stateCode);
            bool changed = state != starter.StarterState;
            if (changed)
            {
                starter.StarterState = state;
                // The state change carries the trip code just read.
                FireStateChangeEvent(starter.Address, state, tripCode, starter.ModelNumAvailable);
            }
            // Only the active starter's poll reaches the application as live data.
            if (!roundRobin)
            {
                LiveDataEventArgs args = new LiveDataEventArgs();
                args.Address = starter.Address;
                args.Current = current;
                args.Temperature = temperature;
                args.StarterState = state;
                args.StateChanged = changed;
                args.TripCode = tripCode;
                args.ModelNumberAvailable = starter.ModelNumAvailable;
                raise_LiveDataEvent(this, args);
            }
        }

        /// <summary>
        /// Reads every parameter of the template's layout from the starter into a copy of the
        /// template, reporting progress; the copy is handed over when all are read.
        /// </summary>
        private void ReadParameters(ParameterSet template, int address)
        {
            ParameterSet paramSet = new ParameterSet(template);
            List<ParameterRecord> parameters = GetParameterRecordList(paramSet, address);
            ParamDownloadEventArgs args = new ParamDownloadEventArgs(address);
            for (int index = 0; index < parameters.Count; index++)
            {
                int value;
                // Parameters are addressed by position in two hex digits: index 10 is read with
                // "P0A". With 70 parameters progress starts at 1 * 100 / 70 = 1 percent.
                if (!paramDownloadActive || !ReadValue(address, AsciiCommand.ReadParameter + index.ToString("X2"), out value))
                {
                    // A failure or cancellation raises the error with the flag still set, then
                    // clears it.
                    args.DownloadError = true;
                    raise_ParameterDownloadEvent(this, args);
                    paramDownloadActive = false;
                    return;
                }
                parameters[index].Setting = value;
                args.Percent = (index + 1) * 100 / parameters.Count;
                raise_ParameterDownloadEvent(this, args);
            }
            // A new args object carries the completion with Percent 100 and the read set; an empty
            // set reaches here at once.
            args = new ParamDownloadEventArgs(address);
            args.Percent = 100;
            args.ParamSet = paramSet;
            args.DownloadComplete = true;
            paramDownloadActive = false;
            raise_ParameterDownloadEvent(this, args);
        }

        private void WriteParameters(ParameterSet paramSet, int address)
        {
            // Each parameter's Setting is written to its position in the set, one value frame per
            // parameter.
            List<ParameterRecord> parameters = GetParameterRecordList(paramSet, address);
            for (int index = 0; index < parameters.Count; index++)
            {
                ParamUploadEventArgs args = new ParamUploadEventArgs(address);
                args.ParameterName = parameters[index].Name;
                // A failure or a cleared paramUploadActive ends the write with an error event
                // naming that parameter.
                if (!paramUploadActive || !WriteValue(address, index, parameters[index].Setting))
                {
                    args.UploadError = true;
                    raise_ParameterUploadEvent(this, args);
                    paramUploadActive = false;
                    return;
                }
                args.Percent = (index + 1) * 100 / parameters.Count;
                raise_ParameterUploadEvent(this, args);
            }
            // Completion is a separate event after the last progress report; an empty list raises
            // only this one.
            ParamUploadEventArgs done = new ParamUploadEventArgs(address);
            done.Percent = 100;
            done.UploadComplete = true;
            paramUploadActive = false;
            raise_ParameterUploadEvent(this, done);
        }

        private void WriteSingleParameter(int value, int index, int address, string name)
        {
            ParamUploadEventArgs args = new ParamUploadEventArgs(address);
            args.ParameterName = name;
            // paramUploadActive is not checked here, and the result goes out as
            // SingleParameterUploadEvent either way.
            if (WriteValue(address, index, value))
            {
                args.Percent = 100;
                args.UploadComplete = true;
            }
            else
            {
                args.UploadError = true;
            }
            raise_SingleParameterUploadEvent(this, args);
        }

        /// <summary>
        /// Asks every address in turn for its product, model and parameter revision; one
        /// NetSearchEvent per address, then one with SearchComplete.
        /// </summary>
        private void SearchNetwork()
        {
            int address = AsciiCommand.FirstAddress;
            // Clearing netSearchActive stops the search before the next address.
            for (; address <= AsciiCommand.LastAddress && netSearchActive; address++)
            {
                int productCode, modelIndex, revision;
                NetSearchEventArgs args = new NetSearchEventArgs();
                args.LastAddress = address;
                // A starter counts as found only if all three values are read; otherwise the event
                // goes out without StarterFound being set here.
                if (ReadValue(address, AsciiCommand.ReadProductCode, out productCode)
                    && ReadValue(address, AsciiCommand.ReadModelIndex, out modelIndex)
                    && ReadValue(address, AsciiCommand.ReadParamRevision, out revision))
                {
                    args.StarterFound = true;
                    args.ProductCode = productCode;
                    args.ModelIndex = modelIndex;
                    args.ParamSetRevision = revision.ToString();
                }
                raise_NetSearchEvent(this, args);
            }
            NetSearchEventArgs complete = new NetSearchEventArgs();
            // address ends one past the last one tried: 100 after a full search, reported as 99.
            complete.LastAddress = address - 1;
            complete.SearchComplete = true;
            netSearchActive = false;
            raise_NetSearchEvent(this, complete);
        }
    }
}
