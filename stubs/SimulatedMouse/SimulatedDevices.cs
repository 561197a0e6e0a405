// Stand-in for the wireless receiver and its mouse, and for Windows' configuration manager, on
// machines that have neither. It plugs simulated HID devices into HidSharp's DeviceList.Local,
// so XVIHIDLib and XVIHIDMonitor run unchanged on them, and fills the table of the native
// cfgmgr32 stand-in (cfgmgr32.c) so that their walk from a HID collection up to its USB device
// works. What the mouse answers is in MouseFirmware.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Loader;
using System.Threading;
using HidSharp;
using HidSharp.Reports;

namespace SimulatedMouse
{
    /// <summary>
    /// Installs the simulated devices: one USB receiver with the two HID collections that
    /// XVIHIDLib.OpenDevice looks for.
    /// </summary>
    public static class Simulator
    {
        public const string ReceiverInstanceId = @"USB\VID_2DC8&PID_2076\5&2C1A3F0&0&1";
        public const string PrimaryInstanceId = @"HID\VID_2DC8&PID_2076&COL01\6&1B2C3D4E&0&0000";
        public const string SecondaryInstanceId = @"HID\VID_2DC8&PID_2076&COL02\6&1B2C3D4E&0&0001";

        /// <summary>Vendor-defined collection with one 64-byte feature report and no report ID.</summary>
        public static readonly byte[] PrimaryDescriptor =
        {
            0x06, 0x00, 0xFF, 0x09, 0x01, 0xA1, 0x01, 0x09, 0x02, 0x15, 0x00, 0x26, 0xFF, 0x00,
            0x75, 0x08, 0x95, 0x40, 0xB1, 0x02, 0xC0
        };

        /// <summary>Vendor-defined collection with one 8-byte input report of ID 4.</summary>
        public static readonly byte[] SecondaryDescriptor =
        {
            0x06, 0x00, 0xFF, 0x09, 0x01, 0xA1, 0x01, 0x85, 0x04, 0x09, 0x03, 0x15, 0x00, 0x26,
            0xFF, 0x00, 0x75, 0x08, 0x95, 0x08, 0x81, 0x02, 0xC0
        };

        private static readonly object sync = new object();

        public static SimulatedDeviceList Devices { get; private set; }
        public static MouseFirmware Firmware { get; private set; }
        public static SimulatedHidDevice Primary { get; private set; }
        public static SimulatedHidDevice Secondary { get; private set; }

        /// <summary>
        /// Makes "cfgmgr32.dll" resolve to the native stand-in beside this assembly, plugs in the
        /// receiver and makes DeviceList.Local return the simulated list. Call it before anything
        /// touches XVIHIDLib or XVIHIDMonitor; later calls return the same list.
        /// </summary>
        public static SimulatedDeviceList Install()
        {
            lock (sync)
            {
                if (Devices != null)
                {
                    return Devices;
                }

                string folder = Path.GetDirectoryName(typeof(Simulator).Assembly.Location);
                AssemblyLoadContext.Default.ResolvingUnmanagedDll += (assembly, name) =>
                    name == "cfgmgr32.dll" ? NativeLibrary.Load(Path.Combine(folder, "libcfgmgr32.so")) : IntPtr.Zero;

                SimulatedDeviceList devices = new SimulatedDeviceList();
                Firmware = new MouseFirmware();
                Primary = devices.Plug(PrimaryInstanceId, ReceiverInstanceId, 0x2DC8, 0x2076, DevicePathOf(PrimaryInstanceId), PrimaryDescriptor, Firmware);
                Secondary = devices.Plug(SecondaryInstanceId, ReceiverInstanceId, 0x2DC8, 0x2076, DevicePathOf(SecondaryInstanceId), SecondaryDescriptor, null);
                typeof(DeviceList).GetProperty("Local").SetValue(null, devices);
                Devices = devices;
                return devices;
            }
        }

        /// <summary>The Windows device path of a HID collection's instance ID.</summary>
        public static string DevicePathOf(string instanceId)
        {
            return @"\\?\" + instanceId.Replace('\\', '#').ToLowerInvariant() + "#{4d1e55b2-f16f-11cf-88cb-001111000030}";
        }
    }

    public class SimulatedDeviceList : DeviceList
    {
        private readonly List<SimulatedHidDevice> devices = new List<SimulatedHidDevice>();

        public override bool AreDriversBeingInstalled
        {
            get { return false; }
        }

        public override IEnumerable<Device> GetAllDevices()
        {
            lock (devices)
            {
                return devices.ToArray();
            }
        }

        /// <summary>
        /// Plugs in a HID collection under a USB parent (added to the cfgmgr32 table if new) and
        /// raises Changed. Its report lengths come from the report descriptor. Only a collection
        /// given a firmware answers feature reports.
        /// </summary>
        public SimulatedHidDevice Plug(string instanceId, string parentInstanceId, int vendorId, int productId, string devicePath, byte[] reportDescriptor, MouseFirmware firmware)
        {
            uint result = SimCfg_AddNode(instanceId, parentInstanceId);
            if (result != 0)
            {
                throw new InvalidOperationException("The cfgmgr32 stand-in refused the node: " + result);
            }

            SimulatedHidDevice device = new SimulatedHidDevice(instanceId, vendorId, productId, devicePath, reportDescriptor, firmware);
            lock (devices)
            {
                devices.Add(device);
            }
            RaiseChanged();
            return device;
        }

