/*
 * Tests the Modbus CRC and the two LRC routines by building each protocol object from its type
 * name and calling its non-public (byte* buffer, int length) routines through reflection. Protocol
 * creates and prepares an instance, and Call binds a delegate that fits the routine's return type
 * and runs it on the pinned test array. The Calc routines write their checksum into that array,
 * and the Check routines read it back from there. The CRC and ASCII tests then change one covered
 * byte and expect the check to fail.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using WMComms;
using Xunit;

namespace WinMaster.Tests.WMComms
{
    /// <summary>
    /// The checksum rules the three serial protocols rest on, through each protocol's own
    /// routines.
    /// </summary>
    public class FrameTests
    {
        /// <summary>
        /// The protocol classes are looked up by full name in the assembly that holds CommsManager.
        /// </summary>
        private static readonly Assembly Comms = typeof(CommsManager).Assembly;

        private static object Protocol(string typeName)
        {
            // Passing true lets a non-public constructor be used. If the name is not found,
            // GetType returns null and CreateInstance throws.
            object protocol = Activator.CreateInstance(Comms.GetType(typeName), true);
            ((IComms)protocol).Initialise();
            ((IComms)protocol).RegisterLogMessageDelegate(m => { });
            return protocol;
        }

        /// <summary>
        /// CreateDelegate needs a delegate whose return type matches the method exactly, so there
        /// is one delegate type for each return shape the routines use.
        /// </summary>
        private unsafe delegate void VoidRoutine(byte* buffer, int length);
        private unsafe delegate bool BoolRoutine(byte* buffer, int length);
        private unsafe delegate byte ByteRoutine(byte* buffer, int length);

        /// <summary>Calls a protocol routine that takes (byte* buffer, int length) on buffer.</summary>
        private static unsafe object Call(object protocol, string method, byte[] buffer, int length)
        {
            // The search covers both instance and static non-public methods, so a routine is found
            // whichever kind it is.
            MethodInfo info = protocol.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic);
            Type delegateType = info.ReturnType == typeof(bool) ? typeof(BoolRoutine) : info.ReturnType == typeof(byte) ? typeof(ByteRoutine) : typeof(VoidRoutine);
            // A static routine is bound with no target, and an instance routine is bound to this
            // protocol object.
            Delegate routine = info.IsStatic ? Delegate.CreateDelegate(delegateType, info) : Delegate.CreateDelegate(delegateType, protocol, info);
            // Pinning keeps the array from moving while the routine works through the raw pointer.
            fixed (byte* data = buffer)
            {
                if (routine is BoolRoutine)
                    return ((BoolRoutine)routine)(data, length);
                if (routine is ByteRoutine)
                    return ((ByteRoutine)routine)(data, length);
                ((VoidRoutine)routine)(data, length);
                // Void routines return null, so only the bool and byte results may be unboxed by
                // the callers.
                return null;
            }
        }

        [Fact]
        public void ModbusCrcIsWrittenLowByteFirstAndChecked()
        {
            object modbus = Protocol("WMComms.ModbusProtocol.Modbus");
            byte[] frame = { 0x01, 0x03, 0x00, 0x00, 0x00, 0x0A, 0, 0 };

            // The CRC covers the first 6 bytes and is written into frame[6] and frame[7], the two
            // bytes after the covered length.
            Call(modbus, "CalcCRC", frame, 6);
            Assert.Equal(new byte[] { 0xC5, 0xCD }, new[] { frame[6], frame[7] });
            Assert.True((bool)Call(modbus, "CheckCRC", frame, 6));

            // Changing a covered byte from 0x00 to 0x01 must make the stored CRC fail.
            frame[3] = 0x01;
            Assert.False((bool)Call(modbus, "CheckCRC", frame, 6));
        }

        [Fact]
        public void AsciiLrcIsTwoHexDigitsOfTheNegatedSum()
        {
            object ascii = Protocol("WMComms.ZenleDorAsciiProtocol.ZenleDorASCII");
            byte[] frame = { 0x02, (byte)'A', (byte)'0', (byte)'5', 0, 0, 0x03 };

            // The LRC covers the four bytes from STX through '5' and is written as two ASCII hex
            // characters into frame[4] and frame[5].
            Call(ascii, "CalcLRC", frame, 4);
            // 2 + 65 + 48 + 53 = 168, and 256 - 168 = 0x58
            Assert.Equal("58", new string(new[] { (char)frame[4], (char)frame[5] }));
            Assert.True((bool)Call(ascii, "CheckLRC", frame, 4));

            // Replacing '0' with '1' raises the sum by 1, so the stored "58" no longer matches.
            frame[2] = (byte)'1';
            Assert.False((bool)Call(ascii, "CheckLRC", frame, 4));

            // 2 + 65 + 48 + 53 + 88 = 256: the checksum is "00"
            byte[] even = { 0x02, (byte)'A', (byte)'0', (byte)'5', (byte)'X', 0, 0, 0x03 };
            Call(ascii, "CalcLRC", even, 5);
            Assert.Equal("00", new string(new[] { (char)even[5], (char)even[6] }));
        }

        [Fact]
        public void BinaryLrcCountsAnOddLastByte()
        {
            object binary = Protocol("WMComms.APBinary.ZenleDorBinary");
            byte[] frame = { 20, 82, 0, 21, 0 };

            // 20 + 82 + 0 + 21 = 123, and 256 - 123 = 133
            Assert.Equal((byte)133, (byte)Call(binary, "CalcBinaryLRC", frame, 4));
            // With length 2 the sum is 20 + 82 = 102, which gives 154.
            Assert.Equal((byte)(256 - 102), (byte)Call(binary, "CalcBinaryLRC", frame, 2));
            // Length 3 also adds frame[2], which is 0, so the result is the same 154 as with
            // length 2.
            Assert.Equal((byte)(256 - 102), (byte)Call(binary, "CalcBinaryLRC", frame, 3));
        }
    }
}
