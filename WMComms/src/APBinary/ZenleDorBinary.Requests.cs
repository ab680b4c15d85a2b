using System;
using System.Collections.Generic;
using WMDatabase;

namespace WMComms.APBinary
{
    /// <summary>
    /// The requests the AP Binary serial worker carries out for its one starter (see BinaryCommand
    /// for the frames).
    /// </summary>
    internal partial class ZenleDorBinary
    {
        private const int MaxTextLength = 255;

        /// <summary>Builds a request frame: address, command, data and LRC; returns its length.</summary>
        private unsafe int BuildFrame(byte* txBuf, byte command, params int[] data)
        {
            txBuf[0] = (byte)BinaryCommand.Address;
            txBuf[1] = command;
            for (int i = 0; i < data.Length; i++)
                txBuf[2 + i] = (byte)data[i];
            txBuf[2 + data.Length] = CalcBinaryLRC(txBuf, 2 + data.Length);
            return 3 + data.Length;
        }

        private unsafe bool ReadRegisterBlock(int start, int count, int[] values)
        {
            byte* txBuf = stackalloc byte[8];
            int rxLen = 3 + 2 * count;
            byte* rxBuf = stackalloc byte[rxLen];
            int txLen = BuildFrame(txBuf, BinaryCommand.ReadRegisters, start, count);
            if (!SendReceive(txBuf, txLen, rxBuf, rxLen, BinaryCommand.Response) || rxBuf[1] != count)
                return false;
            for (int i = 0; i < count; i++)
                values[i] = rxBuf[2 + 2 * i] << 8 | rxBuf[3 + 2 * i];
            return true;
        }

        private unsafe bool ReadParameterValue(int index, out int value)
        {
            byte* txBuf = stackalloc byte[8];
            byte* rxBuf = stackalloc byte[5];
            value = 0;
            int txLen = BuildFrame(txBuf, BinaryCommand.ReadParameter, index);
            if (!SendReceive(txBuf, txLen, rxBuf, 5, BinaryCommand.Response) || rxBuf[1] != (byte)index)
                return false;
            value = rxBuf[2] << 8 | rxBuf[3];
            return true;
        }

        private unsafe bool WriteParameterValue(int index, int value)
        {
            byte* txBuf = stackalloc byte[8];
            byte* rxBuf = stackalloc byte[2];
            int txLen = BuildFrame(txBuf, BinaryCommand.WriteParameter, index, value >> 8, value);
            return SendReceive(txBuf, txLen, rxBuf, 2, BinaryCommand.Response) && rxBuf[1] == BinaryCommand.WriteParameter;
        }

        private static StarterStatus BinaryStateToWinMasterState(int state)
        {
            switch (state)
            {
                case BinaryCommand.StateReady:
                    return StarterStatus.Ready;
                case BinaryCommand.StateStarting:
                    return StarterStatus.Starting;
                case BinaryCommand.StateRunning:
                    return StarterStatus.Running;
                case BinaryCommand.StateStopping:
                    return StarterStatus.Stopping;
                case BinaryCommand.StateTripped:
                    return StarterStatus.Tripped;
                case BinaryCommand.StateResetting:
                    return StarterStatus.Recovering;
                default:
                    return StarterStatus.Unknown;
            }
        }

        private void RaiseStateChange(int address, StarterStatus state, int tripCode)
        {
            StarterStateChangeEventArgs args = new StarterStateChangeEventArgs();
            args.Address = address;
            args.State = state;
            args.TripCode = tripCode;
            args.ModelNumberAvailable = true;
            raise_StateChangeEvent(this, args);
        }