        public void Unplug(SimulatedHidDevice device)
        {
            lock (devices)
            {
                devices.Remove(device);
            }
            device.Unplugged();
            RaiseChanged();
        }

        [DllImport("cfgmgr32.dll", CharSet = CharSet.Unicode)]
        private static extern uint SimCfg_AddNode(string instanceId, string parentInstanceId);
    }

    public class SimulatedHidDevice : HidDevice
    {
        // The Windows instance ID, where HidSharp's Windows device keeps it.
        private string _id;
        private readonly int vendorId;
        private readonly int productId;
        private readonly string devicePath;
        private readonly byte[] rawDescriptor;
        private readonly ReportDescriptor descriptor;
        private readonly List<SimulatedHidStream> streams = new List<SimulatedHidStream>();
        private bool unplugged;

        internal SimulatedHidDevice(string instanceId, int vendorId, int productId, string devicePath, byte[] reportDescriptor, MouseFirmware firmware)
        {
            _id = instanceId;
            this.vendorId = vendorId;
            this.productId = productId;
            this.devicePath = devicePath;
            rawDescriptor = (byte[])reportDescriptor.Clone();
            descriptor = new ReportDescriptor(rawDescriptor);
            Firmware = firmware;
        }

        public MouseFirmware Firmware { get; private set; }

        /// <summary>How many streams on this collection are open, as handles on a real device.</summary>
        public int OpenStreams
        {
            get { lock (streams) return streams.Count; }
        }

        public override string DevicePath
        {
            get { return devicePath; }
        }

        public override int VendorID
        {
            get { return vendorId; }
        }

        public override int ProductID
        {
            get { return productId; }
        }

        public override int ReleaseNumberBcd
        {
            get { return 0x0100; }
        }

        public override int GetMaxInputReportLength()
        {
            return descriptor.MaxInputReportLength;
        }

        public override int GetMaxOutputReportLength()
        {
            return descriptor.MaxOutputReportLength;
        }

        public override int GetMaxFeatureReportLength()
        {
            return descriptor.MaxFeatureReportLength;
        }

        public override byte[] GetRawReportDescriptor()
        {
            return (byte[])rawDescriptor.Clone();
        }

        public override string GetFileSystemName()
        {
            return devicePath;
        }

        /// <summary>
        /// Sends an input report, as the mouse does through the receiver when one of its buttons is
        /// pressed: every open stream of this collection reads it.
        /// </summary>
        public void SendInputReport(byte[] report)
        {
            lock (streams)
            {
                foreach (SimulatedHidStream stream in streams)
                {
                    stream.Enqueue(report);
                }
            }
        }

        protected override DeviceStream OpenDeviceDirectly(OpenConfiguration openConfig)
        {
            lock (streams)
            {
                if (unplugged)
                {
                    throw new IOException("The device is not connected.");
                }

                SimulatedHidStream stream = new SimulatedHidStream(this);
                streams.Add(stream);
                return stream;
            }
        }

        internal void Unplugged()
        {
            lock (streams)
            {
                unplugged = true;
                foreach (SimulatedHidStream stream in streams.ToArray())
                {
                    stream.Close();
                }
            }
        }

        internal void Closed(SimulatedHidStream stream)
        {
            lock (streams)
            {
                streams.Remove(stream);
            }
        }
    }

    public class SimulatedHidStream : HidStream
    {
        private readonly SimulatedHidDevice device;
        private readonly Queue<byte[]> reports = new Queue<byte[]>();
        private bool closed;

        internal SimulatedHidStream(SimulatedHidDevice device) : base(device)
        {
            this.device = device;
            ReadTimeout = 3000;
            WriteTimeout = 3000;
        }

        public override int ReadTimeout { get; set; }

        public override int WriteTimeout { get; set; }

        public override void GetFeature(byte[] buffer, int offset, int count)
        {
            FirmwareOrThrow().GetFeature(buffer, offset, count);
        }

        public override void SetFeature(byte[] buffer, int offset, int count)
        {
            FirmwareOrThrow().SetFeature(buffer, offset, count);
        }

        /// <summary>Waits up to ReadTimeout for the next input report; 0 once the stream is closed.</summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            lock (reports)
            {
                while (reports.Count == 0 && !closed)
                {
                    if (!Monitor.Wait(reports, ReadTimeout))
                    {
                        throw new TimeoutException("No input report arrived.");
                    }
                }

                if (reports.Count == 0)
                {
                    return 0;
                }

                byte[] report = reports.Dequeue();
                int length = Math.Min(count, report.Length);
                Array.Copy(report, 0, buffer, offset, length);
                return length;
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new IOException("This collection has no output report.");
        }

        internal void Enqueue(byte[] report)
        {
            lock (reports)
            {
                reports.Enqueue((byte[])report.Clone());
                Monitor.PulseAll(reports);
            }
        }

        protected override void Dispose(bool disposing)
        {
            lock (reports)
            {
                closed = true;
                Monitor.PulseAll(reports);
            }
            device.Closed(this);
            base.Dispose(disposing);
        }

        private MouseFirmware FirmwareOrThrow()
        {
            if (closed || device.Firmware == null)
            {
                throw new IOException("This collection takes no feature reports.");
            }
            return device.Firmware;
        }
    }
}

/// <summary>
/// Installs the simulated devices before the program's Main when this assembly is named in
/// DOTNET_STARTUP_HOOKS.
/// </summary>
internal class StartupHook
{
    public static void Initialize()
    {
        SimulatedMouse.Simulator.Install();
    }
}
