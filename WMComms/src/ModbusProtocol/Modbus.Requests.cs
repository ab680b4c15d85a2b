/*
 * Carries out the Modbus requests of the serial worker: connecting a starter, sending commands,
 * polling live data, reading and writing the parameter set, and searching the address range. The
 * other methods build on three frame helpers. ReadHoldingRegisters uses function 0x03,
 * WriteHoldingRegister uses 0x06 through SendEchoed, and WriteHoldingRegisters uses 0x10. Each
 * helper writes its frame, reads a reply of fixed length and checks that reply against the
 * request. Results leave as events rather than return values. The flags paramDownloadActive,
 * paramUploadActive and netSearchActive are checked before each exchange of a long transfer or
 * search, so clearing one stops it between registers, blocks or addresses.
 */
using System;
using System.Collections.Generic;
using WMDatabase;

namespace WMComms.ModbusProtocol
{
    /// <summary>
    /// The requests the Modbus serial worker carries out, over the holding registers of Module1.
    /// </summary>
    internal partial class Modbus
    {
        /// <summary>Reads count holding registers from register on the starter at address.</summary>
        private unsafe bool ReadHoldingRegisters(int address, int register, int count, int[] values)
        {
            byte* txBuf = stackalloc byte[8];
            // A read reply is address, function, byte count, two bytes per register and two CRC
            // bytes: for count 4 that is 5 + 8 = 13 bytes.
            int rxLen = 5 + 2 * count;
            byte* rxBuf = stackalloc byte[rxLen];
            BuildRequestMessage(txBuf, address, register, count);
            // The reply is accepted only if it arrived, mConnect is still set, and its address,
            // function and byte count match the request; for 4 registers byte 2 must be 8.
            if (!WriteMessage(txBuf, 8) || !ReadResult(rxBuf, rxLen, txBuf) || !mConnect
                || rxBuf[0] != txBuf[0] || rxBuf[1] != txBuf[1] || rxBuf[2] != 2 * count)
                return false;
            // Registers arrive high byte first: bytes 0x01, 0xF4 give 0x01 << 8 | 0xF4 = 500.
            // values must hold at least count entries.
            for (int i = 0; i < count; i++)
                values[i] = rxBuf[3 + 2 * i] << 8 | rxBuf[4 + 2 * i];
            return true;
        }

        /// <summary>Sends a frame that the starter echoes (write single register) and checks the echo.</summary>
        private unsafe bool SendEchoed(byte* txBuf)
        {
            // A write-single-register reply repeats the request, 8 bytes.
            byte* rxBuf = stackalloc byte[8];
            if (!WriteMessage(txBuf, 8) || !ReadResult(rxBuf, 8, txBuf) || !mConnect)
                return false;
            // Only the first six bytes are compared; the last two are the CRC.
            for (int i = 0; i < 6; i++)
                if (rxBuf[i] != txBuf[i])
                    return false;
            return true;
        }

        private unsafe bool WriteHoldingRegister(int address, int register, int value)
        {
            byte* txBuf = stackalloc byte[8];
            // The frame is address, function 0x06, then register and value high byte first, then
            // CRC. Only the low 16 bits of value go out: 1234 (0x04D2) is sent as 0x04, 0xD2.
            txBuf[0] = (byte)address;
            txBuf[1] = (byte)ModbusCommand.WRITEREGISTER;
            txBuf[2] = (byte)(register >> 8);
            txBuf[3] = (byte)register;
            txBuf[4] = (byte)(value >> 8);
            txBuf[5] = (byte)value;
            // CalcCRC is given the six bytes before the two CRC bytes of the 8-byte frame.
            CalcCRC(txBuf, 6);
            return SendEchoed(txBuf);
        }

