/*
 * Sends fixed-length command buffers to a HID device to read and write a profile's sensor work
 * state and polling rate, and to reserve, upload and query macro data. Each method builds a zeroed
 * buffer of nCmdLength bytes, with a length at index 4, an ACK code at 5, a report ID at 6 and the
 * payload from 7. It then calls SetReport, waits up to nDelaymsBetweenSetGet milliseconds for the
 * shared IsSend flag to clear, and calls GetReport. Read commands use the matching write command's
 * report ID with its high bit set, as with 0x18 and 0x98. Macro commands also set byte 3 to 0x02
 * and use ACK 0x04, and they judge success by reply byte 1 being 0xA1.
 */
using System;
using System.Linq;
using System.Text;
using HidSharp;
using System.Threading;

namespace DriverLibrary
{
    public partial class XVIHIDLib
    {
        /// <summary>
        /// Writes one sensor work state byte for the given profile, using report ID 0x18 and the
        /// data at index 8.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetSensorWorkState(byte profileID, byte sensorWorkState)
        {
            byte[] setReport;
            byte[] OutputReport;

            setReport = new byte[nCmdLength];
            OutputReport = new byte[nCmdLength];

            setReport[4] = 3;  // Size
            setReport[5] = 0x01;  // ACK
            setReport[6] = 0x18;  // Report ID
            setReport[7] = profileID;  // Profile ID
            setReport[8] = sensorWorkState;  // Data

            SetReport(setReport, nCmdLength);

            // SpinUntil returns as soon as IsSend is false or once the timeout passes, whichever
            // comes first. It does not throw on timeout, so GetReport runs either way.
            SpinWait.SpinUntil(() => (IsSend == false), nDelaymsBetweenSetGet);

            GetReport(ref OutputReport, nCmdLength);
            SendCommandAndVerify(setReport, OutputReport);
        }

        /// <summary>
        /// Uses report ID 0x98 to read back the profile's sensor state from reply byte 8 and the
        /// 2.4G mode from reply byte 9, after both buffers have been passed to
        /// SendCommandAndVerify.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetSensorWorkState(byte profileID, ref byte sensorWorkState, ref byte mode2_4G)
        {
            byte[] setReport;
            byte[] OutputReport;

            setReport = new byte[nCmdLength];


            setReport[4] = 3;  // Size
            setReport[5] = 0x01; // ACK
            setReport[6] = 0x98; // Report ID
            setReport[7] = profileID; // Profile ID

            SetReport(setReport, nCmdLength);

            SpinWait.SpinUntil(() => (IsSend == false), nDelaymsBetweenSetGet);
            OutputReport = new byte[nCmdLength];

          
            GetReport(ref OutputReport, nCmdLength);
            SendCommandAndVerify(setReport, OutputReport);
            sensorWorkState = OutputReport[8];

            mode2_4G = OutputReport[9]; // 2.4G mode
          
        }




        /// <summary>
        /// Writes the polling rate with report ID 0x00. The reply is read into OutputReport, but
        /// this method does not check it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetPollingInfo(byte profileID, byte pollingRate)
        {
            byte[] setReport;
            byte[] OutputReport;

            setReport = new byte[nCmdLength];
            OutputReport = new byte[nCmdLength];

            setReport[4] = 0x2;  // Size
            setReport[5] = 0x01;  // ACK
            setReport[6] = 0x00;  // Report ID

            setReport[7] = profileID;  // Profile ID
            setReport[8] = pollingRate;  // Data

            SetReport(setReport, nCmdLength);

            SpinWait.SpinUntil(() => (IsSend == false), nDelaymsBetweenSetGet);

            GetReport(ref OutputReport, nCmdLength);
        }



