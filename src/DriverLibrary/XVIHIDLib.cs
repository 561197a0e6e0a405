/*
 * Drives a pair of HID interfaces found under one USB hub. OpenDevice picks a primary interface
 * for feature-report commands and a secondary one, whose input reports a background thread turns
 * into hex strings for scbNTFFn. Each command method fills a fresh nCmdLength buffer, sends it
 * with a Set call, waits up to nDelaymsBetweenSetGet ms, reads the reply with the matching Get
 * call and decodes bytes 7 onward. Every Set and Get opens and closes its own stream. OpenDevice
 * must run first, and CloseDevice raises isClosing, then waits for the reader to raise
 * m_GetNTFReport_threadAbort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using HidSharp;
using HidSharp.Reports;
using System.Threading;

namespace DriverLibrary
{
    public partial class XVIHIDLib
    {
        public String LibVer;
        public int nCmdLength;
        public int nDelaymsBetweenSetGet;
        public int nDelaymsBetweenSetGetMin;
        /// <summary>
        /// One monitor is shared by every instance; each constructor adds another handler to it and
        /// calls StartMonitor again.
        /// </summary>
        private static XVIHIDMonitor deviceMonitor = new XVIHIDMonitor();
        public LogCallbackFn scbLogFn;
        /// <summary>
        /// Receives each input report as space-separated hex. It is invoked on the reader thread,
        /// not on the caller's thread.
        /// </summary>
        public LogCallbackFn scbNTFFn;
        private HidDevice primaryDevice;
        private HidDevice secondaryDevice;
        /// <summary>
        /// Set by CloseDevice and cleared by OpenDevice before the reader starts; the reader checks
        /// it once on every loop pass.
        /// </summary>
        private bool isClosing;
        /// <summary>
        /// Raised by the reader when it stops or cannot open its stream; CloseDevice polls it to
        /// know when to stop waiting.
        /// </summary>
        private bool m_GetNTFReport_threadAbort;
        private HidStream hidStream;
        public ErrorCode errorCode;
        /// <summary>
        /// Checked between each Set and Get: while it is true the command methods wait the full
        /// delay, and while it is false they go on at once.
        /// </summary>
        private bool ShutdownEventRaised;
        private bool IsSend;

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void appendLog(string log)
        {
            if (scbLogFn != null)
            {
                scbLogFn.Invoke(log);
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void appendNTF(string ntfData)
        {
            if (scbNTFFn != null)
            {
                scbNTFFn.Invoke(ntfData);
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public XVIHIDLib()
        {
            LibVer = "101.101.3.6950";
            // Matches the 65-byte feature report length that OpenDevice requires of the primary
            // device.
            nCmdLength = 65;
            nDelaymsBetweenSetGet = 30;
            nDelaymsBetweenSetGetMin = 30;
            errorCode = ErrorCode.None;
            RegisterHotPlugEvent();
        }

        /// <summary>
        /// Passes every hot-plug notification of the shared monitor on to scbLogFn, then starts
        /// the monitor.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void RegisterHotPlugEvent()
        {
            deviceMonitor.scbDeviceNotifyFn += (parentUSB, eventType, hidDeviceList) => appendLog(eventType + " " + parentUSB);
            deviceMonitor.StartMonitor();
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string GetErrorCodeDesc(int errorCode)
        {
            // A value with no ErrorCode member gives back its digits, so for example 99 returns
            // "99" if no member has that value.
            return ((ErrorCode)errorCode).ToString();
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void ReadHidData()
        {
            int size = 0;
            byte[] readBuffer = null;
            HidStream hidStream = null;
            IAsyncResult asyncResult = null;

            // Opens a stream separate from the probe stream in OpenDevice. If that open fails, the
            // abort flag is raised at once so CloseDevice does not wait.
            if (!secondaryDevice.TryOpen(out hidStream))
            {
                m_GetNTFReport_threadAbort = true;
                return;
            }

            int maxInputLength = secondaryDevice.GetMaxInputReportLength();
            if (maxInputLength < 0)
            {
                return;
            }

            readBuffer = new byte[maxInputLength];
            // Reads never time out, so the loop below polls the pending read instead of blocking
            // on EndRead.
            hidStream.ReadTimeout = Timeout.Infinite;

            while (true)
            {
                try
                {
                    if (isClosing)
                    {
                        break;
                    }

                    // At most one read is pending; a new one starts only after the last has been
                    // ended.
                    if (asyncResult == null)
                    {
                        asyncResult = hidStream.BeginRead(readBuffer, 0, readBuffer.Length, null, null);
                    }

                    if (asyncResult != null)
                    {
                        if (asyncResult.IsCompleted)
                        {
                            size = hidStream.EndRead(asyncResult);
                            asyncResult = null;

                            if (size > 0)
                            {
                                // Only the bytes actually read are shown: a 3-byte read of 0x04,
                                // 0x01, 0xFF gives "04 01 FF", whatever is left later in
                                // readBuffer.
                                string rcvStr = string.Join(" ", readBuffer.Take(size).Select(b => b.ToString("X2")));
                                appendNTF(rcvStr);
                            }
                        }
                        else
                        {
                            // Waits at most one second, so isClosing is seen within about a second
                            // even when no report arrives.
                            asyncResult.AsyncWaitHandle.WaitOne(1000);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any error ends the loop, and the stream is then closed and the abort flag
                    // raised as on a normal stop.
                    Console.WriteLine(ex.Message ?? "");
                    break;
                }
            }

            // Closing the reader's stream also ends a read still pending on it.
            hidStream.Close();
            m_GetNTFReport_threadAbort = true;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool OpenDevice(string parentUSB)
        {
            bool rtn = false;
            HidDevice[] enumDevList = null;
            Dictionary<string, List<string>> usbTreeList;
            List<string> devTreeByUsb;
            List<HidDevice> usbDeviceList;

            // Both devices are cleared first, so a failed call leaves neither one set from an
            // earlier open.
            primaryDevice = null;
            secondaryDevice = null;

            usbTreeList = deviceMonitor.GetLocalDeviceList();
            devTreeByUsb = new List<string>();
            int nEnum;

            // An empty hub name fails at once with DeviceNotFound.
            if (parentUSB != "")
            {
                // This lookup is keyed by the exact hub name string given by the caller. A hub that
                // is not listed sets DeviceNotFound too.
                if (!usbTreeList.TryGetValue(parentUSB, out devTreeByUsb))
                {
                    errorCode = ErrorCode.DeviceNotFound;
                    return rtn;
                }
                usbDeviceList = new List<HidDevice>();
                enumDevList = DeviceList.Local.GetHidDevices().ToArray();

                for (nEnum = 0; nEnum < enumDevList.Length; nEnum++)
                {
                    HidDevice localDev;

                    localDev = enumDevList[nEnum];

                    try
                    {
                        // Only interfaces whose path the monitor lists under this hub are checked.
                        // If several meet a rule, the last one enumerated wins.
                        if (devTreeByUsb.Contains(localDev.DevicePath))
                        {
                            usbDeviceList.Add(localDev);

                            // The primary interface is recognised by a 65-byte feature report
                            // alone.
                            if (localDev.GetMaxFeatureReportLength() == 65)
                            {
                                Console.WriteLine("");
                                primaryDevice = localDev;
                            }
                            else if (localDev.GetMaxInputReportLength() == 9 && localDev.GetMaxOutputReportLength() == 0)
                            {
                                // A 9-byte-input, output-less interface is taken as secondary only
                                // if its first report has ID 4. A descriptor with no items or no
                                // reports is accepted as well.
                                ReportDescriptor rd = localDev.GetReportDescriptor();

                                if (rd.DeviceItems.Count <= 0
                                    || rd.DeviceItems[0].Reports.Count <= 0
                                    || rd.DeviceItems[0].Reports[0].ReportID == 4)
                                {
                                    Console.WriteLine("");
                                    secondaryDevice = localDev;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // An interface whose lengths or descriptor cannot be read is skipped, and
                        // enumeration goes on.
                        ;
                    }
                }

                // Missing either device returns false without changing errorCode.
                if (primaryDevice == null)
                {
                    return rtn;
                }

                if (secondaryDevice == null)
                {
                    return rtn;
                }

                // The notification thread starts only when the secondary device opens here; this
                // stream only tries the open and is closed again, as the reader opens its own. The
                // method still returns true once both devices have been found.
                if (secondaryDevice.TryOpen(out hidStream))
                {
                    hidStream.Close();
                    // Cleared before the reader starts, so a CloseDevice that comes first still
                    // stops it.
                    isClosing = false;
                    m_GetNTFReport_threadAbort = false;
                    Thread t = new Thread(new ThreadStart(ReadHidData));
                    t.Start();
                }

                rtn = true;
            }
            else
            {
                errorCode = ErrorCode.DeviceNotFound;
            }

            return rtn;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void CloseDevice()
        {
            int nLoop;

            isClosing = true;

            // Polls ten times, 200 ms apart, so it waits at most about two seconds. The devices
            // are cleared whether or not the reader has stopped.
            for (nLoop = 0; nLoop < 10; nLoop++)
            {
                if (m_GetNTFReport_threadAbort == true)
                {
                    break;
                }
                System.Threading.Thread.Sleep(200);
            }

            secondaryDevice = null;
            primaryDevice = null;
            Console.WriteLine(">> m_GetNTFReport_threadAbort != true");
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void SetReportWithDeviceID(byte[] cmdBuf, int length)
        {
            HidStream hidStream = null;
            try
            {
                // If primaryDevice is null, the call throws inside the try and nothing is sent.
                // The buffer goes out unchanged, byte 3 included.
                if (primaryDevice.TryOpen(out hidStream))
                {
                    hidStream.SetFeature(cmdBuf);
                }
            }
            catch (Exception)
            {
                if (hidStream != null)
                {
                    hidStream.Flush();
                    hidStream.Close();
                }
            }

            if (hidStream != null)
            {
                hidStream.Flush();
                hidStream.Close();
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool GetReportWithDeviceID(ref byte[] cmdBuf, int length)
        {
            HidStream hidStream = null;
            try
            {
                // Returns false when the stream cannot be opened or GetFeature throws; otherwise
                // it returns true with the reply in cmdBuf.
                if (primaryDevice.TryOpen(out hidStream))
                {
                    hidStream.GetFeature(cmdBuf);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                if (hidStream != null)
                {
                    hidStream.Flush();
                    hidStream.Close();
                }
                return false;
            }

            if (hidStream != null)
            {
                hidStream.Flush();
                hidStream.Close();
            }

            return true;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void SetReport(byte[] cmdBuf, int length)
        {
            HidStream hidStream = null;
            try
            {
                if (primaryDevice.TryOpen(out hidStream))
                {
                    // Byte 3 is forced to 2 here whatever the caller put there, while the
                    // WithDeviceID variants keep the caller's value.
                    cmdBuf[3] = 2;

                    hidStream.SetFeature(cmdBuf);
                }
            }
            catch (Exception)
            {
                if (hidStream != null)
                {
                    hidStream.Flush();
                    hidStream.Close();
                }
            }

            if (hidStream != null)
            {
                hidStream.Flush();
                hidStream.Close();
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void GetReport(ref byte[] cmdBuf, int length)
        {
            HidStream hidStream = null;
            try
            {
                if (primaryDevice.TryOpen(out hidStream))
                {
                    // If the open fails, the buffer is left untouched, so a fresh buffer keeps all
                    // zeros.
                    cmdBuf[3] = 2;

                    hidStream.GetFeature(cmdBuf);
                }
            }
            catch (Exception)
            {
                if (hidStream != null)
                {
                    hidStream.Flush();
                    hidStream.Close();
                }
            }

            if (hidStream != null)
            {
                hidStream.Flush();
                hidStream.Close();
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public String GetFWVer()
        {
            byte[] cmd;
            byte[] rcv;

            cmd = new byte[nCmdLength];

            //! Get Version
            cmd[6] = 0x81;
            cmd[4] = 0x10;

            // The request goes out with byte 3 set to 2 by SetReport, and the reply is read back
            // the same way.
            SetReport(cmd, nCmdLength);

            // The wait ends as soon as ShutdownEventRaised is false, and at the latest after
            // nDelaymsBetweenSetGet ms.
            SpinWait.SpinUntil(() => !ShutdownEventRaised, nDelaymsBetweenSetGet);

            rcv = new byte[nCmdLength];

            GetReport(ref rcv, nCmdLength);

            return (String.Format("{0:D}.{1:D}.{2:D}.{3:D}", rcv[7],rcv[8],rcv[9],rcv[10]));
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public String GetDongleFWVer()
        {
            byte[] cmd;
            byte[] rcv;

            cmd = new byte[nCmdLength];

            // Get Version
            cmd[6] = 0x81;
            cmd[4] = 0x03;
            // Byte 3 stays 0 on this path, because the WithDeviceID calls send it exactly as
            // given.
            cmd[3] = 0;

            SetReportWithDeviceID(cmd, nCmdLength);

            SpinWait.SpinUntil(() => !ShutdownEventRaised, nDelaymsBetweenSetGet);

            rcv = new byte[nCmdLength];

            GetReportWithDeviceID(ref rcv, nCmdLength);

            return (String.Format("{0:D}.{1:D}.{2:D}.{3:D}", rcv[7], rcv[8], rcv[9], rcv[10]));
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void GetBattery(ref byte chargetStatus, ref byte batPer)
        {
            byte[] cmdSet;
            byte[] cmdGet;
            cmdSet = new byte[nCmdLength];
            cmdSet[6] = 0x83;
            cmdSet[4] = 2;

            SetReport(cmdSet, nCmdLength);

            SpinWait.SpinUntil(() => !ShutdownEventRaised, nDelaymsBetweenSetGet);

            cmdGet = new byte[nCmdLength];
            GetReport(ref cmdGet, nCmdLength);
            // Reply byte 7 goes to chargetStatus and byte 8 to batPer. If the reply was not read,
            // both come back 0.
            chargetStatus = cmdGet[7];
            batPer = cmdGet[8];
        }
    }
}