        /// <summary>Writes values to consecutive registers from register (write multiple registers).</summary>
        private unsafe bool WriteHoldingRegisters(int address, int register, int[] values, int first, int count)
        {
            // Seven header bytes, two per register and two CRC bytes: a full block of 32 registers
            // is 9 + 64 = 73 bytes.
            int txLen = 9 + 2 * count;
            byte* txBuf = stackalloc byte[txLen];
            byte* rxBuf = stackalloc byte[8];
            txBuf[0] = (byte)address;
            txBuf[1] = (byte)ModbusCommand.WRITEMANYREGISTERS;
            txBuf[2] = (byte)(register >> 8);
            txBuf[3] = (byte)register;
            // The register count goes as two bytes; count from WriteParameters_New is at most
            // MAX_BLOCK, so the high byte is 0.
            txBuf[4] = 0;
            txBuf[5] = (byte)count;
            txBuf[6] = (byte)(2 * count);
            // Copies values[first] to values[first + count - 1], each high byte first.
            for (int i = 0; i < count; i++)
            {
                txBuf[7 + 2 * i] = (byte)(values[first + i] >> 8);
                txBuf[8 + 2 * i] = (byte)values[first + i];
            }
            CalcCRC(txBuf, txLen - 2);
            if (!WriteMessage(txBuf, txLen) || !ReadResult(rxBuf, 8, txBuf) || !mConnect)
                return false;
            // The 0x10 reply repeats address, function, start register and register count (the
            // request's first six bytes) and adds its own CRC, so only those six are compared.
            for (int i = 0; i < 6; i++)
                if (rxBuf[i] != txBuf[i])
                    return false;
            return true;
        }

        /// <summary>
        /// Linear search returning the first starter at address, or null when none is listed.
        /// </summary>
        private NetStarter FindStarter(int address)
        {
            foreach (NetStarter starter in netStarters)
                if (starter.Address == address)
                    return starter;
            return null;
        }

        private void ConnectToStarter(ConnectRequest request)
        {
            int[] details = new int[4];
            NetStarter starter = FindStarter(request.Address);
            // A starter not yet listed is added in the Connecting state. A new list replaces
            // netStarters instead of the old one being changed, so a loop already going over the
            // old list is not disturbed.
            if (starter == null)
            {
                starter = new NetStarter(request.Address, request.SixWireEnabled);
                starter.ModelNumAvailable = true;
                netStarters = new List<NetStarter>(netStarters) { starter };
            }
            // The four registers from PRODUCT_CODE_REG hold product code, model index, version and
            // parameter revision.
            if (!ReadHoldingRegisters(request.Address, Module1.PRODUCT_CODE_REG, 4, details))
            {
                // The starter stays listed; the no-response report is skipped for a starter
                // already Offline.
                if (starter.StarterState != StarterStatus.Offline)
                    OnNoStarterResponse(starter, getMessageDelegate("log_no_response"));
                return;
            }
            if (details[0] != request.ProductCode)
            {
                // A starter with another product code is dropped from the list (FindAll builds a
                // new list), reported in an alert and marked Offline.
                netStarters = netStarters.FindAll(s => s != starter);
                NetworkStatusEventArgs args = new NetworkStatusEventArgs(CommsMode.CommsError, CommsErrorType.IncompatibleStarter, CommsErrorOutput.AlertBox);
                args.ErrorMessage = "Starter " + request.Address + " has product code " + details[0] + ", not " + request.ProductCode;
                raise_NetworkStatusEvent(this, args);
                FireStateChangeEvent(request.Address, StarterStatus.Offline, 0, false);
                return;
            }
            // details[3] is the parameter revision, passed on later as
            // LiveDataEventArgs.ParametersRevision.
            ProductCode_Global = details[0];
            paramVersion = details[3].ToString();
            starter.StarterState = StarterStatus.Online;
            FireStateChangeEvent(starter.Address, StarterStatus.Online, 0, true);
            // With roundRobin true the first poll can raise a StateChangeEvent from Online to the
            // state it reads, but no LiveDataEvent.
            ReadLiveData(starter, true);
        }

