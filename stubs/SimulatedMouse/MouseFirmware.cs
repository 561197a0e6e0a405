// Stand-in for the firmware of the wireless mouse and its receiver, as XVIHIDLib speaks to it
// through the receiver's primary HID collection. Each request is a 65-byte feature report:
// byte 1 status, 3 target (2 the mouse, 0 the receiver), 4 length, 5 group, 6 command (bit 7
// set: the read of the same setting), 7 profile, 8 on arguments. GetFeature answers with the
// reply to the last SetFeature: the request echoed, status 0xA1, and what a read asks for.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SimulatedMouse
{
    public class MouseFirmware
    {
        public const byte Busy = 0xA0;
        public const byte Done = 0xA1;
        public const byte Refused = 0xA2;

        private const int ReportLength = 65;
        private const int Arguments = 8;
        private const int MacroMemory = 0x10000;

        // The settings that a write stores and the matching read returns, as group << 8 | command.
        private static readonly HashSet<int> Settings = new HashSet<int>
        {
            0x0007, 0x0008, 0x0022, 0x0023,
            0x0100, 0x0101, 0x0102, 0x0104, 0x0108, 0x0109, 0x010A, 0x010D, 0x0114, 0x0117, 0x0118,
            0x0201,
            0x0300, 0x0303
        };

        private readonly object sync = new object();
        private readonly Dictionary<int, byte[]> settings = new Dictionary<int, byte[]>();
        private readonly Dictionary<int, byte[]> macros = new Dictionary<int, byte[]>();
        private readonly Dictionary<int, byte[]> macroNames = new Dictionary<int, byte[]>();
        private byte[] reply = new byte[ReportLength];
        private byte activeProfile;

        public byte[] MouseVersion { get; set; } = { 1, 2, 3, 4 };
        public byte[] ReceiverVersion { get; set; } = { 5, 6, 7, 8 };
        public byte ChargeState { get; set; }
        public byte BatteryPercent { get; set; } = 100;

        /// <summary>The next this many replies come back busy, before the real one.</summary>
        public int BusyReplies { get; set; }

        /// <summary>The next this many requests are refused and not carried out.</summary>
        public int RefusedReplies { get; set; }

        internal void SetFeature(byte[] buffer, int offset, int count)
        {
            byte[] request = new byte[ReportLength];
            Array.Copy(buffer, offset, request, 0, Math.Min(count, ReportLength));
            lock (sync)
            {
                if (RefusedReplies > 0)
                {
                    RefusedReplies--;
                    reply = Status(request, Refused);
                }
                else
                {
                    reply = Handle(request);
                }
            }
        }

        internal void GetFeature(byte[] buffer, int offset, int count)
        {
            lock (sync)
            {
                byte[] answer = reply;
                if (BusyReplies > 0)
                {
                    BusyReplies--;
                    answer = Status(reply, Busy);
                }
                Array.Copy(answer, 0, buffer, offset, Math.Min(count, ReportLength));
            }
        }

        // The request's header, bytes 0 to 6, with the given status and no arguments.
        private static byte[] Status(byte[] request, byte status)
        {
            byte[] answer = new byte[ReportLength];
            Array.Copy(request, answer, 7);
            answer[1] = status;
            return answer;
        }

        private byte[] Handle(byte[] request)
        {
            byte[] answer = (byte[])request.Clone();
            answer[1] = Done;
            int group = request[5];
            int command = request[6] & 0x7F;
            bool read = (request[6] & 0x80) != 0;
            byte profile = request[7];

            if (group == 4)
            {
                return Macro(request, answer);
            }

            if (group == 0 && request[6] == 0x81)
            {
                Array.Copy(request[3] == 0 ? ReceiverVersion : MouseVersion, 0, answer, 7, 4);
            }
            else if (group == 0 && request[6] == 0x83)
            {
                answer[7] = ChargeState;
                answer[8] = BatteryPercent;
            }
            else if (group == 0 && command == 0x05)
            {
                if (read)
                {
                    answer[7] = activeProfile;
                }
                else
                {
                    activeProfile = profile;
                }
            }
            else if (group == 0 && request[6] == 0x0D)
            {
                foreach (int key in settings.Keys.Where(k => (byte)(k >> 8) == profile).ToList())
                {
                    settings.Remove(key);
                }
            }
            else if (group == 0 && request[6] == 0x00)
            {
                settings.Clear();
                macros.Clear();
                macroNames.Clear();
                activeProfile = 0;
            }
            else if (Settings.Contains(group << 8 | command))
            {
                // Buttons are kept per button (byte 8), DPI stages per stage (byte 8, or 13 for the
                // special DPI).
                int stageByte = (group == 3 && command == 0x00) || (group == 1 && command == 0x01) ? 8
                    : group == 1 && command == 0x17 ? 13 : 0;
                byte sub = stageByte == 0 ? (byte)0 : request[stageByte];
                int key = group << 24 | command << 16 | profile << 8 | sub;
                if (read)
                {
                    byte[] stored;
                    if (!settings.TryGetValue(key, out stored))
                    {
                        stored = Factory(group, command, stageByte, sub);
                    }
                    Array.Copy(stored, 0, answer, Arguments, stored.Length);
                }
                else
                {
                    settings[key] = request.Skip(Arguments).ToArray();
                }
            }
            else
            {
                return Status(request, Refused);
            }

            return answer;
        }

        // Factory settings: buttons 1 to 5 send their own button codes (function 1), the rest is 0.
        private static byte[] Factory(int group, int command, int stageByte, byte sub)
        {
            byte[] arguments = new byte[ReportLength - Arguments];
            if (stageByte != 0)
            {
                arguments[stageByte - Arguments] = sub;
            }
            if (group == 3 && command == 0x00 && sub >= 1 && sub <= 5)
            {
                arguments[10 - Arguments] = 1;
                arguments[11 - Arguments] = 1;
                arguments[12 - Arguments] = sub;
            }
            return arguments;
        }

        private byte[] Macro(byte[] request, byte[] answer)
        {
            // Data commands carry the macro id high byte first, name commands low byte first.
            int id = request[7] << 8 | request[8];
            int nameId = request[8] << 8 | request[7];
            uint address = (uint)(request[9] << 24 | request[10] << 16 | request[11] << 8 | request[12]);
            int size = request[13];
            byte[] macro;
            macros.TryGetValue(id, out macro);

            switch (request[6])
            {
                case 0x01:
                    if (address > MacroMemory)
                    {
                        return Status(request, Refused);
                    }
                    macros[id] = new byte[address];
                    break;
                case 0x81:
                    uint length = macro == null ? 0 : (uint)macro.Length;
                    answer[9] = (byte)(length >> 24);
                    answer[10] = (byte)(length >> 16);
                    answer[11] = (byte)(length >> 8);
                    answer[12] = (byte)length;
                    break;
                case 0x03:
                case 0x83:
                    if (macro == null || address + size > macro.Length || 14 + size > ReportLength)
                    {
                        return Status(request, Refused);
                    }
                    if (request[6] == 0x03)
                    {
                        Array.Copy(request, 14, macro, address, size);
                    }
                    else
                    {
                        Array.Copy(macro, address, answer, 14, size);
                    }
                    break;
                case 0x85:
                    int nameLength = request[4] - 3;
                    if (nameLength < 0 || 10 + nameLength > ReportLength)
                    {
                        return Status(request, Refused);
                    }
                    macroNames[nameId] = request.Skip(10).Take(nameLength).ToArray();
                    break;
                case 0x86:
                    byte[] name;
                    if (!macroNames.TryGetValue(nameId, out name))
                    {
                        name = new byte[0];
                    }
                    answer[9] = (byte)name.Length;
                    Array.Copy(name, 0, answer, 10, name.Length);
                    break;
                default:
                    return Status(request, Refused);
            }
            return answer;
        }
    }
}
