/*
 * Runs retry loops for HID report exchanges and wraps a few HidSharp and stream calls behind
 * object-typed helpers. Each retry method expects the caller to have already done one exchange, so
 * cmdget already holds a reply whose byte 1 is a status value. A value of 0xa1 counts as done;
 * other values lead to more GetReport polls or a resend of cmdset through SetReport. The waits use
 * the nDelaymsBetweenSetGet and nDelaymsBetweenSetGetMin fields, and transfer sizes use
 * nCmdLength. None of the methods reports failure, so the caller must check cmdget[1] after the
 * call returns.
 */
using HidSharp;
using System;
using System.IO;
using System.Threading;

namespace DriverLibrary
{
    public partial class XVIHIDLib
    {
        /// <summary>
        /// Runs once, before the first use of the type, so every instance shares a single
        /// deviceMonitor.
        /// </summary>
        static XVIHIDLib()
        {
            deviceMonitor = new XVIHIDMonitor();
        }

        /// <summary>
        /// Retries up to 10 rounds with the shorter Min delay. Each round polls first and resends
        /// only if the poll is not 0xa1, so a reply already on its way is not duplicated. A byte-1
        /// value above 0xa1 ends the method at once, with no retry.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ExchangeReport(byte[] cmdset, byte[] cmdget)
        {
            int x;
            if (cmdget[1] == 0xa1)
            {
                return;
            }
            for (x = 0; x < 10; x ++)
            {
                if (cmdget[1] >= 0xa1)
                {
                    return;
                }
                // SpinUntil with a predicate that is always false blocks the thread for the full
                // timeout, which makes it a fixed delay.
                SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGetMin);
                ClearArray(cmdget, 0, cmdget.Length);
                GetReport(ref cmdget, nCmdLength);
                if (cmdget[1] == 0xa1)
                {
                    return;
                }
                SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGetMin);
                // This clears cmdget, not cmdset, so the next GetReport fills an empty buffer and
                // a stale status cannot pass the check.
                ClearArray(cmdget, 0, cmdget.Length);
                SetReport(cmdset, nCmdLength);
                SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGetMin);
                GetReport(ref cmdget, nCmdLength);
                if (cmdget[1] == 0xa1)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Only polls and never resends. It makes up to 10 GetReport calls, one every
        /// nDelaymsBetweenSetGet, and stops at 0xa1 or at any value at or above 0xa1.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void WaitForReadyReport(byte[] cmdset, byte[] cmdget)
        {
            int x;
            if (cmdget[1] == 0xa1)
            {
                return;
            }
            for (x = 0; x < 10; x ++)
            {
                if (cmdget[1] >= 0xa1)
                {
                    return;
                }
                SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);
                ClearArray(cmdget, 0, cmdget.Length);
                GetReport(ref cmdget, nCmdLength);
                if (cmdget[1] == 0xa1)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Runs up to 5 rounds. A status above 0xa1 waits the delay the caller passes in and then
        /// resends. A status below 0xa1 first polls 3 more times before resending. In the worst
        /// case, with the status staying low, that is 5 × (3 polls + 1 resend) = 20 GetReport
        /// calls.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void TransferWithRetries(byte[] cmdset, byte[] cmdget, int Delay1000OR2000msec)
        {
            int x;
            int n_retry;
            if (cmdget[1] == 0xa1)
            {
                return;
            }
            for (x = 0; x < 5; x ++)
            {
                // If byte 1 is exactly 0xa1 here, neither branch runs, but that case already
                // returned before the loop.
                if (cmdget[1] > 0xa1)
                {
                    SpinWait.SpinUntil(() => false, Delay1000OR2000msec);
                    ClearArray(cmdget, 0, cmdget.Length);
                    SetReport(cmdset, nCmdLength);
                    SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);
                    GetReport(ref cmdget, nCmdLength);
                    if (cmdget[1] == 0xa1)
                    {
                        return;
                    }
                }
                else if (cmdget[1] < 0xa1)
                {
                    for (n_retry = 0; n_retry < 3; n_retry ++)
                    {
                        SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);
                        ClearArray(cmdget, 0, cmdget.Length);
                        GetReport(ref cmdget, nCmdLength);
                        if (cmdget[1] == 0xa1)
                        {
                            return;
                        }
                    }
                    SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);
                    ClearArray(cmdget, 0, cmdget.Length);
                    SetReport(cmdset, nCmdLength);
                    SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);
                    GetReport(ref cmdget, nCmdLength);
                    if (cmdget[1] == 0xa1)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Has the same round layout as TransferWithRetries, with a fixed delay. A reply counts
        /// only if byte 6 also echoes byte 6 of cmdset, which ties the reply to this command and
        /// not to an earlier one.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void SendCommandAndVerify(byte[] cmdset, byte[] cmdget)
        {
            int x;
            int n_retry;
            if (cmdget[1] == 0xa1)
            {
                return;
            }
            for (x = 0; x < 5; x ++)
            {
                if (cmdget[1] > 0xa1)
                {
                    SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);
                    ClearArray(cmdget, 0, cmdget.Length);
                    SetReport(cmdset, nCmdLength);
                    SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);
                    GetReport(ref cmdget, nCmdLength);
                    if (cmdget[1] == 0xa1 && cmdget[6] == cmdset[6])
                    {
                        return;
                    }
                }
                else if (cmdget[1] < 0xa1)
                {
                    for (n_retry = 0; n_retry < 3; n_retry ++)
                    {
                        SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);
                        ClearArray(cmdget, 0, cmdget.Length);
                        GetReport(ref cmdget, nCmdLength);
                        if (cmdget[1] == 0xa1 && cmdget[6] == cmdset[6])
                        {
                            // Break is used instead of return so that the shared check below
                            // decides whether to return or to resend.
                            break;
                        }
                    }
                    if (cmdget[1] == 0xa1 && cmdget[6] == cmdset[6])
                    {
                        return;
                    }
                    SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);
                    ClearArray(cmdget, 0, cmdget.Length);
                    SetReport(cmdset, nCmdLength);
                    SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);
                    GetReport(ref cmdget, nCmdLength);
                    if (cmdget[1] == 0xa1 && cmdget[6] == cmdset[6])
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors TransferWithRetries with the fixed nDelaymsBetweenSetGet delay. It uses the
        /// DeviceID variants of SetReport and GetReport for both the send and the polls.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ExchangeReportWithDeviceId(byte[] cmdset, byte[] cmdget)
        {
            int x;
            int n_retry;
            if (cmdget[1] == 0xa1)
            {
                return;
            }
            for (x = 0; x < 5; x ++)
            {
                if (cmdget[1] > 0xa1)
                {
                    SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);
                    ClearArray(cmdget, 0, cmdget.Length);
                    SetReportWithDeviceID(cmdset, nCmdLength);
                    SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);
                    GetReportWithDeviceID(ref cmdget, nCmdLength);
                    if (cmdget[1] == 0xa1)
                    {
                        return;
                    }
                }
                else if (cmdget[1] < 0xa1)
                {
                    for (n_retry = 0; n_retry < 3; n_retry ++)
                    {
                        SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);
                        ClearArray(cmdget, 0, cmdget.Length);
                        GetReportWithDeviceID(ref cmdget, nCmdLength);
                        if (cmdget[1] == 0xa1)
                        {
                            return;
                        }
                    }
                    SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);
                    ClearArray(cmdget, 0, cmdget.Length);
                    SetReportWithDeviceID(cmdset, nCmdLength);
                    SpinWait.SpinUntil(() => false, nDelaymsBetweenSetGet);
                    GetReportWithDeviceID(ref cmdget, nCmdLength);
                    if (cmdget[1] == 0xa1)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Casts the untyped arguments back to LogCallbackFn and string. Passing any other type
        /// throws InvalidCastException.
        /// </summary>
        internal static void InvokeLogCallback(object callback, object message)
        {
            ((LogCallbackFn)callback).Invoke((string)message);
        }

        internal static int GetDeviceMaxInputReportLength(object device)
        {
            // Reads the largest input report size from the HidSharp device, which callers can use
            // to size read buffers.
            return ((HidDevice)device).GetMaxInputReportLength();
        }

        internal static int GetTickCount()
        {
            // Returns milliseconds since system start as an int. It wraps to negative after about
            // 24.9 days, so compare intervals by subtraction, not by ordering.
            return Environment.TickCount;
        }

        /// <summary>
        /// Sets the stream's read timeout in milliseconds. A stream that does not support timeouts
        /// throws InvalidOperationException.
        /// </summary>
        internal static void SetStreamReadTimeout(object stream, int timeout)
        {
            ((Stream)stream).ReadTimeout = timeout;
        }

        internal static object BeginStreamRead(object stream, object buffer, int offset, int count, object callback, object state)
        {
            // Starts an asynchronous read into buffer at offset for count bytes. The returned
            // IAsyncResult must be passed to EndRead to get the byte count.
            return ((Stream)stream).BeginRead((byte[])buffer, offset, count, (AsyncCallback)callback, state);
        }
    }
}