        private void ConnectToStarter(ConnectRequest request)
        {
            int[] registers = new int[Registers.FLAGS + 1];
            if (!ReadRegisterBlock(0, registers.Length, registers))
            {
                if (netStarter == null)
                {
                    RaiseStateChange(request.Address, StarterStatus.Offline, 0);
                    // A starter that never answered: WinMaster may try the other AP protocol.
                    raise_NetworkStatusEvent(this, new NetworkStatusEventArgs(CommsMode.Error, CommsErrorType.CommsTimeout, CommsErrorOutput.LogOnly));
                }
                return;
            }
            int productCode = registers[Registers.DEVICE_DETAILS] >> 8;
            if (productCode != request.ProductCode)
            {
                request.IncompatibleStarterDetected = true;
                netStarter = null;
                NetworkStatusEventArgs args = new NetworkStatusEventArgs(CommsMode.Error, CommsErrorType.IncompatibleStarter, CommsErrorOutput.ShowMessageBox);
                args.ErrorMessage = "Starter " + request.Address + " has product code " + productCode + ", not " + request.ProductCode;
                raise_NetworkStatusEvent(this, args);
                RaiseStateChange(request.Address, StarterStatus.Offline, 0);
                return;
            }
            mProductCode = productCode;
            NetStarter starter = new NetStarter(request.Address, request.SixWireEnabled);
            starter.ModelNumAvailable = true;
            netStarter = starter;
            starter.StarterState = StarterStatus.Online;
            RaiseStateChange(starter.Address, StarterStatus.Online, 0);
            ShowLiveData(starter, registers);
        }

        private void ReadLiveData(NetStarter starter)
        {
            int[] registers = new int[Registers.FLAGS + 1];
            if (ReadRegisterBlock(0, registers.Length, registers))
                ShowLiveData(starter, registers);
        }

        /// <summary>
        /// Hands the starter's registers to the application: a state change, then its live data.
        /// </summary>
        private void ShowLiveData(NetStarter starter, int[] registers)
        {
            StarterStatus state = BinaryStateToWinMasterState(registers[Registers.STATUS]);
            int tripCode = registers[Registers.TRIP_WARNING_CODE];
            bool changed = state != starter.StarterState;
            if (changed)
            {
                starter.StarterState = state;
                RaiseStateChange(starter.Address, state, tripCode);
            }
            LiveDataEventArgs args = new LiveDataEventArgs();
            args.Address = starter.Address;
            args.StarterState = state;
            args.StateChanged = changed;
            args.TripCode = tripCode;
            args.Current = registers[Registers.CURRENT];
            args.Temperature = registers[Registers.TEMPERATURE];
            args.ParametersRevision = registers[Registers.PARAMETERS_REVISION].ToString();
            args.ProtocolRevision = registers[Registers.VERSION_INFO];
            args.ModelNumberAvailable = true;
            raise_LiveDataEvent(this, args);
        }

        private unsafe void SendStarterCommand(CommandRequest request)
        {
            byte* txBuf = stackalloc byte[8];
            byte* rxBuf = stackalloc byte[2];
            int flags = (request.QuickStop ? BinaryCommand.FlagQuickStop : 0) | (request.LowSpeed ? BinaryCommand.FlagLowSpeed : 0)
                | (request.EmergencyStart ? BinaryCommand.FlagEmergencyStart : 0);
            int txLen = BuildFrame(txBuf, BinaryCommand.Command, request.Command, flags);
            if (SendReceive(txBuf, txLen, rxBuf, 2, BinaryCommand.Response) && netStarter != null)
                ReadLiveData(netStarter);
        }

        /// <summary>
        /// Reads every parameter of the template's layout into a copy of it; with limit checking,
        /// a value outside its parameter's limits fails the download.
        /// </summary>
        private void ReadParameterSet(ParameterSet template)
        {
            ParameterSet paramSet = new ParameterSet(template);
            List<ParameterRecord> parameters = GetParameterRecordList(paramSet);
            ParamDownloadEventArgs progress = new ParamDownloadEventArgs(BinaryCommand.Address);
            for (int index = 0; index < parameters.Count; index++)
            {
                int value = 0;
                bool read = serialRequest != SerialRequest.CancelParamRead && ReadParameterValue(index, out value);
                if (read && checkParamDownloadLimits && (value < parameters[index].Minimum || value > parameters[index].Maximum))
                {
                    logMessageDelegate(parameters[index].Name + " = " + value + " is outside its limits");
                    read = false;
                }
                if (!read)
                {
                    progress.DownloadError = true;
                    raise_ParameterDownloadEvent(this, progress);
                    return;
                }
                parameters[index].Setting = value;
                progress.Percent = (index + 1) * 100 / parameters.Count;
                raise_ParameterDownloadEvent(this, progress);
            }
            ParamDownloadEventArgs done = new ParamDownloadEventArgs(BinaryCommand.Address);
            done.Percent = 100;
            done.ParamSet = paramSet;
            done.DownloadComplete = true;
            raise_ParameterDownloadEvent(this, done);
        }

