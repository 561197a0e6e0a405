/*
 * Watches the local HID device list for hot-plug changes and reports CCID interfaces that sit
 * under a USB parent whose ID contains one of four listed vendor IDs. StartMonitor takes a
 * snapshot of current devices keyed by path. It also builds a map from each listed-vendor device's
 * USB root ID to its device paths, then subscribes to HidSharp's change event. On each change,
 * DeviceListChanged diffs a fresh snapshot against the stored one and finds the parent, by walking
 * the Windows device tree for arrivals or by searching the map for removals. It passes the parent
 * ID, an event label and that parent's paths to the registered callback, then stores the fresh
 * snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using HidSharp;
using System.Runtime.CompilerServices;

namespace DriverLibrary
{
    public class XVIHIDMonitor
    {
        /// <summary>
        /// Receives the parent USB instance ID, an event label ("Changed" on arrival, "New_CCID" on
        /// removal) and the device paths grouped under that parent.
        /// </summary>
        public delegate void DeviceNotifyCallbackFn(string device, string eventType, string[] hidDeviceList);

        /// <summary>
        /// Matched numerically against VendorID in GetLocalDeviceList, and as uppercase hex text
        /// against parent IDs in ParentUsbIsAllow.
        /// </summary>
        List<int> hidVIDList;
        string friendlyName;

        /// <summary>
        /// USB root instance ID to the paths of listed-vendor HID devices below it; rebuilt at
        /// start and on each CCID arrival, and only read on removal.
        /// </summary>
        Dictionary<string, List<string>> localDeviceMap;
        DeviceList localDevices;
        /// <summary>
        /// Previous snapshot keyed by device path, which each change event diffs against.
        /// </summary>
        Dictionary<string, HidDevice> deviceList;

        public DeviceNotifyCallbackFn scbDeviceNotifyFn;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void notifyDev(string parentUSB, string eventType, string[] hidDeviceList)
        {
            // With no callback registered, the event is dropped.
            if (scbDeviceNotifyFn != null)
            {
                scbDeviceNotifyFn(parentUSB, eventType, hidDeviceList);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XVIHIDMonitor()
        {
            hidVIDList = new List<int>();
            hidVIDList.Add(0x3973);
            hidVIDList.Add(0x373E);
            hidVIDList.Add(0x2DC8);
            hidVIDList.Add(0x36A7);
            friendlyName = "";
            localDevices = HidSharp.DeviceList.Local;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool StartMonitor()
        {
             // The snapshot must exist before subscribing, because the handler calls Except on it.
             deviceList = HidSharp.DeviceList.Local.GetHidDevices().ToDictionary(d => d.DevicePath, d => d);
            localDeviceMap = GetLocalDeviceList();
            localDevices.Changed += this.DeviceListChanged;
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DeviceListChanged(object sender, DeviceListChangedEventArgs e)
        {
            Dictionary<string, HidDevice> currentDevices = HidSharp.DeviceList.Local.GetHidDevices().ToDictionary(d => d.DevicePath, d => d);
            foreach (string addedPath in currentDevices.Keys.Except(deviceList.Keys))
            {
                HidDevice addedDevice = currentDevices[addedPath];
                // Only paths containing "CCID", compared case-insensitively, are reported.
                if (!addedDevice.DevicePath.ToUpperInvariant().Contains("CCID"))
                    continue;

                // Detect hot plug
                localDeviceMap = GetLocalDeviceList();
                string parentUSB = GetParentUSB2(addedDevice);
                // An empty parent means the walk up the device tree failed; such devices are
                // skipped, and so are those of a parent that groups no listed vendor's device.
                List<string> paths;
                if (!parentUSB.Equals("") && ParentUsbIsAllow(parentUSB) && localDeviceMap.TryGetValue(parentUSB, out paths))
                    this.notifyDev(parentUSB, "Changed", paths.ToArray());
            }
            foreach (string removedPath in deviceList.Keys.Except(currentDevices.Keys))
            {
                HidDevice removedDevice = deviceList[removedPath];
                // A removed device can no longer be walked up the device tree, so its parent is
                // found by searching the map built before it disappeared.
                if (removedDevice.DevicePath.ToUpperInvariant().Contains("CCID"))
                {
                    string parentUSB = "";
                    foreach (KeyValuePair<string, List<string>> keyValuePair in this.localDeviceMap)
                    {
                        if (keyValuePair.Value.Contains(removedDevice.DevicePath))
                        {
                            parentUSB = keyValuePair.Key;
                            break;
                        }
                    }
                    if (parentUSB != "" && ParentUsbIsAllow(parentUSB))
                        notifyDev(parentUSB, "New_CCID", localDeviceMap[parentUSB].ToArray());
                }
            }
            // Replaced last, so the next event diffs against this state.
            deviceList = currentDevices;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ParentUsbIsAllow(string parentUSB)
        {
            foreach (int vid in hidVIDList)
            {
                // Example: 0x2DC8.ToString("X") gives "2DC8", so an ID containing "VID_2DC8"
                // passes; this is a plain substring test and can match anywhere in the ID.
                if (parentUSB.ToUpperInvariant().Contains(vid.ToString("X"))) {
                    return true;
                    }
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StopMonitor()
        {
            localDevices.Changed -= this.DeviceListChanged;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetComId(string hidPath)
        {
            // The lazy pattern takes the first brace pair only: "a{x}b{y}" yields "{x}"; null when
            // no braces appear.
            Match match = Regex.Match(hidPath, "\\{.*?\\}");
            return !match.Success ? null : match.Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void insertDeviceVal(Dictionary<string, List<string>> dic, string key, string val)
        {
            List<string> mList;

            // The first value for a key creates its list; later values append to it.
            if (dic.TryGetValue(key, out mList))
            {
                mList.Add(val);
            }
            else
            {
                dic[key] = new List<string>() { val };
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, List<string>> GetLocalDeviceList()
        {
            Dictionary<string, List<string>> dic = new Dictionary<string, List<string>>();
            HidDevice[] hidDevices = DeviceList.Local.GetHidDevices().ToArray();
            foreach (HidDevice dev in hidDevices)
            {

                // A device whose tree walk fails on its first step is stored under the "" key.
                if (hidVIDList.Contains(dev.VendorID))
                {
                    string parentUSB = GetParentUSB2(dev);
                    insertDeviceVal(dic, parentUSB, dev.DevicePath);
                }
            }
            return dic;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetParentUSB2(HidDevice dev)
        {
            string parentUSB = "";
            uint devInst;
            // The bool result is ignored; parentUSB stays "" only if locating the node or the
            // first parent step fails.
            TryGetDeviceUsbRoot(out devInst, ref parentUSB, dev);

            return parentUSB;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TryGetDeviceUsbRoot(out uint devInst, ref string rootUsb, HidDevice dev)
        {
            // Reads the Windows instance ID that the device keeps in its private _id field.
            string devInstid = (string)dev.GetType().GetField("_id", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dev);
            uint parentDevInst;
            // Configuration Manager calls return 0 on success; any other code aborts with devInst
            // cleared.
            if (NativeMethods.CM_Locate_DevNode(out devInst, devInstid, 0U) != 0U)
            {
                devInst = 0;
                return false;
            }

            string name = "";
            // Climbs one parent per pass and stops at the first ancestor whose ID matches
            // VID_…&PID_ and lacks the resource string. Any ancestor not starting with "USB" or
            // "NFC" ends the walk with false, leaving rootUsb at the last ancestor accepted.
            do
            {
                if (NativeMethods.CM_Get_Parent(out parentDevInst, devInst, 0U) != 0U
                    || NativeMethods.CM_Get_Device_ID(parentDevInst, out name) != 0U
                    || !(name.StartsWith("USB") || name.StartsWith("NFC")))
                {
                    devInst = 0;
                    return false;
                }
                rootUsb = name;
                devInst = parentDevInst;
            }
            while (name.Contains(GetResourceString(6858)) || !Regex.IsMatch(name, ".*VID_.*&PID_.*"));
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetResourceString(int id)
        {
            return (string)ewkcaS06lUDAifWsqp.BoxingHelper.soLo7sxg1m(id);
        }
    
    }

}
