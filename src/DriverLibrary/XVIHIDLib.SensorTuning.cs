/*
 * Reads and writes per-profile device settings (angle tune, angle snap, ripple control, motion
 * sync, a pair of button values, and scroll speed and direction) through fixed-length HID reports.
 * Every method builds fresh send and receive buffers and puts a three-byte command code at offsets
 * 4 to 6, the profile ID at offset 7 and any values from offset 8. It then calls SetReport,
 * busy-waits nDelaymsBetweenSetGet milliseconds and calls GetReport. Each getter uses its setter's
 * byte 6 with the top bit set, for example 0x14 to set and 0x94 to get the angle tune, and reads
 * its results from offsets 8 and 9 of the reply. Setters also read a reply but ignore its
 * contents.
 */
using HidSharp;
using System.Threading;
using System.Runtime.CompilerServices;

namespace DriverLibrary
{
    public partial class XVIHIDLib
    {
        /// <summary>
        /// Returns the angle tune stored for profileID, taken from offset 8 of the reply; this is
        /// the only method here that also passes both buffers to ExchangeReport after the read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte GetAngleTune(byte profileID)
        {
            // Both buffers are nCmdLength bytes long and start zeroed, so bytes 0 to 3 and every
            // byte past the payload are sent as zero.
            byte[] bSendBuf = new byte[nCmdLength];
            byte[] bRecvBuf = new byte[nCmdLength];

            byte angle=0;

            {
                // Offsets 4 to 6 hold the command code (0x02, 0x01, 0x94) and offset 7 selects the
                // profile; a read sends no payload.
                bSendBuf[4] = 0x02;
                bSendBuf[5] = 0x01;
                bSendBuf[6] = 0x94;
                bSendBuf[7] = profileID;
                SetReport(bSendBuf, nCmdLength);

                // waiting slave device handling time.
                SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);

                // SpinUntil with a condition that never becomes true always runs for its full
                // timeout, so this read happens only after that many milliseconds of busy-waiting
                // on the calling thread.
                GetReport(ref bRecvBuf, nCmdLength);

                ExchangeReport(bSendBuf, bRecvBuf);
                // The tune value is the first payload byte, right after the echoed command and
                // profile bytes.
                angle = bRecvBuf[8];
                if (angle > 30)
                    angle = (byte)(angle - 256);
            }
            return angle;
        }
        /// <summary>
        /// Writes the angle tune for profileID with command code 0x02, 0x01, 0x14; the value goes
        /// at offset 8, and the reply is read to finish the exchange but is not checked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetAngleTune(byte profileID, byte angle)
        {
            byte[] bSendBuf = new byte[nCmdLength];
            byte[] bRecvBuf = new byte[nCmdLength];

            if(angle<=0)
                angle = (byte)(255-AbsShort(angle)+1);
            
            {
                bSendBuf[4] = 0x02;
                bSendBuf[5] = 0x01;
                bSendBuf[6] = 0x14;
                bSendBuf[7] = profileID;
                bSendBuf[8] = angle;
                SetReport(bSendBuf, nCmdLength);

                // waiting slave device handling time.
                SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);

                GetReport(ref bRecvBuf, nCmdLength);
            }
        }
        /// <summary>
        /// Sets the angle snap flag for profileID with byte 6 at 0x04; enable is sent unchanged at
        /// offset 8, with no range check here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetAngleSnap(byte profileID, byte enable)
        {
            byte[] bSendBuf = new byte[nCmdLength];
            byte[] bRecvBuf = new byte[nCmdLength];
            {
                bSendBuf[4] = 0x02;
                bSendBuf[5] = 0x01;
                bSendBuf[6] = 0x04;
                bSendBuf[7] = profileID;
                bSendBuf[8] = enable;
                SetReport(bSendBuf, nCmdLength);

                // waiting slave device handling time.
                SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);

                GetReport(ref bRecvBuf, nCmdLength);
            }
        }
        /// <summary>
        /// Reads the angle snap flag with code 0x84, the set code 0x04 with its top bit set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetAngleSnap(byte profileID, ref byte enable)
        {
            byte[] bSendBuf = new byte[nCmdLength];
            byte[] bRecvBuf = new byte[nCmdLength];
            {
                bSendBuf[4] = 0x02;
                bSendBuf[5] = 0x01;
                bSendBuf[6] = 0x84;
                bSendBuf[7] = profileID;
                SetReport(bSendBuf, nCmdLength);

                // waiting slave device handling time.
                SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);

                GetReport(ref bRecvBuf, nCmdLength);

                // The caller's variable is overwritten with whatever byte GetReport left at offset
                // 8 of the receive buffer.
                enable = bRecvBuf[8];
            }
        }
        /// <summary>
        /// Sets ripple control for profileID with byte 6 at 0x0a and the enable byte at offset 8.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetRippleControl(byte profileID, byte enable)
        {
            byte[] bSendBuf = new byte[nCmdLength];
            byte[] bRecvBuf = new byte[nCmdLength];

            {
                bSendBuf[4] = 0x02;
                bSendBuf[5] = 0x01;
                bSendBuf[6] = 0x0a;
                bSendBuf[7] = profileID;
                bSendBuf[8] = enable;
                SetReport(bSendBuf, nCmdLength);

                // waiting slave device handling time.
                SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);

                GetReport(ref bRecvBuf, nCmdLength);
            }
        }
        /// <summary>
        /// Reads ripple control with code 0x8a and copies offset 8 of the reply into enable.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetRippleControl(byte profileID, ref byte enable)
        {
            byte[] bSendBuf = new byte[nCmdLength];
            byte[] bRecvBuf = new byte[nCmdLength];
            {
                bSendBuf[4] = 0x02;
                bSendBuf[5] = 0x01;
                bSendBuf[6] = 0x8a;
                bSendBuf[7] = profileID;
                SetReport(bSendBuf, nCmdLength);

                // waiting slave device handling time.
                SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);

                GetReport(ref bRecvBuf, nCmdLength);

                enable = bRecvBuf[8];
            }
        }
        /// <summary>
        /// Sets motion sync for profileID with byte 6 at 0x09 and the enable byte at offset 8.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetMotionSync(byte profileID, byte enable)
        {
            byte[] bSendBuf = new byte[nCmdLength];
            byte[] bRecvBuf = new byte[nCmdLength];

            {
                bSendBuf[4] = 0x02;
                bSendBuf[5] = 0x01;
                bSendBuf[6] = 0x09;
                bSendBuf[7] = profileID;
                bSendBuf[8] = enable;
                SetReport(bSendBuf, nCmdLength);

                // waiting slave device handling time.
                SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);

                GetReport(ref bRecvBuf, nCmdLength);
            }
        }
        /// <summary>
        /// Reads motion sync with code 0x89, again the set code plus 0x80.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetMotionSync(byte profileID, ref byte enable)
        {
            byte[] bSendBuf = new byte[nCmdLength];
            byte[] bRecvBuf = new byte[nCmdLength];
            {
                bSendBuf[4] = 0x02;
                bSendBuf[5] = 0x01;
                bSendBuf[6] = 0x89;
                bSendBuf[7] = profileID;
                SetReport(bSendBuf, nCmdLength);

                // waiting slave device handling time.
                SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);

                GetReport(ref bRecvBuf, nCmdLength);

                enable = bRecvBuf[8];
            }
        }
        /// <summary>
        /// Sends two values in one report, left at offset 8 and right at offset 9, so both must be
        /// supplied even when only one changes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetBtnSPDTState(byte profileID, byte left, byte right)
        {
            byte[] bSendBuf = new byte[nCmdLength];
            byte[] bRecvBuf = new byte[nCmdLength];
            {
                // Bytes 4 and 5 here are 0x03, 0x03 rather than the 0x02, 0x01 used by the sensor
                // commands above, while byte 6 keeps the same rule: 0x03 to set and 0x83 to get.
                bSendBuf[4] = 0x03;
                bSendBuf[5] = 0x03;
                bSendBuf[6] = 0x03;
                bSendBuf[7] = profileID;
                bSendBuf[8] = left;
                bSendBuf[9] = right;
                SetReport(bSendBuf, nCmdLength);

                // waiting slave device handling time.
                SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);

                GetReport(ref bRecvBuf, nCmdLength);
            }
        }
        /// <summary>
        /// Reads both button values with code 0x83, taking left from offset 8 and right from offset
        /// 9 of the reply.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetBtnSPDTState(byte profileID, ref byte left, ref byte right)
        {
            byte[] bSendBuf = new byte[nCmdLength];
            byte[] bRecvBuf = new byte[nCmdLength];

            {
                bSendBuf[4] = 0x03;
                bSendBuf[5] = 0x03;
                bSendBuf[6] = 0x83;
                bSendBuf[7] = profileID;
                SetReport(bSendBuf, nCmdLength);

                // waiting slave device handling time.
                SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);

                GetReport(ref bRecvBuf, nCmdLength);

                left = bRecvBuf[8];
                right = bRecvBuf[9];
            }
        }
        /// <summary>
        /// Writes scroll speed at offset 8 and direction at offset 9 under code 0x03, 0x00, 0x22;
        /// speed and dir are passed by ref but only read, so the caller's variables keep their
        /// values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetScrollDirectionSpeed(byte profileID, ref byte speed, ref byte dir)
        {
            byte[] bSendBuf = new byte[nCmdLength];
            byte[] bRecvBuf = new byte[nCmdLength];

            {
                bSendBuf[4] = 0x03;
                bSendBuf[5] = 0x00;
                bSendBuf[6] = 0x22;
                bSendBuf[7] = profileID;
                bSendBuf[8] = speed;
                bSendBuf[9] = dir;
                SetReport(bSendBuf, nCmdLength);

                // waiting slave device handling time.
                SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);

                GetReport(ref bRecvBuf, nCmdLength);
            }
        }
        /// <summary>
        /// Reads scroll speed and direction with code 0xa2, which is 0x22 plus 0x80; both ref
        /// arguments are overwritten from offsets 8 and 9 of the reply.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetScrollDirectionSpeed(byte profileID, ref byte speed, ref byte dir)
        {
            byte[] bSendBuf = new byte[nCmdLength];
            byte[] bRecvBuf = new byte[nCmdLength];

            {
                bSendBuf[4] = 0x03;
                bSendBuf[5] = 0x00;
                bSendBuf[6] = 0xa2;
                bSendBuf[7] = profileID;
                SetReport(bSendBuf, nCmdLength);

                // waiting slave device handling time.
                SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);

                GetReport(ref bRecvBuf, nCmdLength);

                speed = bRecvBuf[8];
                dir = bRecvBuf[9];
            }
        }
    }
}