        /// <summary>
        /// Reads the polling rate from reply byte 8, using report ID 0x80.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetPollingInfo(byte profileID, ref byte pollingRate)
        {

            byte[] setReport;
            byte[] OutputReport;

            setReport = new byte[nCmdLength];


            setReport[4] = 0x2;  // Size
            setReport[5] = 0x01;  // ACK
            setReport[6] = 0x80;  // Report ID
            setReport[7] = profileID;  // Profile ID

            SetReport(setReport, nCmdLength);
            SpinWait.SpinUntil(() => (IsSend == false), nDelaymsBetweenSetGet);

            OutputReport = new byte[nCmdLength];
            GetReport(ref OutputReport, nCmdLength);
            SendCommandAndVerify(setReport, OutputReport);

            pollingRate = OutputReport[8];  // Data
        }



        /// <summary>
        /// Reserves space for a macro by sending its ID and its 32-bit total size. Returns true
        /// only when reply status byte 1 is 0xA1.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool AllocateMacroDataSize(UInt16 macroID,UInt32 macroAllDataSize)
        {
            Byte[] setReport;
            Byte[] OutputReport;
            Byte[] arrayMacroID;
            Byte[] arrayMacroAllDataSize;
            int j;

            setReport = new byte[nCmdLength];
            OutputReport = new byte[nCmdLength];

            setReport[3] = 0x02;
            setReport[4] = 6;  // Size
            setReport[5] = 0x04;  // ACK
            setReport[6] = 0x1;  // Report ID

            arrayMacroID = BitConverter.GetBytes(macroID);
            // BitConverter follows host byte order, so on little-endian hosts index 1 is the high
            // byte. For example, macroID 0x0102 fills indices 7 and 8 with 0x01 and 0x02.
            setReport[7] = arrayMacroID[1];  // Macro ID
            setReport[8] = arrayMacroID[0];  // Macro ID


            // Reversing the little-endian bytes sends the size high byte first. For example,
            // 0x00001234 becomes 00 00 12 34 at indices 9 to 12.
            arrayMacroAllDataSize = BitConverter.GetBytes(macroAllDataSize).Reverse().ToArray();
            for (j = 0; j < arrayMacroAllDataSize.Length; j++)
            {
                setReport[9 + j] = arrayMacroAllDataSize[j];  // Macro data size
            }

            SetReport(setReport, nCmdLength);
            SpinWait.SpinUntil(() => (IsSend == false), nDelaymsBetweenSetGet);



            GetReport(ref OutputReport, nCmdLength);
            SendCommandAndVerify(setReport, OutputReport);

            if (OutputReport[1] == 0xA1)
                return true;
            else
                return false;
        }




