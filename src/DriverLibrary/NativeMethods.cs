using System;
using System.Runtime.InteropServices;

namespace DriverLibrary
{
    /// <summary>
    /// The calls into Windows' configuration manager (cfgmgr32.dll) that XVIHIDMonitor uses to walk
    /// from a HID collection up to its USB device.
    /// </summary>
    internal static class NativeMethods
    {
        // MAX_DEVICE_ID_LEN
        private const int MaxDeviceIdLength = 200;

        [DllImport("cfgmgr32.dll", EntryPoint = "CM_Locate_DevNodeW", CharSet = CharSet.Unicode)]
        internal static extern uint CM_Locate_DevNode(out uint pdnDevInst, string pDeviceID, uint ulFlags);

        [DllImport("cfgmgr32.dll", EntryPoint = "CM_Get_Parent")]
        internal static extern uint CM_Get_Parent(out uint pdnDevInst, uint dnDevInst, uint ulFlags);

        [DllImport("cfgmgr32.dll", EntryPoint = "CM_Get_Device_IDW", CharSet = CharSet.Unicode)]
        private static extern uint CM_Get_Device_IDW(uint dnDevInst, [Out] char[] buffer, uint bufferLen, uint ulFlags);

        internal static uint CM_Get_Device_ID(uint dnDevInst, out string deviceId)
        {
            char[] buffer = new char[MaxDeviceIdLength];
            uint result = CM_Get_Device_IDW(dnDevInst, buffer, (uint)buffer.Length, 0);
            // IndexOf gives -1 when the id fills all 200 chars with no terminator; the whole
            // buffer is then taken as the id.
            int length = Array.IndexOf(buffer, '\0');
            // On any nonzero CONFIGRET the id is left empty, so callers must test the return value
            // rather than the string.
            deviceId = result == 0 ? new string(buffer, 0, length < 0 ? buffer.Length : length) : "";
            return result;
        }
    }
}
