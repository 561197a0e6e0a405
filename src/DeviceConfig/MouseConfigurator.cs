/*
 * Runs a console test of a HID device. It prints every locally listed device and opens the first
 * whose key contains one of three formatted id numbers. It then prints firmware and battery
 * details, queries five button assignments, and waits for Enter before closing the device. Device
 * change notifications reach OnDeviceNotify through the monitor's callback, and library log text
 * reaches OnLogMessage once a device is open. EncodeButtonAction and MapStringToCode turn names
 * into the ids and parameter bytes that DescribeButtonFunction sends with GetButton, and
 * DescribeButtonFunction turns the reply bytes back into display text. All console, match and
 * format text comes from LookupString by numeric id.
 */
using System;
using System.Collections.Generic;
using DriverLibrary;
using Utils;
using static Utils.Enums;
using ewkcaS06lUDAifWsqp;

namespace DeviceConfig
{
    class MouseConfigurator
    {
        /// <summary>
        /// Shared count of handled notifications. OnDeviceNotify prints it before and after each
        /// batch and increments it only at the end, so the first notification shows 0 in both
        /// lines.
        /// </summary>
        static int notifyCount = 0;
        static XVIHIDMonitor deviceMonitor = new XVIHIDMonitor();
        /// <summary>
        /// A single library instance serves RunDeviceTest and DescribeButtonFunction, so GetButton
        /// calls go to whichever device OpenDevice opened on it.
        /// </summary>
        static XVIHIDLib hidLib = new XVIHIDLib();
        static ConvertKeyValueString keyConverter = new ConvertKeyValueString();
        /// <summary>
        /// Public, mutable defaults that EncodeButtonAction reads each time it encodes. DefaultDpi
        /// feeds the locked-DPI payload and the two state bytes feed the keyboard payload.
        /// PayloadLength feeds every macro payload, and DefaultMode feeds the third byte of one
        /// macro payload. Changing them before a call changes the bytes produced.
        /// </summary>
        public static ushort DefaultDpi = 800;
        public static byte DefaultState = 0;
        public static byte DefaultSubState = 0;
        public static ushort PayloadLength = 0;
        public static byte DefaultMode = 1;

        static void Main(string[] args)
        {
            RunDeviceTest(args);
        }

