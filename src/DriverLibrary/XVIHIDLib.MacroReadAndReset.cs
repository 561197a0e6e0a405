/*
 * Sends fixed-length command reports to the device and reads back replies for macro data and macro
 * names, and sends default and profile-reset commands. Each exchange fills a zeroed buffer of
 * nCmdLength bytes, calls SetReport, spins until WaitToSucess finds IsSend false or the delay
 * ends, then calls GetReport. GetMacroData is the only method that checks the reply and retries.
 * Default and ResetProfile send without reading a reply.
 */
using HidSharp;
using System;
using System.Text;
using System.Threading;

namespace DriverLibrary
{
    public partial class XVIHIDLib
    {
        /// <summary>
        /// Get Macro setting
        /// </summary>
        /// <param name="macroID">Macro Index Number</param>
        /// <param name="data">Each macro defining Keyboard, Mouse.. Command Data</param>
        /// <param name="dataSize">Data Size</param>
        public void GetMacroData(ushort macroID, byte[] data, uint dataSize)
        {
            byte[] temp;
            byte[] GetMacroBuff = new byte[nCmdLength];

            int ErrorCount = 0;
            bool bMatch;

            //get ~ report
            temp = new byte[nCmdLength];

            //macro id
            temp[8] = data[1];
            temp[7] = data[0];

            //get macro
            temp[3] = 2;
            // The byte cast wraps, so data[6] of 250 gives 1 here.
            temp[4] = (byte)(data[6] + 7);
            temp[5] = 4;
            temp[6] = 131;

            int i;

            // These four bytes, data[2] to data[5], are what the reply must echo back in bytes 9
            // to 12.
            for (i = 0; i < 4; i++)
            {
                temp[9 + i] = data[2 + i];
            }

            temp[13] = data[6];

            SetReport(temp, nCmdLength);
            SpinWait.SpinUntil(() => WaitToSucess(), nDelaymsBetweenSetGet);

            // A reply matches only when byte 1 is 161 and bytes 9 to 12 equal data[2] to data[5];
            // this check is repeated after every read below.
            GetReport(ref GetMacroBuff, nCmdLength);

            //macro status
            bMatch = (GetMacroBuff[1] == 161) && (GetMacroBuff[9] == data[2])
                && (GetMacroBuff[10] == data[3]) && (GetMacroBuff[11] == data[4])
                && (GetMacroBuff[12] == data[5]);

            // Retries up to 20 full resends; when all fail, errorCode is set and data is left as it
            // was.
            while (!bMatch && ErrorCount < 20)
            {
                // A status below 161 gets up to ten more reads without a resend, each after a wait
                // of up to 200 ms. A status above 161 goes straight to a resend.
                if (GetMacroBuff[1] < 161)
                {
                    for (i = 0; i < 10; i++)
                    {
                        SpinWait.SpinUntil(() => WaitToSucess(), 200);
                        Array.Clear(GetMacroBuff, 0, GetMacroBuff.Length);
                        GetReport(ref GetMacroBuff, nCmdLength);

                        //macro status
                        bMatch = (GetMacroBuff[1] == 161) && (GetMacroBuff[9] == data[2])
                            && (GetMacroBuff[10] == data[3]) && (GetMacroBuff[11] == data[4])
                            && (GetMacroBuff[12] == data[5]);

                        if (bMatch)
                        {
                            break;
                        }
                    }

                    if (bMatch)
                    {
                        break;
                    }
                }

                //resend get macro
                SpinWait.SpinUntil(() => WaitToSucess(), 200);
                Array.Clear(GetMacroBuff, 0, GetMacroBuff.Length);
                SetReport(temp, nCmdLength);
                SpinWait.SpinUntil(() => WaitToSucess(), 200);
                GetReport(ref GetMacroBuff, nCmdLength);

                //macro status
                bMatch = (GetMacroBuff[1] == 161) && (GetMacroBuff[9] == data[2])
                    && (GetMacroBuff[10] == data[3]) && (GetMacroBuff[11] == data[4])
                    && (GetMacroBuff[12] == data[5]);

                // Only a failed resend counts, so the worst case is 20 resends, each possibly
                // preceded by ten extra reads.
                if (!bMatch)
                {
                    ErrorCount++;
                }
            }

            if (!bMatch)
            {
                errorCode = ErrorCode.UnknownError;
                return;
            }

            // Copies data.Length - 7 bytes, so data must be at most nCmdLength - 7 long; e.g. a
            // 64-byte data takes reply bytes 14 to 70.
            Buffer.BlockCopy(GetMacroBuff, 14, data, 7, data.Length - 7);

            return;
        }

        public void SetMacroName(ushort macroID, byte[] data)
        {
            byte[] temp;
            byte[] buff = new byte[nCmdLength];
            byte[] MacroName;

            //Create Command
            temp = new byte[nCmdLength];

            // The name is written from index 10, so data.Length must not exceed nCmdLength - 10.
            temp[4] = (byte)(3 + data.Length);

            temp[5] = 4;
            temp[6] = 133; //set name

            // BitConverter uses host byte order; on a little-endian host, 0x0102 puts 0x02 at
            // index 7 and 0x01 at index 8.
            MacroName = BitConverter.GetBytes(macroID);
            temp[7] = MacroName[0];
            temp[8] = MacroName[1];

            for (int i = 0; i < data.Length; i++)
            {
                temp[10 + i] = data[i];
            }
            SetReport(temp, nCmdLength);
            SpinWait.SpinUntil(() => WaitToSucess(), nDelaymsBetweenSetGet);

            // The reply is read but never examined, so the caller learns nothing of a failed
            // write.
            GetReport(ref buff, nCmdLength);
            return;
        }

        public void GetMacroName(ushort macroID, ref byte[] data)
        {
            byte[] temp;
            byte[] buff = new byte[nCmdLength];
            byte[] MacroName;

            int GetLength = 0;
            int i;

            temp = new byte[nCmdLength];
            //Create Command
            temp[4] = 3;

            temp[5] = 4;
            temp[6] = 134; //get name

            MacroName = BitConverter.GetBytes(macroID);
            temp[7] = MacroName[0];
            temp[8] = MacroName[1];

            SetReport(temp, nCmdLength);
            SpinWait.SpinUntil(() => WaitToSucess(), nDelaymsBetweenSetGet);

            GetReport(ref buff, nCmdLength);
            // Reply byte 9 is the name length, and the name starts at byte 10. The length must be
            // at most nCmdLength - 10 for the copy to stay inside buff.
            GetLength = buff[9];

            // data is replaced, not filled, which is why it is passed by ref. A length of zero
            // gives an empty array.
            data = new byte[GetLength];
            for (i = 0; i < GetLength; i++)
            {
                data[i] = buff[10 + i];
            }
            
            return;
        }

        public bool Default()
        {
            byte[] temp;

            temp = new byte[nCmdLength];
            temp[4] = 2;

            temp[7] = 192;
            temp[8] = 1;

            // Returns true whatever the device does.
            SetReport(temp, nCmdLength);
            return true;
        }

        public bool ResetProfile(byte profileID)
        {
            byte[] temp;

            temp = new byte[nCmdLength];
            temp[4] = 1;

            temp[6] = 13; //command type: default
            temp[7] = profileID;
           
            SetReport(temp, nCmdLength);
            return true;
        }


        public string GetReleaseNote()
        {
            return "";
        }

        public string GetDLLVer()
        {
            return LibVer;
        }

        /// <summary>
        /// SpinUntil ignores a timeout here, so callers read the reply either way.
        /// </summary>
        bool WaitToSucess()
        {
            return IsSend == false;
        }
    }
}