        private unsafe void SendStarterCommand(CommandRequest request)
        {
            byte* txBuf = stackalloc byte[8];
            // BuildCommandMessage fills the 8-byte frame, which the starter echoes like a single
            // register write.
            BuildCommandMessage(txBuf, request.Address, request.Command);
            if (!SendEchoed(txBuf))
            {
                OnCommsError(getMessageDelegate("log_comms_fail"), CommsErrorType.CommandFailure, CommsErrorOutput.LogOnly, false);
                return;
            }
            NetStarter starter = FindStarter(request.Address);
            if (starter != null)
                ReadLiveData(starter, starter != activeStarter);
        }

        /// <summary>
        /// Reads state, trip code, current and temperature; a change of state goes out as
        /// StateChangeEvent, the active starter's readings (roundRobin false) as LiveDataEvent.
        /// </summary>
        private void ReadLiveData(NetStarter starter, bool roundRobin)
        {
            int[] data = new int[4];
            // The four registers from STATE_REG are state, trip code, current and temperature.
            if (!ReadHoldingRegisters(starter.Address, Module1.STATE_REG, 4, data))
            {
                if (starter.StarterState != StarterStatus.Offline)
                    OnNoStarterResponse(starter, getMessageDelegate("log_no_response"));
                return;
            }
            StarterStatus state = ModbusStateToWinMasterState(data[0]);
            // Compared with the last known state, so StateChangeEvent is raised only on a change,
            // such as Running to Tripped, and carries the trip code just read.
            bool changed = state != starter.StarterState;
            if (changed)
            {
                starter.StarterState = state;
                FireStateChangeEvent(starter.Address, state, data[1], starter.ModelNumAvailable);
            }
            if (!roundRobin)
            {
                LiveDataEventArgs args = new LiveDataEventArgs();
                args.Address = starter.Address;
                args.StarterState = state;
                args.TripCode = data[1];
                args.Current = data[2];
                args.Temperature = data[3];
                args.StateChanged = changed;
                args.ParametersRevision = paramVersion;
                args.ModelNumberAvailable = starter.ModelNumAvailable;
                raise_LiveDataEvent(this, args);
            }
        }

        /// <summary>
        /// Reads the whole set in blocks of registers; false when a block fails, so that the
        /// worker falls back to reading one register at a time.
        /// </summary>
        private bool ReadParameters_multi(ParameterSet template, int address)
        {
            ParameterSet paramSet = new ParameterSet(template);
            List<ParameterRecord> parameters = GetParameterRecordList(paramSet, address);
            ParamDownloadEventArgs progress = new ParamDownloadEventArgs(address);
            // Blocks of MAX_BLOCK registers: with 70 parameters the blocks are 0 to 31, 32 to 63
            // and 64 to 69, and integer division reports 45, 91 and 100 percent.
            for (int first = 0; first < parameters.Count; first += Module1.MAX_BLOCK)
            {
                int count = Math.Min(Module1.MAX_BLOCK, parameters.Count - first);
                int[] values = new int[count];
                // A failure returns false with paramDownloadActive still set and no error event,
                // so the register-by-register fallback can carry on the same transfer.
                if (!paramDownloadActive || !ReadHoldingRegisters(address, Module1.PARAMETER_BASE_REG + first, count, values))
                    return false;
                for (int i = 0; i < count; i++)
                    parameters[first + i].Setting = values[i];
                progress.Percent = (first + count) * 100 / parameters.Count;
                raise_ParameterDownloadEvent(this, progress);
            }
            // An empty set skips the loop, so the division by parameters.Count is not reached and
            // the empty set is handed over at once.
            DownloadCompleted(address, paramSet);
            return true;
        }