        static void RunDeviceTest(string[] args)
        {
            Console.WriteLine(LookupString(3080));
            // The callback is attached before StartMonitor, so notifications raised once
            // monitoring starts go to OnDeviceNotify.
            deviceMonitor.scbDeviceNotifyFn += new XVIHIDMonitor.DeviceNotifyCallbackFn(OnDeviceNotify);
            deviceMonitor.StartMonitor();

            int vendorId = 11720;
            int primaryProductId = 8310;
            int secondaryProductId = 8309;

            // Each key identifies a device and its value lists the paths printed under it. The
            // whole dictionary is printed before any matching is done.
            Dictionary<string, List<string>> devices = deviceMonitor.GetLocalDeviceList();
            Console.WriteLine(LookupString(3092));
            foreach (KeyValuePair<string, List<string>> device in devices)
            {
                Console.WriteLine(LookupString(3132));
                Console.WriteLine(LookupString(3206) + device.Key);
                foreach (string path in device.Value)
                {
                    Console.WriteLine(LookupString(3218) + path);
                }

                Console.WriteLine(LookupString(3132));
            }

            Console.WriteLine();

            // Stays false when the dictionary is empty or no key matches, and in that case every
            // device query below is skipped.
            bool opened = false;
            if (devices.Keys.Count > 0)
            {
                foreach (KeyValuePair<string, List<string>> device in devices)
                {
                    // Upper-casing makes the match independent of the key's case. Contains is
                    // ordinal and case-sensitive, so a match also needs the formatted ids to come
                    // out in upper case.
                    string key = device.Key.ToUpperInvariant();
                    string hexFormat = LookupString(3232);
                    // The first key holding either formatted id is opened and the loop ends, so
                    // OpenDevice is called at most once. Both conditions test the vendor id, so a
                    // key holding only the vendor id is taken by this first branch.
                    if (key.Contains(primaryProductId.ToString(hexFormat)) || key.Contains(vendorId.ToString(hexFormat)))
                    {
                        Console.WriteLine(LookupString(3240));
                        opened = hidLib.OpenDevice(device.Key);
                        break;
                    }

                    // Reached only when the key holds neither the primary id nor the vendor id, so
                    // in effect this branch matches on the secondary id alone.
                    if (key.Contains(secondaryProductId.ToString(hexFormat)) || key.Contains(vendorId.ToString(hexFormat)))
                    {
                        Console.WriteLine(LookupString(3254));
                        opened = hidLib.OpenDevice(device.Key);
                        break;
                    }
                }
            }

            Console.WriteLine(string.Format(LookupString(3270), opened));
            if (opened)
            {
                // The log callback is attached only after a successful open, so it is in place for
                // the firmware, battery and button calls that follow.
                hidLib.scbNTFFn += new XVIHIDLib.LogCallbackFn(OnLogMessage);
                Console.WriteLine(LookupString(3294));
                string firmwareVersion = hidLib.GetFWVer();
                Console.WriteLine(LookupString(3484) + firmwareVersion);
                string dongleFirmwareVersion = hidLib.GetDongleFWVer();
                Console.WriteLine(LookupString(3514) + dongleFirmwareVersion);

                // GetBattery fills both bytes through ref. Both start at 0, so zeros are printed
                // if the call leaves them unchanged.
                byte batteryLevel = 0;
                byte batteryState = 0;
                hidLib.GetBattery(ref batteryState, ref batteryLevel);
                Console.WriteLine(string.Format(LookupString(3546), batteryLevel));
                // A state of exactly 1 selects one message, and any other value selects the other.
                Console.WriteLine(batteryState == 1 ? LookupString(3588) : LookupString(3564));

                // The five names below use the same string ids that MapStringToCode tests, so they
                // resolve to button codes 1 to 5 in order, as long as no earlier-tested string
                // occurs inside a later name. Each is queried in profile 1 with an empty action.
                byte profileId = 1;
                DescribeButtonFunction(profileId, LookupString(2204), "");
                DescribeButtonFunction(profileId, LookupString(2228), "");
                DescribeButtonFunction(profileId, LookupString(3614), "");
                DescribeButtonFunction(profileId, LookupString(3630), "");
                DescribeButtonFunction(profileId, LookupString(3650), "");
                Console.WriteLine(LookupString(3668));
            }

            // Runs whether or not a device was opened.
            DocHelper.ExportApiMarkdown();
            Console.WriteLine(LookupString(3854));
            // Blocks until Enter is pressed, keeping the device open until then. CloseDevice runs
            // afterwards on both the opened and unopened paths.
            Console.ReadLine();
            hidLib.CloseDevice();
        }

        public static void OnDeviceNotify(string parentUSB, string eventType, string[] hidDeviceList)
        {
            // The same counter line is printed before and after the device list, so each
            // notification's output is bracketed by matching lines.
            Console.WriteLine(string.Format(LookupString(3932), notifyCount));
            Console.WriteLine(string.Concat(LookupString(792), eventType, LookupString(4034), parentUSB));
            // A null hidDeviceList would throw at Length, so the callback relies on always
            // receiving an array.
            for (int i = 0; i < hidDeviceList.Length; i++)
            {
                Console.WriteLine(LookupString(3218) + hidDeviceList[i]);
            }

            Console.WriteLine(string.Format(LookupString(3932), notifyCount));
            notifyCount++;
        }

        public static void OnLogMessage(string message)
        {
            // Prefixes each library log message with a fixed label before printing it.
            Console.WriteLine(LookupString(4042) + message);
        }

