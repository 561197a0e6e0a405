using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DeviceConfig;
using SimulatedMouse;
using Utils;
using Xunit;
using static Utils.Enums;

namespace DriverLibrary.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Tests compare against the program's own string table, so they do not depend on its
        /// wording.
        /// </summary>
        private static string Text(int id)
        {
            return MouseConfigurator.LookupString(id);
        }

        /// <summary>
        /// Console is swapped for the call and restored in finally, so a throwing action still
        /// leaves the real console for later tests.
        /// </summary>
        private static string Run(Action action, string input = "")
        {
            TextWriter output = Console.Out;
            TextReader inputReader = Console.In;
            StringWriter captured = new StringWriter();
            Console.SetOut(captured);
            Console.SetIn(new StringReader(input));
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(output);
                Console.SetIn(inputReader);
            }
            return captured.ToString();
        }

        [Fact]
        public void StartListsTheReceiverWritesApiDocAndEndsOnEnter()
        {
            // Deleted first so File.Exists proves that this run wrote the file.
            File.Delete("api.md");

            // The single newline is the Enter that ends the program.
            string output = Run(() => typeof(MouseConfigurator).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }), "\n");

            Assert.Contains(Text(3206) + Simulator.ReceiverInstanceId, output);
            Assert.Contains(Text(3218) + Simulator.Primary.DevicePath, output);
            Assert.Contains(Text(3218) + Simulator.Secondary.DevicePath, output);
            Assert.True(File.Exists("api.md"));
        }

        [Fact]
        public void StartOpensARecognisedReceiverAndPrintsBothVersions()
        {
            // The program recognises a receiver by its product id in its own hex format.
            string parent = @"USB\VID_2DC8&PID_" + 8310.ToString(Text(3232)) + @"\7";
            string primary = @"HID\VID_2DC8&PID_2076&COL01\7&1";
            string secondary = @"HID\VID_2DC8&PID_2076&COL02\7&2";
            SimulatedHidDevice[] devices =
            {
                Simulator.Devices.Plug(primary, parent, 0x2DC8, 0x2076, Simulator.DevicePathOf(primary), Simulator.PrimaryDescriptor, new MouseFirmware()),
                Simulator.Devices.Plug(secondary, parent, 0x2DC8, 0x2076, Simulator.DevicePathOf(secondary), Simulator.SecondaryDescriptor, null)
            };
            try
            {
                string output = Run(() => typeof(MouseConfigurator).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }), "\n");

                Assert.Contains(Text(3484) + "1.2.3.4", output);
                Assert.Contains(Text(3514) + "5.6.7.8", output);
            }
            finally
            {
                // Unplugged in finally so later tests do not see a second receiver.
                Array.ForEach(devices, Simulator.Devices.Unplug);
            }
        }

        [Fact]
        public void HotPlugOfCcidCollectionIsReported()
        {
            const string parent = @"USB\VID_2DC8&PID_5001\9&77&0&3";
            const string instance = @"HID\VID_2DC8&PID_5001&MI_00\CCID&1";
            string path = Simulator.DevicePathOf(instance);
            List<string> events = new List<string>();
            List<string> log = new List<string>();
            XVIHIDMonitor monitor = new XVIHIDMonitor();
            // The handler locks because events arrive on the monitor's own thread.
            monitor.scbDeviceNotifyFn += (device, eventType, paths) => { lock (events) events.Add(eventType + " " + device + " " + string.Join(",", paths)); };
            monitor.StartMonitor();
            XVIHIDLib lib = new XVIHIDLib();
            lib.scbLogFn += message => { lock (log) log.Add(message); };

            // A smart-card collection of another vendor whose parent id holds a listed vendor id.
            const string foreign = @"HID\VID_1234&PID_2DC8&MI_00\CCID&2";
            // Plugged and unplugged at once; it must raise nothing, as the count of two below only
            // holds the listed device's events.
            Simulator.Devices.Unplug(Simulator.Devices.Plug(foreign, @"USB\VID_1234&PID_2DC8\1", 0x1234, 0x2DC8, Simulator.DevicePathOf(foreign), Simulator.SecondaryDescriptor, null));
            SimulatedHidDevice device = Simulator.Devices.Plug(instance, parent, 0x2DC8, 0x5001, path, Simulator.SecondaryDescriptor, null);
            Simulator.Devices.Unplug(device);
            monitor.StopMonitor();

            Assert.True(Setup.WaitFor(() => { lock (events) return events.Count == 2; }));
            // Exactly two events, in this order, each naming the USB parent and the collection's
            // device path.
            Assert.Equal(new[] { "Changed " + parent + " " + path, "New_CCID " + parent + " " + path }, events);
            // One log line per event, the first naming the parent and the event type.
            Assert.True(Setup.WaitFor(() => { lock (log) return log.Count == 2; }));
            Assert.Contains(parent, log[0]);
            Assert.Contains("Changed", log[0]);
        }

        [Fact]
        public void ButtonActionIsDescribedFromTheDevice()
        {
            XVIHIDLib lib = Setup.ConfiguratorLib();
            Assert.True(lib.OpenDevice(Simulator.ReceiverInstanceId));
            try
            {
                byte[] data = new byte[255];
                byte size = 0;
                byte button = MouseConfigurator.MapStringToCode(Text(2228));
                byte function = MouseConfigurator.EncodeButtonAction(Text(4968), ref data, ref size);
                lib.SetButton(1, button, function, data, size);
                // The description is read back from the device, so this checks the encode, write
                // and read in one round trip.
                Assert.Equal(Text(6314), MouseConfigurator.DescribeButtonFunction(1, Text(2228), ""));

                // A key with a Windows modifier, a plain key, the DPI lock and a macro.
                lib.SetButton(1, button, (byte)FunctionID.KeyboardCode, new byte[] { (byte)Modifier.L_Win, 4 }, 2);
                Assert.Equal(Text(6264) + "A", MouseConfigurator.DescribeButtonFunction(1, Text(2228), ""));
                lib.SetButton(1, button, (byte)FunctionID.KeyboardCode, new byte[] { 0, 5 }, 2);
                Assert.Equal("B", MouseConfigurator.DescribeButtonFunction(1, Text(2228), ""));
                // 0x03, 0x20 is 800, high byte first.
                lib.SetButton(1, button, (byte)FunctionID.DPI, new byte[] { (byte)DPI.DPIStageLock, 0x03, 0x20 }, 3);
                Assert.Equal(Text(6490) + string.Format(Text(6506), 800), MouseConfigurator.DescribeButtonFunction(1, Text(2228), ""));
                // Macro id bytes 1, 2 make 258, high byte first.
                lib.SetButton(1, button, (byte)FunctionID.MacroII, new byte[] { 1, 2 }, 2);
                Assert.Equal(string.Format(Text(6616), 258), MouseConfigurator.DescribeButtonFunction(1, Text(2228), ""));
                lib.SetButton(1, button, (byte)FunctionID.OFF, new byte[0], 0);
                Assert.Equal(Text(6254), MouseConfigurator.DescribeButtonFunction(1, Text(2228), ""));
            }
            finally
            {
                lib.CloseDevice();
            }
        }

        [Fact]
        public void ButtonNamesAndActionsMapToCodes()
        {
            // Filled with 9 so that an untouched buffer shows.
            byte[] data = { 9, 9, 9, 9, 9, 9, 9, 9, 9, 9 };
            byte size = 0;

            Assert.Equal(1, MouseConfigurator.MapStringToCode(Text(2228) + Text(2204)));
            Assert.Equal(20, MouseConfigurator.MapStringToCode(Text(6142)));
            // A name that is not known maps to 0.
            Assert.Equal(0, MouseConfigurator.MapStringToCode("wheel"));
            // An unknown action gives 255, sets size to the buffer's 10 bytes and changes none of
            // them.
            Assert.Equal(255, MouseConfigurator.EncodeButtonAction("no such action", ref data, ref size));
            Assert.Equal(10, size);
            Assert.All(data, b => Assert.Equal(9, b));
            Assert.Equal(7, MouseConfigurator.EncodeButtonAction(Text(4916), ref data, ref size));
            // 0x0320 is 800, given twice after the leading 5.
            Assert.Equal(new byte[] { 5, 0x03, 0x20, 0x03, 0x20 }, data.Take(size).ToArray());
        }

        [Fact]
        public void KeyNamesConvert()
        {
            ConvertKeyValueString keys = new ConvertKeyValueString();

            Assert.Equal("A", keys.ConvertUsageID2DisplayStr(4));
            Assert.Equal("PgDown", keys.ConvertUsageID2DisplayStr(78));
            // Usage 0 is no key and gives an empty string.
            Assert.Equal("", keys.ConvertUsageID2DisplayStr(0));
            Assert.Equal("RS (1p)", keys.ConvertKeyValue2DisplayStr("rs_1p"));
            // Strings that are not known pass through unchanged.
            Assert.Equal("unknown", keys.ConvertKeyValue2DisplayStr("unknown"));
            Assert.Equal(ConvertKeyValueString.LookupString(834), keys.GetModifierKeyFromByte(2));
            // 3 sets two bits and gives no name, while 2 alone gives one.
            Assert.Equal("", keys.GetModifierKeyFromByte(3));
            Assert.Equal(ConvertKeyValueString.LookupString(392), keys.ConvertDisplayStr2KeyValue(ConvertKeyValueString.LookupString(936)));
            Assert.Equal("Esc", keys.ConvertKeyValue2iniStr(ConvertKeyValueString.LookupString(0)));
            Assert.Equal("not a key", keys.ConvertiniStr2DisplayStr("not a key"));
            // A display string that is not known gives usage 0.
            Assert.Equal(0, keys.ConvertDisplayStr2UsageID("not a key"));
        }

        [Fact]
        public void ApiDocumentListsDocumentedMethods()
        {
            File.Delete("api.md");

            string printed = Run(DocHelper.PrintApiDocsFromXml);
            DocHelper.ExportApiMarkdown();

            // The row must match the markdown table line exactly, spacing included.
            Assert.Contains("| XVIHIDLib | `GetMacroData` | `UInt16`, `byte[]`, `Uint` |  | Get Macro setting |", File.ReadAllLines("api.md"));
            Assert.Contains("GetMacroData", printed);
        }

        [Fact]
        public void OpenFailsWithoutBothCollections()
        {
            const string parent = @"USB\VID_2DC8&PID_3000\1";
            const string instance = @"HID\VID_2DC8&PID_3000&COL01\1";
            XVIHIDLib lib = new XVIHIDLib();
            SimulatedHidDevice device = Simulator.Devices.Plug(instance, parent, 0x2DC8, 0x3000, Simulator.DevicePathOf(instance), Simulator.PrimaryDescriptor, new MouseFirmware());
            try
            {
                // Only the primary collection is plugged, so the open fails.
                Assert.False(lib.OpenDevice(parent));
            }
            finally
            {
                Simulator.Devices.Unplug(device);
            }

            Assert.False(lib.OpenDevice(""));
            // An empty instance id gives DeviceNotFound.
            Assert.Equal(XVIHIDLib.ErrorCode.DeviceNotFound, lib.errorCode);
        }

        [Fact]
        public void MonitorRules()
        {
            XVIHIDMonitor monitor = new XVIHIDMonitor();
            string root = "";
            uint devInst;

            Assert.True(monitor.ParentUsbIsAllow(@"USB\VID_2DC8&PID_2076\1"));
            // Vendor matching ignores case, and 36A7 is listed too.
            Assert.True(monitor.ParentUsbIsAllow(@"usb\vid_36a7&pid_1\1"));
            Assert.False(monitor.ParentUsbIsAllow(@"USB\VID_1234&PID_5678\1"));
            // The braced interface GUID at the end of the path is returned; a path without one
            // gives null.
            Assert.Equal("{4d1e55b2-f16f-11cf-88cb-001111000030}", monitor.GetComId(Simulator.Primary.DevicePath));
            Assert.Null(monitor.GetComId(@"\\?\hid#vid_2dc8"));

            Assert.True(monitor.TryGetDeviceUsbRoot(out devInst, ref root, Simulator.Secondary));
            Assert.Equal(Simulator.ReceiverInstanceId, root);
        }

        [Fact]
        public void UsbRootIsNotFoundAboveANonUsbParent()
        {
            const string instance = @"HID\VID_2DC8&PID_4000\2";
            XVIHIDMonitor monitor = new XVIHIDMonitor();
            string root = "";
            uint devInst;
            SimulatedHidDevice device = Simulator.Devices.Plug(instance, @"ACPI\PNP0C50\0", 0x2DC8, 0x4000, Simulator.DevicePathOf(instance), Simulator.SecondaryDescriptor, null);
            try
            {
                // The parent is ACPI, not USB, so no USB root is found and GetParentUSB2 gives an
                // empty string.
                Assert.False(monitor.TryGetDeviceUsbRoot(out devInst, ref root, device));
                Assert.Equal("", monitor.GetParentUSB2(device));
            }
            finally
            {
                Simulator.Devices.Unplug(device);
            }
        }
    }
}