        /// <summary>
        /// Uploads one chunk of macro data at an offset within the macro. Returns true once a reply
        /// status of 0xA1 is seen, either straight away or within the retry rounds below.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool SetMacroData(UInt16 macroID, UInt32 macroDataOffsetAddress, Byte size, byte[] macroDataOffset)
        {
            Byte[] setReport;
            Byte[] OutputReport;
            Byte[] arrayMacroID;
            Byte[] arrayMacroDataOffsetAddress;
            int i, j, k;

            setReport = new byte[nCmdLength];
            OutputReport = new byte[nCmdLength];

            setReport[3] = 0x02;
            setReport[5] = 0x04;  // ACK
            setReport[6] = 0x3;  // Report ID

            //  ushort macroID
            arrayMacroID = BitConverter.GetBytes(macroID);
            setReport[7] = arrayMacroID[1];
            setReport[8] = arrayMacroID[0];

            // UInt32 macroDataOffsetAddress
            arrayMacroDataOffsetAddress = BitConverter.GetBytes(macroDataOffsetAddress).Reverse().ToArray();
            // The offset is laid out like the total size in AllocateMacroDataSize: four bytes,
            // high byte first, at indices 9 to 12.
            for (j = 0; j < arrayMacroDataOffsetAddress.Length; j++)
            {
                setReport[9 + j] = arrayMacroDataOffsetAddress[j];
            }

            setReport[13] = size;  // Size

            // Copies the whole of macroDataOffset from index 14, not just size bytes. So 14 plus
            // its length must not exceed nCmdLength, or an IndexOutOfRangeException is thrown.
            for (k = 0; k < macroDataOffset.Length; k++)
            {
                setReport[14 + k] = macroDataOffset[k];  // Macro data
            }

            // The 7 counts the two ID bytes, the four offset bytes and the size byte at index 13.
            // For example, a size of 20 gives a length of 27.
            setReport[4] = (Byte)(7 + size);  // Size

            SetReport(setReport, nCmdLength);
            SpinWait.SpinUntil(() => (IsSend == false), nDelaymsBetweenSetGet);
            GetReport(ref OutputReport, nCmdLength);

            // Recovery runs at most ten rounds and stops as soon as byte 1 reads 0xA1. Each round
            // picks its branch from the latest status value.
            if (OutputReport[1] != 0xA1)
            {
                for (i = 0; i < 10; i++)
                {
                    // A status above 0xA1 waits up to 200 ms and clears the buffer, so an old
                    // status is not read again. It then resends the same chunk and reads the reply
                    // once more.
                    if (OutputReport[1] > 0xA1)
                    {
                        SpinWait.SpinUntil(() => (IsSend == false), 200);
                        Array.Clear(OutputReport, 0, OutputReport.Length);
                        SetReport(setReport, nCmdLength);
                        SpinWait.SpinUntil(() => (IsSend == false), 200);
                        GetReport(ref OutputReport, nCmdLength);

                        if (OutputReport[1] == 0xA1)
                            break;
                    }
                    else if (OutputReport[1] < 0xA1)
                    {
                        // A status below 0xA1 first rereads the reply up to ten times without
                        // resending. If the status is still not 0xA1, it resends once, the same
                        // way as the branch above. One round can therefore make up to eleven reads
                        // but only one send.
                        for (k = 0; k < 10 && OutputReport[1] != 0xA1; k++)
                        {
                            SpinWait.SpinUntil(() => (IsSend == false), 200);
                            Array.Clear(OutputReport, 0, OutputReport.Length);
                            GetReport(ref OutputReport, nCmdLength);
                        }

                        if (OutputReport[1] == 0xA1)
                            break;

                        SpinWait.SpinUntil(() => (IsSend == false), 200);
                        Array.Clear(OutputReport, 0, OutputReport.Length);
                        SetReport(setReport, nCmdLength);
                        SpinWait.SpinUntil(() => (IsSend == false), 200);
                        GetReport(ref OutputReport, nCmdLength);

                        if (OutputReport[1] == 0xA1)
                            break;
                    }
                }
            }

            // The last status read decides the result, so a failure after all rounds returns
            // false.
            if (OutputReport[1] == 0xA1)
                return true;
            else
                return false;
        }



        /// <summary>
        /// Queries a macro's stored size with report ID 0x81. The reply status is not checked here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetMacroDataSize(UInt16 macroID, ref Byte[] arrayPayload)
        {
            Byte[] setReport;
            Byte[] OutputReport;
            Byte[] arrayMacroID;

            setReport = new byte[nCmdLength];
            OutputReport = new byte[nCmdLength];

            setReport[3] = 0x02;
            setReport[4] = 6;  // Size
            setReport[5] = 0x04;  // ACK
            setReport[6] = 0x81;  // Report ID

            arrayMacroID = BitConverter.GetBytes(macroID);
            setReport[7] = arrayMacroID[1];  // Macro ID
            setReport[8] = arrayMacroID[0];  // Macro ID


            SetReport(setReport, nCmdLength);
            SpinWait.SpinUntil(() => (IsSend == false), nDelaymsBetweenSetGet);

            GetReport(ref OutputReport, nCmdLength);

            // Copies reply bytes 9 to 12 unchanged into arrayPayload indices 2 to 5. arrayPayload
            // must hold at least six bytes, or BlockCopy throws an ArgumentException.
            System.Buffer.BlockCopy(OutputReport, 9, arrayPayload, 2, 4);  // 2 ~ 5
        }
    }
}