        private void ReadParameters(ParameterSet template, int address)
        {
            ParameterSet paramSet = new ParameterSet(template);
            List<ParameterRecord> parameters = GetParameterRecordList(paramSet, address);
            ParamDownloadEventArgs progress = new ParamDownloadEventArgs(address);
            int[] value = new int[1];
            // One register per exchange; with 70 parameters the first report is 1 * 100 / 70 = 1
            // percent.
            for (int index = 0; index < parameters.Count; index++)
            {
                if (!paramDownloadActive || !ReadHoldingRegisters(address, Module1.PARAMETER_BASE_REG + index, 1, value))
                {
                    // A failure or a cancelled download ends the transfer; the flag is cleared
                    // before the error event is raised.
                    progress.DownloadError = true;
                    paramDownloadActive = false;
                    raise_ParameterDownloadEvent(this, progress);
                    return;
                }
                parameters[index].Setting = value[0];
                progress.Percent = (index + 1) * 100 / parameters.Count;
                raise_ParameterDownloadEvent(this, progress);
            }
            DownloadCompleted(address, paramSet);
        }

        private void DownloadCompleted(int address, ParameterSet paramSet)
        {
            // A new args object is used, so the completion event carries Percent 100 and the read
            // set, and the flag is cleared before listeners hear of it.
            ParamDownloadEventArgs done = new ParamDownloadEventArgs(address);
            done.Percent = 100;
            done.ParamSet = paramSet;
            done.DownloadComplete = true;
            paramDownloadActive = false;
            raise_ParameterDownloadEvent(this, done);
        }

        /// <summary>
        /// Writes the parameters in blocks of registers, reporting progress; a failed block ends
        /// the write with an upload error.
        /// </summary>
        private void WriteParameters_New(List<ParameterRecord> parameters, int address)
        {
            // Settings are copied into an array first, the form WriteHoldingRegisters takes
            // together with first and count.
            int[] values = new int[parameters.Count];
            for (int i = 0; i < values.Length; i++)
                values[i] = parameters[i].Setting;
            for (int first = 0; first < values.Length; first += Module1.MAX_BLOCK)
            {
                int count = Math.Min(Module1.MAX_BLOCK, values.Length - first);
                ParamUploadEventArgs progress = new ParamUploadEventArgs(address);
                // Each block's progress event is named after the block's first parameter.
                progress.ParameterName = parameters[first].Name;
                if (!paramUploadActive || !WriteHoldingRegisters(address, Module1.PARAMETER_BASE_REG + first, values, first, count))
                {
                    progress.UploadError = true;
                    raise_ParameterUploadEvent(this, progress);
                    return;
                }
                // The last block reports 100 percent, since first + count then equals the count;
                // an empty list raises no event at all.
                progress.Percent = (first + count) * 100 / values.Length;
                raise_ParameterUploadEvent(this, progress);
            }
        }

        private void WriteSingleParameter(int value, int index, int address, string name)
        {
            ParamUploadEventArgs args = new ParamUploadEventArgs(address);
            args.ParameterName = name;
            // paramUploadActive is not checked here, and SingleParameterUploadEvent is raised
            // whether the write succeeds or fails.
            if (WriteHoldingRegister(address, Module1.PARAMETER_BASE_REG + index, value))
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
        /// Reads the details of every address in turn; one NetSearchEvent per address, then one
        /// with SearchComplete.
        /// </summary>
        private void SearchNetwork()
        {
            // details is reused for every address; its values are taken only after a successful
            // read.
            int[] details = new int[4];
            int address = Module1.FIRST_ADDRESS;
            // Clearing netSearchActive stops the search before the next address.
            for (; address <= Module1.LAST_ADDRESS && netSearchActive; address++)
            {
                NetSearchEventArgs args = new NetSearchEventArgs();
                args.LastAddress = address;
                if (ReadHoldingRegisters(address, Module1.PRODUCT_CODE_REG, 4, details))
                {
                    args.StarterFound = true;
                    args.ProductCode = details[0];
                    args.ModelIndex = details[1];
                    args.ParamSetRevision = details[3].ToString();
                }
                raise_NetSearchEvent(this, args);
            }
            NetSearchEventArgs complete = new NetSearchEventArgs();
            // The loop leaves address one past the last one tried: a full search ends at 100 and
            // reports 99, and a search stopped before address 10 reports 9.
            complete.LastAddress = address - 1;
            complete.SearchComplete = true;
            netSearchActive = false;
            raise_NetSearchEvent(this, complete);
        }
    }
}
