using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using SimulatedMouse;
using Xunit;

namespace DriverLibrary.Tests
{
    public class DeviceTests : OpenDeviceTest
    {
        [Fact]
        public void NotificationReachesNtfCallbackAsHexPairs()
        {
            List<string> received = new List<string>();
            lib.scbNTFFn += ntf => { lock (received) received.Add(ntf); };

            // The reader thread opens its stream after OpenDevice returns, so the report is sent
            // again until it is heard.
            Assert.True(Setup.WaitFor(() =>
            {
                Simulator.Secondary.SendInputReport(new byte[] { 0x04, 0x1F, 0x00, 0xAB, 0, 0, 0, 0, 0x0C });
                Thread.Sleep(50);
                lock (received) return received.Count > 0;
            }));
            // The report comes back as upper-case hex pairs split by single spaces, first byte
            // included and zero bytes written as 00.
            Assert.Equal("04 1F 00 AB 00 00 00 00 0C", received[0]);

            // Closing releases every stream the open took on the collection.
            lib.CloseDevice();
            Assert.Equal(0, Simulator.Secondary.OpenStreams);
        }

        [Fact]
        public void DeviceInfoComesFromMouseAndReceiver()
        {
            firmware.ChargeState = 1;
            firmware.BatteryPercent = 57;
            byte state = 0, percent = 0;

            lib.GetBattery(ref state, ref percent);

            // The stub's default versions are 1,2,3,4 for the mouse and 5,6,7,8 for the receiver,
            // joined here with dots.
            Assert.Equal("1.2.3.4", lib.GetFWVer());
            Assert.Equal("5.6.7.8", lib.GetDongleFWVer());
            Assert.Equal((1, 57), (state, percent));
            // The library's own version is fixed and does not come from either device.
            Assert.Equal("101.101.3.6950", lib.GetDLLVer());
            // A known code gives its enum name; an unknown one falls back to the number as text.
            Assert.Equal("DeviceNotFound", lib.GetErrorCodeDesc(1001));
            Assert.Equal("42", lib.GetErrorCodeDesc(42));
        }

        [Fact]
        public void DpiSettingsAreReadBack()
        {
            byte active = 0;
            byte enable = 0;
            byte[] colours = new byte[6];

            // Each pair is a value high byte first: 0x0640 is 1600, 0x0C80 is 3200.
            lib.SetDPIStageInfo(new byte[] { 1, 2, 0x06, 0x40, 0x06, 0x40 }, 6);
            lib.SetDPIStageInfo(new byte[] { 1, 3, 0x0C, 0x80, 0x0C, 0x80 }, 6);
            lib.SetActiveDPI(1, 3);
            byte[] stage = lib.GetDPIStageInfo(1, 2, ref active);
            // The arguments start at byte 8 of the reply: the stage number, then the four value
            // bytes as written.
            Assert.Equal(new byte[] { 2, 0x06, 0x40, 0x06, 0x40 }, stage.Skip(8).Take(5).ToArray());
            // The active stage comes back with the stage read and still holds the 3 set above.
            Assert.Equal(3, active);
            lib.SetActiveDPI(1, 2);
            lib.GetActiveDPI(1, ref active);
            Assert.Equal(2, active);

            lib.SetDPIStageColors(1, new byte[] { 255, 0, 0, 0, 255, 0 });
            lib.GetDPIStageColors(1, 2, ref colours);
            Assert.Equal(new byte[] { 255, 0, 0, 0, 255, 0 }, colours);

            // The last argument picks the slot, so the write for 5 leaves the one for 4, whose
            // enable of 1 is read back.
            lib.SetDPISpecial(1, 1600, 800, 1, 4);
            lib.SetDPISpecial(1, 400, 400, 0, 5);
            lib.GetDPISpecial(1, ref enable, 4);
            Assert.Equal(1, enable);

            lib.SetDPIXYStatus(1, 1);
            lib.GetDPIXYStatus(1, ref enable);
            Assert.Equal(1, enable);
        }

        [Fact]
        public void SensorAndTimingSettingsAreReadBack()
        {
            byte a = 0, b = 0;
            lib.SetPollingInfo(1, 4);
            lib.GetPollingInfo(1, ref a);
            Assert.Equal(4, a);

            // LOD and debounce share command 8 in two groups: one leaves the other.
            byte lod = 2;
            lib.SetLOD(1, ref lod);
            lib.SetDebounceTime(1, 9);
            lib.GetDebounceTime(1, ref a);
            Assert.Equal((2, 9), (lib.GetLOD(1), a));

            ushort sleep = 300;
            lib.SetSleepTime(1, ref sleep);
            Assert.Equal(300, lib.GetSleepTime(1));

            lib.SetAngleTune(1, 10);
            Assert.Equal(10, lib.GetAngleTune(1));

            lib.SetAngleSnap(1, 1);
            lib.GetAngleSnap(1, ref a);
            lib.SetRippleControl(1, 1);
            lib.GetRippleControl(1, ref b);
            Assert.Equal((1, 1), (a, b));

            lib.SetMotionSync(1, 1);
            lib.GetMotionSync(1, ref a);
            Assert.Equal(1, a);

            lib.SetBtnSPDTState(1, 1, 2);
            lib.GetBtnSPDTState(1, ref a, ref b);
            Assert.Equal((1, 2), (a, b));

            byte speed = 3, direction = 1;
            lib.SetScrollDirectionSpeed(1, ref speed, ref direction);
            // Cleared so the assertion proves the read filled them in.
            speed = direction = 0;
            lib.GetScrollDirectionSpeed(1, ref speed, ref direction);
            Assert.Equal((3, 1), (speed, direction));

            lib.SetSensorWorkState(1, 2);
            lib.GetSensorWorkState(1, ref a, ref b);
            Assert.Equal(2, a);

            byte enableSwitch = 1;
            lib.SetButtonSwitchEnable(1, ref enableSwitch);
            // Cleared so the assertion proves the read filled it in.
            enableSwitch = 0;
            lib.GetButtonSwitchEnable(1, ref enableSwitch);
            Assert.Equal(1, enableSwitch);
        }