        /// <summary>
        /// Maps an action name to a function id, and fills data and size with the parameter bytes
        /// for it. The caller's buffer must hold at least 5 bytes, the largest payload written
        /// here. Only exact, case-sensitive matches count.
        /// </summary>
        public static byte EncodeButtonAction(string name, ref byte[] data, ref byte size)
        {
            byte functionId;
            // Branches are tested in order and the first string equal to name wins. Each branch
            // sets size to the number of data bytes it writes, and bytes at or beyond size are
            // left as they were.
            if (name == LookupString(4056))
            {
                functionId = (byte)FunctionID.OFF;
                // No parameters are needed, so size is 0 and data is not touched.
                size = 0;
            }
            else if (name == LookupString(4108))
            {
                functionId = (byte)FunctionID.ButtonCode;
                size = 1;
                data[0] = (byte)ButtonID.Unassigned;
            }
            else if (name == LookupString(4132))
            {
                functionId = (byte)FunctionID.X_Click;
                size = 5;
                // Five fixed bytes. This branch and the locked-DPI branch are the only ones that
                // write five bytes.
                data[0] = 1;
                data[1] = 1;
                data[2] = 2;
                data[3] = 0;
                data[4] = 100;
            }
            else if (name == LookupString(4194))
            {
                functionId = (byte)FunctionID.ButtonCode;
                size = 1;
                data[0] = (byte)ButtonID.LeftButton;
            }
            else if (name == LookupString(4252))
            {
                functionId = (byte)FunctionID.ButtonCode;
                size = 1;
                data[0] = (byte)ButtonID.RightButton;
            }
            else if (name == LookupString(4312))
            {
                functionId = (byte)FunctionID.ButtonCode;
                size = 1;
                data[0] = (byte)ButtonID.MiddleButton;
            }
            else if (name == LookupString(4374))
            {
                functionId = (byte)FunctionID.ButtonCode;
                size = 1;
                data[0] = (byte)ButtonID.BackwardButton;
            }
            else if (name == LookupString(4428))
            {
                functionId = (byte)FunctionID.ButtonCode;
                size = 1;
                data[0] = (byte)ButtonID.ForwardButton;
            }
            else if (name == LookupString(4480))
            {
                functionId = (byte)FunctionID.ButtonCode;
                size = 1;
                data[0] = (byte)ButtonID.ScrollUp;
            }
            else if (name == LookupString(4534))
            {
                functionId = (byte)FunctionID.ButtonCode;
                size = 1;
                data[0] = (byte)ButtonID.ScrollDown;
            }
            else if (name == LookupString(4592))
            {
                functionId = (byte)FunctionID.Profile;
                size = 1;
                data[0] = (byte)Profile.ProfileLoopUp;
            }
            else if (name == LookupString(4644))
            {
                functionId = (byte)FunctionID.ReportRate;
                size = 1;
                data[0] = (byte)PollingRate.LoopUp;
            }
            else if (name == LookupString(4704))
            {
                functionId = (byte)FunctionID.LOD;
                size = 1;
                data[0] = (byte)LOD.LoopUp;
            }
            else if (name == LookupString(4748))
            {
                functionId = (byte)FunctionID.DPI;
                size = 1;
                data[0] = (byte)DPI.DPIStageCycleUp;
            }
            else if (name == LookupString(4800))
            {
                functionId = (byte)FunctionID.DPI;
                size = 1;
                data[0] = (byte)DPI.DPIStageDown;
            }
            else if (name == LookupString(4860))
            {
                functionId = (byte)FunctionID.DPI;
                size = 1;
                data[0] = (byte)DPI.DPIStageUp;
            }
            else if (name == LookupString(4916))
            {
                functionId = (byte)FunctionID.DPI;
                size = 5;
                data[0] = (byte)DPI.DPIStageLock;
                // BitConverter uses host byte order. On a little-endian host, 800 (0x0320) gives
                // {0x20, 0x03}, so the writes below store 0x03, 0x20 twice, which is the value
                // high byte first. DescribeButtonFunction reads it back as (0x03 << 8) + 0x20 =
                // 800.
                byte[] dpiBytes = BitConverter.GetBytes(DefaultDpi);
                data[1] = dpiBytes[1];
                data[2] = dpiBytes[0];
                data[3] = dpiBytes[1];
                data[4] = dpiBytes[0];
            }
            else if (name == LookupString(4968))
            {
                functionId = (byte)FunctionID.ConsumerKeys;
                size = 2;
                // Consumer-key payloads are two bytes, high then low: 1 and 131 give 1 * 256 + 131
                // = 387. DescribeButtonFunction rebuilds the value the same way from response[12]
                // and response[13].
                data[0] = 1;
                data[1] = 131;
            }
            else if (name == LookupString(5038))
            {
                functionId = (byte)FunctionID.ConsumerKeys;
                size = 2;
                data[0] = 0;
                data[1] = 205;
            }
            else if (name == LookupString(5094))
            {
                functionId = (byte)FunctionID.ConsumerKeys;
                size = 2;
                data[0] = 0;
                data[1] = 181;
            }
            else if (name == LookupString(5140))
            {
                functionId = (byte)FunctionID.ConsumerKeys;
                size = 2;
                data[0] = 0;
                data[1] = 182;
            }
            else if (name == LookupString(5194))
            {
                functionId = (byte)FunctionID.ConsumerKeys;
                size = 2;
                data[0] = 0;
                data[1] = 233;
            }
            else if (name == LookupString(5248))
            {
                functionId = (byte)FunctionID.ConsumerKeys;
                size = 2;
                data[0] = 0;
                data[1] = 234;
            }
            else if (name == LookupString(5306))
            {
                functionId = (byte)FunctionID.ConsumerKeys;
                size = 2;
                data[0] = 0;
                data[1] = 226;
            }
            else if (name == LookupString(5352))
            {
                functionId = (byte)FunctionID.ConsumerKeys;
                size = 2;
                data[0] = 0;
                data[1] = 183;
            }
            else if (name == LookupString(5398))
            {
                functionId = (byte)FunctionID.ConsumerKeys;
                size = 2;
                data[0] = 1;
                data[1] = 146;
            }
            else if (name == LookupString(5456))
            {
                functionId = (byte)FunctionID.ConsumerKeys;
                size = 2;
                data[0] = 1;
                data[1] = 148;
            }
            else if (name == LookupString(5502))
            {
                functionId = (byte)FunctionID.ConsumerKeys;
                size = 2;
                data[0] = 2;
                data[1] = 35;
            }
            else if (name == LookupString(5548))
            {
                functionId = (byte)FunctionID.ConsumerKeys;
                size = 2;
                data[0] = 2;
                data[1] = 39;
            }
            else if (name == LookupString(5600))
            {
                functionId = (byte)FunctionID.ConsumerKeys;
                size = 2;
                data[0] = 1;
                data[1] = 138;
            }
            else if (name == LookupString(5648))
            {
                functionId = (byte)FunctionID.ConsumerKeys;
                size = 2;
                data[0] = 1;
                data[1] = 150;
            }
            else if (name == LookupString(5702))
            {
                functionId = (byte)FunctionID.ConsumerKeys;
                size = 2;
                data[0] = 0;
                data[1] = 111;
            }
            else if (name == LookupString(5760))
            {
                functionId = (byte)FunctionID.ConsumerKeys;
                size = 2;
                data[0] = 0;
                data[1] = 112;
            }
            else if (name == LookupString(5822))
            {
                functionId = (byte)FunctionID.ConsumerKeys;
                size = 2;
                data[0] = 1;
                data[1] = 163;
            }
            else if (name == LookupString(5880))
            {
                functionId = (byte)FunctionID.ConsumerKeys;
                size = 2;
                data[0] = 2;
                data[1] = 27;
            }
            else if (name == LookupString(5926))
            {
                functionId = (byte)FunctionID.ConsumerKeys;
                size = 2;
                data[0] = 2;
                data[1] = 28;
            }
            else if (name == LookupString(5970))
            {
                functionId = (byte)FunctionID.ConsumerKeys;
                size = 2;
                data[0] = 2;
                data[1] = 29;
            }
            else if (name == LookupString(6018))
            {
                functionId = (byte)FunctionID.KeyboardCode;
                size = 2;
                // Copies the two public defaults, which are 0 unless a caller changes them.
                // DescribeButtonFunction reads a keyboard reply's bytes 12 and 13 as modifier and
                // key usage.
                data[0] = DefaultState;
                data[1] = DefaultSubState;
            }
            else if (name == LookupString(6080))
            {
                functionId = (byte)FunctionID.MacroI;
                size = 3;
                // PayloadLength is written high byte first: 300 (0x012C) becomes 0x01, 0x2C on a
                // little-endian host, and the default 0 gives two zero bytes. The third byte is
                // fixed at 1 here, while the next branch takes it from DefaultMode.
                byte[] lengthBytes = BitConverter.GetBytes(PayloadLength);
                data[0] = lengthBytes[1];
                data[1] = lengthBytes[0];
                data[2] = 1;
            }
            else if (name == LookupString(6094))
            {
                functionId = (byte)FunctionID.MacroI;
                size = 3;
                byte[] lengthBytes = BitConverter.GetBytes(PayloadLength);
                data[0] = lengthBytes[1];
                data[1] = lengthBytes[0];
                data[2] = DefaultMode;
            }
            else if (name == LookupString(6110))
            {
                functionId = (byte)FunctionID.MacroII;
                size = 2;
                // MacroII and MacroIII send only the two length bytes, in the same high-then-low
                // order.
                byte[] lengthBytes = BitConverter.GetBytes(PayloadLength);
                data[0] = lengthBytes[1];
                data[1] = lengthBytes[0];
            }
            else if (name == LookupString(6126))
            {
                functionId = (byte)FunctionID.MacroIII;
                size = 2;
                byte[] lengthBytes = BitConverter.GetBytes(PayloadLength);
                data[0] = lengthBytes[1];
                data[1] = lengthBytes[0];
            }
            else
            {
                // A name matching no branch gives function id 255 and size 10 but writes no bytes,
                // so the request carries whatever data already holds. DescribeButtonFunction
                // passes a freshly zeroed array.
                functionId = 255;
                size = 10;
            }

            return functionId;
        }