        private void WriteParameterSet(ParameterSet paramSet)
        {
            List<ParameterRecord> parameters = GetParameterRecordList(paramSet);
            mUploading = true;
            try
            {
                for (int index = 0; index < parameters.Count; index++)
                {
                    ParamUploadEventArgs progress = new ParamUploadEventArgs(BinaryCommand.Address);
                    progress.ParameterName = parameters[index].Name;
                    if (serialRequest == SerialRequest.CancelParamWrite || !WriteParameterValue(index, parameters[index].Setting))
                    {
                        progress.UploadError = true;
                        raise_ParameterUploadEvent(this, progress);
                        return;
                    }
                    progress.Percent = (index + 1) * 100 / parameters.Count;
                    raise_ParameterUploadEvent(this, progress);
                }
            }
            finally
            {
                mUploading = false;
            }
            ParamUploadEventArgs done = new ParamUploadEventArgs(BinaryCommand.Address);
            done.Percent = 100;
            done.UploadComplete = true;
            raise_ParameterUploadEvent(this, done);
        }

        private void WriteSingleParameter(int value, int index, string name)
        {
            ParamUploadEventArgs args = new ParamUploadEventArgs(BinaryCommand.Address);
            args.ParameterName = name;
            if (WriteParameterValue(index, value))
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

        private void ReadSingleParameter(int index, string name)
        {
            int value;
            ParamDownloadEventArgs args = new ParamDownloadEventArgs(BinaryCommand.Address);
            if (ReadParameterValue(index, out value))
            {
                args.SingleDownloadParamValue = value;
                args.Percent = 100;
                args.DownloadComplete = true;
            }
            else
            {
                args.DownloadError = true;
            }
            raise_SingleParameterDownloadEvent(this, args);
        }

        private void ReadRegisters(ReadRegisterRequest request)
        {
            int[] values = new int[request.RegisterCount];
            bool ok = ReadRegisterBlock(request.StartRegisterIndex, request.RegisterCount, values);
            raise_RegisterDataEvent(this, new RegisterEventArgs(ok, BinaryCommand.Address, new List<int>(values)));
        }

        private unsafe void ReadText(ReadTextRequest request)
        {
            byte* txBuf = stackalloc byte[8];
            int rxLen = MaxTextLength + 3;
            byte* rxBuf = stackalloc byte[rxLen];
            string text = "";
            int txLen = BuildFrame(txBuf, BinaryCommand.ReadText, request.PrimaryAddressPntr, request.SupplementaryIndex,
                request.StartingRegister, request.SecondaryAddressPntr);
            bool ok = SendReceive(txBuf, txLen, rxBuf, rxLen, BinaryCommand.Text);
            if (ok)
            {
                byte[] bytes = new byte[rxBuf[1]];
                for (int i = 0; i < bytes.Length; i++)
                    bytes[i] = rxBuf[2 + i];
                text = request.Encoding.GetString(bytes);
            }
            raise_ReadTextEvent(this, new ReadTextEventArgs(ok, BinaryCommand.Address, text));
        }

        /// <summary>
        /// The protocol serves its one starter at BinaryCommand.Address: every other address of the
        /// search is reported empty without a request, that one is asked for its details.
        /// </summary>
        private void SearchForStarter()
        {
            int[] registers = new int[Registers.FLAGS + 1];
            for (int address = BinaryCommand.FirstAddress; address <= BinaryCommand.LastAddress; address++)
            {
                NetSearchEventArgs args = new NetSearchEventArgs();
                args.LastAddress = address;
                if (address == BinaryCommand.Address && ReadRegisterBlock(0, registers.Length, registers))
                {
                    args.StarterFound = true;
                    args.ProductCode = registers[Registers.DEVICE_DETAILS] >> 8;
                    args.ModelIndex = registers[Registers.DEVICE_DETAILS] & 0xFF;
                    args.ParamSetRevision = registers[Registers.PARAMETERS_REVISION].ToString();
                }
                raise_NetSearchEvent(this, args);
            }
            NetSearchEventArgs complete = new NetSearchEventArgs();
            complete.LastAddress = BinaryCommand.LastAddress;
            complete.SearchComplete = true;
            raise_NetSearchEvent(this, complete);
        }
    }
}
