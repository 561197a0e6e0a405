/*
 * Builds fixed-length command reports for a HID device and trades each one for a reply through
 * SetReport and GetReport. Most methods fill a fresh nCmdLength buffer with a command code at byte
 * 6 and a profile number at byte 7, with arguments from byte 8 on. Each then sends the buffer,
 * waits nDelaymsBetweenSetGet milliseconds, and reads a reply of the same length. Getters take
 * their result from fixed reply offsets, and most setters ignore the reply. GetDPIStageInfo chains
 * two of these exchanges, and the order send, wait, read is kept inside every call.
 */
using System;
using System.Threading;
using System.Runtime.CompilerServices;

namespace DriverLibrary
{
    public partial class XVIHIDLib
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] GetButton(byte profileID, byte buttonID, byte functionID, byte[] dataP, byte dataPSize)
        {
            byte[] ReportBuf;
            byte[] InfoBuffer;
            int idx;

            // A new array starts all zero, so every byte the method does not set, including bytes
            // 0 to 2, is sent as 0.
            ReportBuf = new byte[nCmdLength];

            // Only GetButton sets byte 3, and it sends 128 at byte 6 where SetButton sends 0;
            // these two bytes are all that tell the two button requests apart.
            ReportBuf[3] = 2;
            ReportBuf[9] = 0;
            ReportBuf[10] = functionID;
            ReportBuf[11] = dataPSize;
            // dataP must hold at least dataPSize bytes, and 12 + dataPSize must not exceed
            // nCmdLength, or an IndexOutOfRangeException is thrown before anything is sent.
            for (idx = 0; idx < dataPSize; idx++)
                ReportBuf[12 + idx] = dataP[idx];
            // Equals the count of bytes from index 7 through the last data byte: with dataPSize 4,
            // bytes 7 to 15 give 9. A dataPSize above 250 wraps when cast to byte.
            ReportBuf[4] = (byte)(5 + dataPSize);
            ReportBuf[5] = 3;
            ReportBuf[6] = 128;
            ReportBuf[7] = profileID;
            ReportBuf[8] = buttonID;

            SetReport(ReportBuf, nCmdLength);
            // SpinUntil with a predicate that never turns true just runs out its timeout, so the
            // device gets nDelaymsBetweenSetGet milliseconds before the reply is read.
            SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);

            InfoBuffer = new byte[nCmdLength];

            GetReport(ref InfoBuffer, nCmdLength);

            // The raw reply is returned without decoding; callers pick out the fields they need.
            return InfoBuffer;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetButton(byte profileID, byte buttonID, byte functionID, byte[] dataP, byte dataPSize)
        {
            byte[] ReportBuf;
            byte[] InfoBuffer;
            int idx;

            ReportBuf = new byte[nCmdLength];

            ReportBuf[9] = 0;
            ReportBuf[10] = functionID;
            ReportBuf[11] = dataPSize;
            for (idx = 0; idx < dataPSize; idx++)
                ReportBuf[12 + idx] = dataP[idx];

            ReportBuf[4] = (byte)(5 + dataPSize);
            ReportBuf[5] = 3;
            ReportBuf[6] = 0;
            ReportBuf[7] = profileID;
            ReportBuf[8] = buttonID;

            SetReport(ReportBuf, nCmdLength);
            SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);

            InfoBuffer = new byte[nCmdLength];

            // The reply is read but dropped, so the caller gets no status from this request.
            GetReport(ref InfoBuffer, nCmdLength);

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MySleep(int ms)
        {
            // Uses the same never-true predicate, so the call blocks for the full ms milliseconds.
            SpinWait.SpinUntil(() => false, ms);
        }

        // Get DPI Info
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] GetDPIStageInfo(byte profileID, byte stageNum, ref byte activeStage)
        {
            byte[] ReportBuf;
            byte[] RecvBuf;
            byte[] InfoBuffer;

            ReportBuf = new byte[nCmdLength];
            RecvBuf = new byte[nCmdLength];
            InfoBuffer = new byte[nCmdLength];

            ReportBuf[4] = 10;
            ReportBuf[5] = 1;
            ReportBuf[6] = 129;
            ReportBuf[7] = profileID;
            ReportBuf[8] = stageNum;

            SetReport(ReportBuf, nCmdLength);
            SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);

            GetReport(ref RecvBuf, nCmdLength);
            SendCommandAndVerify(ReportBuf, RecvBuf);
            // The first reply is copied out here because RecvBuf is cleared and reused for the
            // second request; without this copy InfoBuffer would end up holding the active-stage
            // reply.
            System.Buffer.BlockCopy(RecvBuf, 0, InfoBuffer, 0, nCmdLength);

            // Active stage request
            Array.Clear(ReportBuf, 0, nCmdLength);
            Array.Clear(RecvBuf, 0, nCmdLength);
            ReportBuf[4] = 2;
            ReportBuf[5] = 1;
            ReportBuf[6] = 130;
            ReportBuf[7] = profileID;

            SetReport(ReportBuf, nCmdLength);
            SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);

            // Reply
            GetReport(ref RecvBuf, nCmdLength);
            SendCommandAndVerify(ReportBuf, RecvBuf);
            // activeStage comes from byte 8 of the second reply, while the returned array holds
            // only the first reply.
            activeStage = RecvBuf[8];

            return InfoBuffer;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte GetLOD(byte profileID)
        {
            byte[] ReportBuf;
            byte[] RecvBuf;

            ReportBuf = new byte[nCmdLength];

            ReportBuf[4] = 2;
            ReportBuf[5] = 1;
            // GetLOD and GetDebounceTime both send code 136 for a profile. Their requests differ
            // only at byte 5, which is 1 here and 0 in GetDebounceTime.
            ReportBuf[6] = 136;
            ReportBuf[7] = profileID;

            SetReport(ReportBuf, nCmdLength);
            SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);

            RecvBuf = new byte[nCmdLength];

            GetReport(ref RecvBuf, nCmdLength);

            return RecvBuf[8];

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetLOD(byte profileID, ref byte lod)
        {
            byte[] ReportBuf;
            byte[] RecvBuf = new byte[nCmdLength];

            ReportBuf = new byte[nCmdLength];

            ReportBuf[4] = 2;
            ReportBuf[5] = 1;
            ReportBuf[6] = 8;
            ReportBuf[7] = profileID;
            // SetLOD and SetDebounceTime both send code 8 with the value at byte 8, and byte 5
            // again is the only difference.
            ReportBuf[8] = lod;

            SetReport(ReportBuf, nCmdLength);
            SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);

            RecvBuf = new byte[nCmdLength];
            GetReport(ref RecvBuf, nCmdLength);

            // Returns true whatever the reply holds, and lod is passed by ref but never written.
            return true;

        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetDebounceTime(byte profileID, ref byte debounceTime)
        {
            byte[] ReportBuf;
            byte[] RecvBuf = new byte[nCmdLength];

            ReportBuf = new byte[nCmdLength];

            ReportBuf[4] = 2;
            ReportBuf[6] = 136;
            ReportBuf[7] = profileID;

            SetReport(ReportBuf, nCmdLength);
            SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);

            RecvBuf = new byte[nCmdLength];
            GetReport(ref RecvBuf, nCmdLength);
            SendCommandAndVerify(ReportBuf, RecvBuf);

            // The value is taken from byte 8 of the reply after SendCommandAndVerify has been
            // given both buffers.
            debounceTime = RecvBuf[8];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDebounceTime(byte profileID, byte debounceTime)
        {
            byte[] ReportBuf;
            byte[] RecvBuf = new byte[nCmdLength];

            ReportBuf = new byte[nCmdLength];

            ReportBuf[4] = 2;
            ReportBuf[6] = 8;
            ReportBuf[7] = profileID;
            ReportBuf[8] = debounceTime;

            SetReport(ReportBuf, nCmdLength);
            SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);

            RecvBuf = new byte[nCmdLength];
            GetReport(ref RecvBuf, nCmdLength);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public ushort GetSleepTime(byte profileID)
        {
            byte[] ReportBuf;
            byte[] RecvBuf = new byte[nCmdLength];

            ReportBuf = new byte[nCmdLength];

            ReportBuf[4] = 3;
            ReportBuf[6] = 135;
            ReportBuf[7] = profileID;

            SetReport(ReportBuf, nCmdLength);
            SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);

            RecvBuf = new byte[nCmdLength];
            GetReport(ref RecvBuf, nCmdLength);
            ExchangeReport(ReportBuf, RecvBuf);

            // The value is decoded high byte first: reply bytes 0x01 and 0x2C give 300.
            return (ushort)((RecvBuf[8] << 8) + RecvBuf[9]);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetSleepTime(byte profileID, ref ushort sleepTime)
        {
            byte[] ReportBuf;
            byte[] RecvBuf;
            byte[] sleepByte;

            ReportBuf = new byte[nCmdLength];
            RecvBuf = new byte[nCmdLength];
            // BitConverter follows the machine's byte order. On a little-endian machine 300
            // becomes {0x2C, 0x01}, so bytes 8 and 9 get 0x01 and 0x2C, the order GetSleepTime
            // decodes.
            sleepByte = BitConverter.GetBytes(sleepTime);

            ReportBuf[4] = 3;
            ReportBuf[6] = 7;
            ReportBuf[7] = profileID;
            ReportBuf[8] = sleepByte[1];
            ReportBuf[9] = sleepByte[0];

            SetReport(ReportBuf, nCmdLength);
            SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);

            GetReport(ref RecvBuf, nCmdLength);

            // Always reports success; the reply is read but not checked.
            return true;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte GetProfileID()
        {
            byte[] ReportBuf;
            byte[] RecvBuf;

            ReportBuf = new byte[nCmdLength];

            ReportBuf[4] = 1;
            // This request carries no profile byte, only the length at byte 4 and the command
            // code.
            ReportBuf[6] = 133;

            SetReport(ReportBuf, nCmdLength);
            SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);

            RecvBuf = new byte[nCmdLength];
            GetReport(ref RecvBuf, nCmdLength);
            SendCommandAndVerify(ReportBuf, RecvBuf);

            // The current profile is read from byte 7 of the reply, not byte 8 as in the other
            // getters.
            return RecvBuf[7]; // return profileID
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetProfileID(ref byte profileID)
        {
            byte[] ReportBuf;
            byte[] RecvBuf = new byte[nCmdLength];

            ReportBuf = new byte[nCmdLength];

            ReportBuf[4] = 1;
            ReportBuf[6] = 5;
            ReportBuf[7] = profileID;

            SetReport(ReportBuf, nCmdLength);
            SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);

            GetReport(ref RecvBuf, nCmdLength);

            // profileID is overwritten with reply byte 7 before the status check, so the caller
            // sees the echoed value even when false is returned.
            profileID = RecvBuf[7];
            // Any reply whose byte 1 holds a value other than 161 makes the method return false.
            if (RecvBuf[1] != 161)
                return false;

            return true;

        }
    }
}