        [Fact]
        public void ProfilesSwitchAndResetToFactorySettings()
        {
            byte profile = 2;
            Assert.True(lib.SetProfileID(ref profile));
            Assert.Equal(2, lib.GetProfileID());

            byte rate = 0;
            lib.SetPollingInfo(2, 5);
            // Resetting drops the profile's stored settings, so the read falls back to the factory
            // value 0.
            lib.ResetProfile(2);
            lib.GetPollingInfo(2, ref rate);
            Assert.Equal(0, rate);

            // Button 1 of profile 2 remapped, then Default brings back the left button.
            lib.SetButton(2, 1, 4, new byte[] { 0, 0x04 }, 2);
            Assert.True(lib.Default());
            // Reply bytes 10 to 12 hold the factory mapping of button 1: function 1, then 1 and
            // the button number.
            Assert.Equal(new byte[] { 1, 1, 1 }, lib.GetButton(2, 1, 0, new byte[0], 0).Skip(10).Take(3).ToArray());
            // Default also makes profile 0 active again.
            Assert.Equal(0, lib.GetProfileID());
        }

        [Fact]
        public void MacroIsWrittenInChunksAndReadBack()
        {
            byte[] macro = Enumerable.Range(1, 40).Select(i => (byte)i).ToArray();
            byte[] size = new byte[6];
            byte[] data = new byte[7 + 20];
            byte[] name = null;

            // 0x0102 is macro 258.
            Assert.True(lib.AllocateMacroDataSize(0x0102, 40));
            // Two chunks of 20 at offsets 0 and 20 fill the 40 bytes exactly; a chunk past the end
            // is refused.
            Assert.True(lib.SetMacroData(0x0102, 0, 20, macro.Take(20).ToArray()));
            Assert.True(lib.SetMacroData(0x0102, 20, 20, macro.Skip(20).ToArray()));
            lib.GetMacroDataSize(0x0102, ref size);
            // The last four bytes hold the length 40, high byte first.
            Assert.Equal(new byte[] { 0, 0, 0, 40 }, size.Skip(2).ToArray());

            // data[0..1] the id, data[2..5] the offset, data[6] the size, both high byte first.
            new byte[] { 0x01, 0x02, 0, 0, 0, 20, 20 }.CopyTo(data, 0);
            lib.GetMacroData(0x0102, data, 20);
            // The 20 bytes after the 7-byte header are the second chunk.
            Assert.Equal(macro.Skip(20).ToArray(), data.Skip(7).ToArray());

            lib.SetMacroName(0x0102, Encoding.ASCII.GetBytes("Burst"));
            lib.GetMacroName(0x0102, ref name);
            Assert.Equal("Burst", Encoding.ASCII.GetString(name));
        }

        [Fact]
        public void RefusedMacroWriteAndReadFailAfterRetries()
        {
            Assert.True(lib.AllocateMacroDataSize(7, 10));

            // 20 bytes do not fit in a 10-byte macro, so every try is refused and the call gives
            // false.
            Assert.False(lib.SetMacroData(7, 0, 20, new byte[20]));

            // A read past the macro's end is refused: the caller's buffer keeps what it held.
            byte[] data = { 0, 7, 0, 0, 0, 0, 20, 0xEE, 0xEE, 0xEE };
            lib.GetMacroData(7, data, 20);
            Assert.Equal(new byte[] { 0xEE, 0xEE, 0xEE }, data.Skip(7).ToArray());
            // A request still refused after its retries ends as UnknownError.
            Assert.Equal(XVIHIDLib.ErrorCode.UnknownError, lib.errorCode);
        }

        [Fact]
        public void BusyAndRefusedRepliesAreWaitedOut()
        {
            byte active = 0, refused = 0;
            lib.SetActiveDPI(4, 3);
            // 0x0102 is 258, so both bytes must survive the round trip.
            ushort sleep = 0x0102;
            lib.SetSleepTime(4, ref sleep);

            // GetActiveDPI goes through SendCommandAndVerify, GetSleepTime through ExchangeReport;
            // a busy reply is polled again, a refused request is sent again.
            firmware.BusyReplies = 2;
            lib.GetActiveDPI(4, ref active);
            firmware.RefusedReplies = 1;
            lib.GetActiveDPI(4, ref refused);
            // Two busy replies in a row are still waited out.
            firmware.BusyReplies = 2;
            Assert.Equal(0x0102, lib.GetSleepTime(4));
            Assert.Equal((3, 3), (active, refused));
        }
    }
}