        public static byte MapStringToCode(string name)
        {
            // Substring tests run in a fixed order and the first match decides, so a name
            // containing two tested strings gets the earlier code. A null name throws from
            // Contains, and a name containing none of them returns 0.
            if (name.Contains(LookupString(2204)))
            {
                return 1;
            }

            if (name.Contains(LookupString(2228)))
            {
                return 2;
            }

            if (name.Contains(LookupString(3614)))
            {
                return 3;
            }

            if (name.Contains(LookupString(3630)))
            {
                return 4;
            }

            if (name.Contains(LookupString(3650)))
            {
                return 5;
            }

            // Code 20 uses the same string id that DescribeButtonFunction returns for an
            // unrecognised DPI action.
            if (name.Contains(LookupString(6142)))
            {
                return 20;
            }

            return 0;
        }

        public static string DescribeButtonFunction(byte profileId, string buttonName, string action)
        {
            // The runtime zero-fills this 255-byte buffer, which is far larger than the five bytes
            // EncodeButtonAction can write.
            byte[] data = new byte[255];
            byte dataSize = 0;
            byte buttonId = MapStringToCode(buttonName);
            byte functionId = EncodeButtonAction(action, ref data, ref dataSize);
            // The reply is read by fixed index: byte 10 is the function id and bytes 12 onward are
            // its parameters. The locked-DPI case reads up to index 14, so a shorter reply throws
            // IndexOutOfRangeException there.
            byte[] response = hidLib.GetButton(profileId, buttonId, functionId, data, dataSize);

            // Casting a byte to the enum never fails. A value with no named member matches none of
            // the tests below and reaches the final fallback string.
            FunctionID function = (FunctionID)response[10];
            if (function == FunctionID.ButtonCode)
            {
                ButtonID button = (ButtonID)response[12];
                if (button == ButtonID.LeftButton)
                {
                    return LookupString(6152);
                }

                if (button == ButtonID.RightButton)
                {
                    return LookupString(6160);
                }

                if (button == ButtonID.MiddleButton)
                {
                    return LookupString(6168);
                }

                if (button == ButtonID.ForwardButton)
                {
                    return LookupString(6176);
                }

                if (button == ButtonID.BackwardButton)
                {
                    return LookupString(6186);
                }

                if (button == ButtonID.ScrollUp)
                {
                    return LookupString(6196);
                }

                if (button == ButtonID.ScrollDown)
                {
                    return LookupString(6208);
                }

                // Other button values use the enum name with one substring replaced. An undefined
                // value's ToString gives its digits.
                return button.ToString().Replace(LookupString(6220), LookupString(6236));
            }

            if (function == FunctionID.OFF)
            {
                return LookupString(6254);
            }

            if (function == FunctionID.KeyboardCode)
            {
                Modifier modifier = (Modifier)response[12];
                // Byte 12 is taken as the modifier and byte 13 as the usage id handed to the
                // converter.
                string keyName = keyConverter.ConvertUsageID2DisplayStr(response[13]);
                if (modifier == Modifier.L_Win)
                {
                    return LookupString(6264) + keyName;
                }

                if (modifier == Modifier.R_Win)
                {
                    return LookupString(6280) + keyName;
                }

                if (modifier == Modifier.None)
                {
                    // The ?? turns a null key name into an empty string. The concatenation and
                    // Format branches also render a null name as empty.
                    return keyName ?? "";
                }

                return string.Format(LookupString(6296), modifier, keyName);
            }

            if (function == FunctionID.ConsumerKeys)
            {
                // Two bytes are rebuilt high byte first, so reply bytes 0x01, 0x83 give 387, the
                // same value as the first consumer payload EncodeButtonAction writes.
                ConsumerKey consumerKey = (ConsumerKey)((response[12] << 8) + response[13]);
                if (consumerKey == ConsumerKey.MediaSelect)
                {
                    return LookupString(6314);
                }

                if (consumerKey == ConsumerKey.MediaPlayPause)
                {
                    return LookupString(6328);
                }

                if (consumerKey == ConsumerKey.NextTrack)
                {
                    return LookupString(6342);
                }

                if (consumerKey == ConsumerKey.PreviousTrack)
                {
                    return LookupString(6352);
                }

                if (consumerKey == ConsumerKey.VolumeUp)
                {
                    return LookupString(6362);
                }

                if (consumerKey == ConsumerKey.VolumeDown)
                {
                    return LookupString(6372);
                }

                if (consumerKey == ConsumerKey.MuteSound)
                {
                    return LookupString(6382);
                }

                if (consumerKey == ConsumerKey.MediaStop)
                {
                    return LookupString(6390);
                }

                if (consumerKey == ConsumerKey.Calc)
                {
                    return LookupString(6402);
                }

                if (consumerKey == ConsumerKey.MyComputer)
                {
                    return LookupString(6416);
                }

                if (consumerKey == ConsumerKey.WWWHome)
                {
                    return LookupString(6428);
                }

                if (consumerKey == ConsumerKey.WWWRefresh)
                {
                    return LookupString(6440);
                }

                if (consumerKey == ConsumerKey.MyExplorer)
                {
                    return LookupString(6448);
                }

                if (consumerKey == ConsumerKey.MyMail)
                {
                    return LookupString(6458);
                }

                if (consumerKey == ConsumerKey.LightingUp)
                {
                    return LookupString(6470);
                }

                if (consumerKey == ConsumerKey.LightingDown)
                {
                    return LookupString(6480);
                }

                // Consumer codes not listed above return an empty string rather than a number.
                return "";
            }

            if (function == FunctionID.PowerKeys)
            {
                PowerKey powerKey = (PowerKey)response[12];
                // Returns the enum name, or the number when the value has no named member.
                return powerKey.ToString();
            }

            if (function == FunctionID.DPI)
            {
                DPI dpiAction = (DPI)response[12];
                if (dpiAction == DPI.DPIStageLock)
                {
                    // Reads the locked value big-endian from bytes 13 and 14: 0x03, 0x20 give 3 *
                    // 256 + 32 = 800, the same layout as the DefaultDpi payload.
                    return LookupString(6490) + string.Format(LookupString(6506), (response[13] << 8) + response[14]);
                }

                if (dpiAction == DPI.DPIStageCycleUp)
                {
                    return LookupString(6518);
                }

                if (dpiAction == DPI.DPIStageDown)
                {
                    return LookupString(6532);
                }

                if (dpiAction == DPI.DPIStageUp)
                {
                    return LookupString(6544);
                }

                return LookupString(6142);
            }

            if (function == FunctionID.Profile)
            {
                // A profile reply is described without reading any parameter bytes.
                return LookupString(6556);
            }

            if (function == FunctionID.ReportRate)
            {
                PollingRate pollingRate = (PollingRate)response[12];
                if (pollingRate == PollingRate.LoopUp)
                {
                    return LookupString(6564);
                }

                // Only the loop value gets a fixed string. Other rates use the enum name, or
                // digits when the value has no named member.
                return pollingRate.ToString();
            }

            if (function == FunctionID.LOD)
            {
                LOD liftOff = (LOD)response[12];
                if (liftOff == LOD.LoopUp)
                {
                    return LookupString(6574);
                }

                // Same rule as polling rate: a fixed string for the loop value and the enum name
                // otherwise.
                return liftOff.ToString();
            }

            if (function == FunctionID.MacroI)
            {
                // Macro ids are two bytes, high byte first, the same order EncodeButtonAction uses
                // for the PayloadLength bytes.
                ushort macroId = (ushort)((response[12] << 8) + response[13]);
                return string.Format(LookupString(6586), macroId);
            }

            if (function == FunctionID.MacroII)
            {
                ushort macroId = (ushort)((response[12] << 8) + response[13]);
                return string.Format(LookupString(6616), macroId);
            }

            if (function == FunctionID.MacroIII)
            {
                ushort macroId = (ushort)((response[12] << 8) + response[13]);
                return string.Format(LookupString(6648), macroId);
            }

            // Reached by function ids not handled above, including any value without an enum
            // member.
            return LookupString(6682);
        }

        internal static string LookupString(int id)
        {
            // Every string in this class is fetched through this call by numeric id. The result is
            // cast to string, so a non-string value throws InvalidCastException while null passes
            // through.
            return (string)BoxingHelper.soLo7sxg1m(id);
        }
    }
}
