/*
 * Declares error codes and string callback delegates, plus small static helpers that each take
 * loosely typed object arguments, cast them to a concrete type and forward one call to the
 * framework or HidSharp. A wrong argument type makes the cast throw InvalidCastException inside
 * the helper, before any real work happens. NoInlining keeps every helper as its own call frame.
 * The helpers share no state and need no call order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Threading;
using System.Timers;
using HidSharp;
using HidSharp.Reports;
using HidSharp.Reports.Encodings;



namespace DriverLibrary
{
    public partial class XVIHIDLib
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static bool IsAsyncComplete(object asyncResult)
{
// Only reads the flag and never blocks, so callers can poll before ending a read.
return ((IAsyncResult)asyncResult).IsCompleted;
}
#region Code Result


		public enum ErrorCode
		{
			/// <summary>
			/// Success is 0 and None is -1, so "no result yet" stays apart from a real success.
			/// </summary>
			Success = 0,
			DeviceNotFound = 1001,
			InvalidParameter = 1002,
			AccessDenied = 1003,
			UnknownError = 9999,
			None = -1
		}
#endregion

#region Code Var
		/// <summary>
		/// Both callbacks receive plain text, one for log lines and one for notification data.
		/// </summary>
		public delegate void LogCallbackFn(string log);
		public delegate void NTFCallbackFn(string ntfData);

#endregion

#region Code oki
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static int EndStreamRead(object stream, object asyncResult)
{
// Blocks until the read finishes and returns the byte count, where 0 means the stream has ended.
return ((Stream)stream).EndRead((IAsyncResult)asyncResult);
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetAsyncWaitHandle(object asyncResult)
{
return ((IAsyncResult)asyncResult).AsyncWaitHandle;
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static bool WaitHandleWithTimeout(object waitHandle, int timeout)
{
// Returns false when the timeout passes first; Timeout.Infinite (-1) waits with no limit.
return ((System.Threading.WaitHandle)waitHandle).WaitOne(timeout);
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetExceptionMessage(object exception)
{
return ((Exception)exception).Message;
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void PrintLine(object text)
{
// A null string prints an empty line.
Console.WriteLine((string)text);
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static bool IsStringDifferent(object left, object right)
{
// Compares by value and ordinally, so two separate "abc" instances count as equal and two nulls
// return false.
return (string)left != (string)right;
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetLocalDeviceList()
{
return DeviceList.Local;
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetDevicePath(object device)
{
return ((Device)device).DevicePath;
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static int GetMaxFeatureLength(object device)
{
// Feature and output sizes come from the device itself, so callers can size buffers to match
// before GetFeature or SetFeature.
return ((HidDevice)device).GetMaxFeatureReportLength();
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static int GetMaxOutputLength(object device)
{
return ((HidDevice)device).GetMaxOutputReportLength();
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetReportDescriptorData(object device)
{
return ((HidDevice)device).GetReportDescriptor();
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static int GetDeviceItemCount(object items)
{
// Works only for a collection of DeviceItem; any other element type fails the cast.
return ((ICollection<DeviceItem>)items).Count;
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static int GetReportCount(object reports)
{
return ((ICollection<Report>)reports).Count;
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static byte GetReportId(object report)
{
// Gives the report's one-byte ID, which tells reports within one descriptor apart.
return ((Report)report).ReportID;
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void StartThread(object thread)
{
((Thread)thread).Start();
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SleepThread(int milliseconds)
{
Thread.Sleep(milliseconds);
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetFeatureReport(object stream, object buffer)
{
((HidStream)stream).SetFeature((byte[])buffer);
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void FlushStream(object stream)
{
((Stream)stream).Flush();
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void CloseStream(object stream)
{
((Stream)stream).Close();
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void GetFeatureReport(object stream, object buffer)
{
((HidStream)stream).GetFeature((byte[])buffer);
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object FormatString(object format, object args)
{
// args must already be an object[] whose elements fill {0}, {1} and so on; an index past its end
// throws FormatException.
return String.Format((string)format, (object[])args);
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void CopyArray(object source, int sourceIndex, object destination, int destinationIndex, int length)
{
// Throws ArgumentException when either range runs past its array instead of copying part of it.
Array.Copy((Array)source, sourceIndex, (Array)destination, destinationIndex, length);
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void ClearArray(object array, int index, int length)
{
// Resets the range to default values, which is 0 for a byte buffer.
Array.Clear((Array)array, index, length);
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object UInt16ToBytes(ushort value)
{
// Byte order follows the machine, so on little-endian hardware 0x1234 gives {0x34, 0x12}.
return BitConverter.GetBytes(value);
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static short AbsShort(short value)
{
// short.MinValue (-32768) has no positive short, so Math.Abs throws OverflowException for it.
return Math.Abs(value);
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object UInt32ToBytes(uint value)
{
// Always returns four bytes; on little-endian hardware 1 gives {1, 0, 0, 0}.
return BitConverter.GetBytes(value);
}
#endregion
}
}
