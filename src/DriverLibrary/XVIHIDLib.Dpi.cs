/*
 * Reads and writes a device's button-switch flag, DPI settings and DPI stage colors through report
 * exchanges. Every method fills a fresh nCmdLength-byte request with wIndex in bytes 4 and 5, a
 * command code in byte 6, usually the profile in byte 7 and payload from byte 8. It then sends the
 * request with SetReport, waits nDelaymsBetweenSetGet milliseconds and fetches the reply with
 * GetReport. Each read command uses its matching write code plus 128, for example 35 and 163, or 2
 * and 130. Some methods also pass both buffers to SendCommandAndVerify, and the read methods take
 * their results from fixed offsets in the reply.
 */
using System;
using HidSharp;
using System.Text;
using System.Threading;
using System.Runtime.CompilerServices;

namespace DriverLibrary
{
    public partial class XVIHIDLib
    {
        #region  Button+ DPI+ LED+ProductInfo


        /// <summary>
        /// NoInlining keeps the JIT from folding this method into its callers, so each command runs
        /// in its own call frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetButtonSwitchEnable(byte profileID, ref byte Enable)
        {
            byte[] inbuffer=null;
            byte[] outBuffer=null;

            inbuffer = new byte[nCmdLength];
            outBuffer = new byte[nCmdLength];

            // In these commands wIndex Low equals the number of bytes the write form fills from
            // index 7 on, here the profile and the flag, and the read form sends the same value.
            inbuffer[4] = 2; // wIndex Low
            inbuffer[5] = 0; // wIndex High
            inbuffer[6] = 35;
            inbuffer[7] = profileID;
            inbuffer[8] = Enable;
            SetReport(inbuffer, nCmdLength);

            {
                // The predicate never returns true, so SpinUntil always waits the full
                // nDelaymsBetweenSetGet milliseconds and blocks the calling thread before the
                // reply is fetched.
                SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);
                // The reply is read into outBuffer but this method does not examine it.
                GetReport(ref outBuffer, nCmdLength);
            }
        }
        

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetButtonSwitchEnable(byte profileID, ref byte Enable)
        {
            byte[] inbuffer=null;
            byte[] outBuffer=null;

            inbuffer = new byte[nCmdLength];
            outBuffer = new byte[nCmdLength];
            inbuffer[4] = 2; // wIndex Low
            inbuffer[5] = 0; // wIndex High
            inbuffer[6] = 163;
            inbuffer[7] = profileID;
            SetReport(inbuffer, nCmdLength);
            {
                SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);

                GetReport(ref outBuffer, nCmdLength);
                // The flag is read from reply byte 8, the same slot SetButtonSwitchEnable writes
                // it to.
                Enable = outBuffer[8];
            }
        }
        

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetDPISpecial(byte profileID, ref byte Enable, byte Stage)
        {
            byte[] inbuffer=null;
            byte[] outBuffer=null;

            inbuffer = new byte[nCmdLength];
            outBuffer = new byte[nCmdLength];
            inbuffer[4] = 7; // wIndex Low
            inbuffer[5] = 1; // wIndex High
            inbuffer[6] = 151;
            inbuffer[7] = profileID;
            // The stage goes in byte 13, where SetDPISpecial also places it, so the query names
            // which stage is meant.
            inbuffer[13] = Stage;
            SetReport(inbuffer, nCmdLength);

            SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);
            GetReport(ref outBuffer, nCmdLength);
            // Only the flag in byte 12 is returned; the X and Y values that SetDPISpecial puts in
            // bytes 8 to 11 are not read back.
            Enable = outBuffer[12];
        }
        

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDPISpecial(byte profileID, UInt16 dpiX, UInt16 dpiY, byte Enable, byte Stage)
        {
            byte[] inbuffer=null;
            byte[] outBuffer=null;
            byte[] dpiX_arr=null;
            byte[] dpiY_arr=null;

            inbuffer = new byte[nCmdLength];
            outBuffer = new byte[nCmdLength];
            // BitConverter yields bytes in machine order, and on little-endian systems index 1 is
            // the high byte.
            dpiX_arr = BitConverter.GetBytes(dpiX);
            dpiY_arr = BitConverter.GetBytes(dpiY);

            inbuffer[4] = 7; // wIndex Low
            inbuffer[5] = 1; // wIndex High
            inbuffer[6] = 23;
            inbuffer[7] = profileID;
            // Each value goes out high byte first: a dpiX of 1600 (0x0640) puts 0x06 in byte 8 and
            // 0x40 in byte 9.
            inbuffer[8] = dpiX_arr[1];
            inbuffer[9] = dpiX_arr[0];
            inbuffer[10] = dpiY_arr[1];
            inbuffer[11] = dpiY_arr[0];
            inbuffer[12] = Enable;
            inbuffer[13] = Stage;
            SetReport(inbuffer, nCmdLength);

            {
                SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);
                GetReport(ref outBuffer, nCmdLength);
            }
        }
        

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDPIXYStatus(byte profileID, byte enable)
        {
            byte[] inbuffer=null;
            byte[] outBuffer=null;

            inbuffer = new byte[nCmdLength];
            outBuffer = new byte[nCmdLength];
            inbuffer[4] = 2; // wIndex Low
            inbuffer[5] = 1; // wIndex High
            inbuffer[6] = 13;
            inbuffer[7] = profileID;
            inbuffer[8] = enable;
            SetReport(inbuffer, nCmdLength);

            
            {
                SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);
                GetReport(ref outBuffer, nCmdLength);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetDPIXYStatus(byte profileID, ref byte enable)
        {
            byte[] inbuffer=null;
            byte[] dst_data=null;

            inbuffer = new byte[nCmdLength];
            dst_data = new byte[nCmdLength];
            inbuffer[4] = 2; // wIndex Low
            inbuffer[5] = 1; // wIndex High
            inbuffer[6] = 141;
            inbuffer[7] = profileID;
            SetReport(inbuffer, nCmdLength);

            
            {
                SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);
                GetReport(ref dst_data, nCmdLength);

                // The status is read from reply byte 8, the slot SetDPIXYStatus writes enable to.
                enable = dst_data[8];
            }
        }
        

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetActiveDPI(byte profileID, ref byte activeStage)
        {
            byte[] inbuffer=null;
            byte[] outBuffer=null;

            inbuffer = new byte[nCmdLength];
            outBuffer = new byte[nCmdLength];

            inbuffer[4] = 2; // wIndex Low
            inbuffer[5] = 1; // wIndex High
            inbuffer[6] = 130;
            inbuffer[7] = profileID;
            SetReport(inbuffer, nCmdLength);

            SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);
            GetReport(ref outBuffer, nCmdLength);
            // The stage is taken from byte 8 only after SendCommandAndVerify returns, so whatever
            // that call does with the two buffers happens first.
            SendCommandAndVerify(inbuffer, outBuffer);
            activeStage = outBuffer[8];
        }
        

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetActiveDPI(byte profileID, byte activeStage)
        {
            byte[] inbuffer=null;
            byte[] outBuffer=null;

            inbuffer = new byte[nCmdLength];
            outBuffer = new byte[nCmdLength];

            inbuffer[4] = 2; // wIndex Low
            inbuffer[5] = 1; // wIndex High
            inbuffer[6] = 2;
            inbuffer[7] = profileID;
            inbuffer[8] = activeStage;
            SetReport(inbuffer, nCmdLength);

            
            {
                SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);
                GetReport(ref outBuffer, nCmdLength);

                // Unlike SetDPIXYStatus, this write passes the request and the reply to
                // SendCommandAndVerify.
                SendCommandAndVerify(inbuffer, outBuffer);
            }
        }
        

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDPIStageInfo(byte[] dataP, int dataPSize)
        {
            byte[] inbuffer=null;
            byte[] outBuffer=null;

            inbuffer = new byte[nCmdLength];
            outBuffer = new byte[nCmdLength];

            inbuffer[5] = 1; // wIndex High
            inbuffer[6] = 1;
            // dataP supplies everything from index 7 on: dataP[0] goes to byte 7, dataP[1] to byte
            // 8 and the rest from byte 9. dataP needs at least two bytes, and 7 + dataP.Length
            // must not exceed nCmdLength, or Array.Copy throws.
            inbuffer[7] = dataP[0];
            inbuffer[8] = dataP[1];
            Array.Copy(dataP, 2, inbuffer, 9, dataP.Length - 2);
            // wIndex Low is fixed at 26 whatever the length of dataP.
            inbuffer[4] = 26; // wIndex Low
            SetReport(inbuffer, nCmdLength);
            
            {
                SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);
                GetReport(ref outBuffer, nCmdLength);

                SendCommandAndVerify(inbuffer, outBuffer);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDPIStageColors(byte profileID, byte[] Colors)
        {
            byte[] inbuffer=null;
            int Loop = 0;
            byte[] outBuffer=null;
            int Count = 0;

            // Colors.Length decides how many bytes are written from byte 8 on, so 8 +
            // Colors.Length must not exceed nCmdLength or the loop throws.
            Count = Colors.Length;
            inbuffer = new byte[nCmdLength];
            outBuffer = new byte[nCmdLength];
            inbuffer[4] = 2; // wIndex Low
            inbuffer[5] = 2; // wIndex High
            inbuffer[6] = 1;
            inbuffer[7] = profileID;

            for (Loop = 0; Loop < Count; Loop++)
            {
                inbuffer[8 + Loop] = Colors[Loop];
            }

            // The 2 set above is replaced by the payload size plus one for the profile byte: nine
            // color bytes, for three stages of three, give 10.
            inbuffer[4] = (Byte)(Count + 1);
            SetReport(inbuffer, nCmdLength);
            {
                SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);
                GetReport(ref outBuffer, nCmdLength);

                SendCommandAndVerify(inbuffer, outBuffer);
            }
        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetDPIStageColors(byte profileID, byte stageNum, ref byte[] Colors)
        {
            byte[] inbuffer=null;
            byte[] outBuffer=null;

            inbuffer = new byte[nCmdLength];
            outBuffer = new byte[nCmdLength];
            inbuffer[5] = 2; // wIndex High
            inbuffer[6] = 129;
            inbuffer[7] = profileID;
            // Three bytes per stage plus one for the profile: a stageNum of 4 gives 13. The cast
            // keeps only the low 8 bits, so a stageNum above 84 wraps.
            inbuffer[4] = (Byte)(stageNum * 3 + 1); // wIndex Low
            SetReport(inbuffer, nCmdLength);

            {
                SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);
                GetReport(ref outBuffer, nCmdLength);

                SendCommandAndVerify(inbuffer, outBuffer);

                // Colors must already hold at least stageNum * 3 bytes: for a stageNum of 4, reply
                // bytes 8 to 19 fill Colors[0] to Colors[11].
                Array.Copy(outBuffer, 8, Colors, 0, stageNum * 3);
            }
        }
        #endregion
    }
}
