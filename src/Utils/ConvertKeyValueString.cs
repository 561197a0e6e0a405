/*
 * Holds keyboard key codes as byte constants, plus the same codes as two-digit uppercase hex
 * strings on each instance, and three small static string helpers. The constant values follow the
 * USB HID keyboard usage numbering (A is 4, Enter 40, Left Ctrl 224). Each string field is filled
 * from one constant by ToString("X2") when an object is constructed, so the two forms agree only
 * if a constant and its field are edited together. A few string fields are literals with no
 * constant behind them. GetStringHash and StringEquals pair an exact hash with ordinal equality,
 * and LookupString returns a string by integer id.
 */
namespace Utils
{
    public partial class ConvertKeyValueString
    {
        /// <summary>
        /// The constants are listed in keyboard-row order, not numeric order. Letters run
        /// alphabetically from 4 (bA) to 29 (bZ), so bQ is 20 and bW is 26 even though the two keys
        /// sit side by side.
        /// </summary>
        public const byte bEsc = 41;
        public const byte bF1 = 58;
        public const byte bF2 = 59;
        public const byte bF3 = 60;
        public const byte bF4 = 61;
        public const byte bF5 = 62;
        public const byte bF6 = 63;
        public const byte bF7 = 64;
        public const byte bF8 = 65;
        public const byte bF9 = 66;
        public const byte bF10 = 67;
        public const byte bF11 = 68;
        public const byte bF12 = 69;
        public const byte bPrint = 70;
        public const byte bScroll = 71;
        public const byte bPause = 72;
        public const byte bBoLangHao = 53;
        /// <summary>
        /// Digits run from 30 for 1 up to 38 for 9, and 0 comes last at 39, not first. Code that
        /// computes a digit's code from its value must special-case 0.
        /// </summary>
        public const byte Digit1Code = 30;
        public const byte Digit2Code = 31;
        public const byte Digit3Code = 32;
        public const byte Digit4Code = 33;
        public const byte Digit5Code = 34;
        public const byte Digit6Code = 35;
        public const byte Digit7Code = 36;
        public const byte Digit8Code = 37;
        public const byte Digit9Code = 38;
        public const byte Digit0Code = 39;
        public const byte bJianHao = 45;
        public const byte bDengHao = 46;
        public const byte bBackspace = 42;
        public const byte bInsert = 73;
        public const byte bHome = 74;
        public const byte bPageup = 75;
        public const byte bNum = 83;
        public const byte bPadLXieGang = 84;
        public const byte bPadChengHao = 85;
        public const byte bPadJianHao = 86;
        public const byte bTab = 43;
        public const byte bQ = 20;
        public const byte bW = 26;
        public const byte bE = 8;
        public const byte bR = 21;
        public const byte bT = 23;
        public const byte bY = 28;
        public const byte bU = 24;
        public const byte bI = 12;
        public const byte bO = 18;
        public const byte bP = 19;
        public const byte bLZhongKuoHao = 47;
        public const byte RightBracketCode = 48;
        public const byte bRXieGang = 49;
        public const byte bDelete = 76;
        public const byte bEnd = 77;
        public const byte bPagedown = 78;
        public const byte bPad7 = 95;
        public const byte bPad8 = 96;
        public const byte bPad9 = 97;
        public const byte PadPlusCode = 87;
        public const byte bCaps = 57;
        public const byte bA = 4;
        public const byte bS = 22;
        public const byte bD = 7;
        public const byte bF = 9;
        public const byte bG = 10;
        public const byte bH = 11;
        public const byte bJ = 13;
        public const byte bK = 14;
        public const byte bL = 15;
        public const byte SemicolonCode = 51;
        public const byte QuoteCode = 52;
        public const byte bEnter = 40;
        public const byte bPad4 = 92;
        public const byte bPad5 = 93;
        public const byte bPad6 = 94;
        /// <summary>
        /// The modifier codes sit in a separate block from 224 to 230, above every other code here.
        /// They still fit in a byte, so the "X2" formatting below gives them two hex digits like
        /// the rest.
        /// </summary>
        public const byte bLShift = 225;
        public const byte bZ = 29;
        public const byte bX = 27;
        public const byte bC = 6;
        public const byte bV = 25;
        public const byte bB = 5;
        public const byte bN = 17;
        public const byte bM = 16;
        public const byte CommaCode = 54;
        public const byte bDianHao = 55;
        public const byte bLXieGang = 56;
        public const byte bRShift = 229;
        public const byte bUp = 82;
        public const byte bPad1 = 89;
        public const byte bPad2 = 90;
        public const byte bPad3 = 91;
        public const byte bPadEnter = 88;
        public const byte bLCtrl = 224;
        public const byte bLAlt = 226;
        public const byte bSpace = 44;
        public const byte bRAlt = 230;
        public const byte bRCtrl = 228;
        public const byte bLeft = 80;
        public const byte bDown = 81;
        public const byte bRight = 79;
        public const byte bPad0 = 98;
        public const byte bPadDelete = 99;

        /// <summary>
        /// "X2" gives uppercase hex padded to two digits, and a byte is at most 255, so every
        /// result is exactly two characters. For example, bEsc 41 gives "29", bA 4 gives "04" and
        /// bLShift 225 gives "E1". These are public mutable instance fields, so a change on one
        /// object does not affect other objects or the constants.
        /// </summary>
        public string Escape = bEsc.ToString("X2");
        public string F1 = bF1.ToString("X2");
        public string F2 = bF2.ToString("X2");
        public string F3 = bF3.ToString("X2");
        public string F4 = bF4.ToString("X2");
        public string F5 = bF5.ToString("X2");
        public string F6 = bF6.ToString("X2");
        public string F7 = bF7.ToString("X2");
        public string F8 = bF8.ToString("X2");
        public string F9 = bF9.ToString("X2");
        public string F10 = bF10.ToString("X2");
        public string F11 = bF11.ToString("X2");
        public string F12 = bF12.ToString("X2");

        public string _Print = bPrint.ToString("X2");
        public string _Scroll = bScroll.ToString("X2");
        public string _Pause = bPause.ToString("X2");

        public string _BoLangHao = bBoLangHao.ToString("X2");
        public string Digit1 = Digit1Code.ToString("X2");
        public string Digit2 = Digit2Code.ToString("X2");
        public string Digit3 = Digit3Code.ToString("X2");
        public string Digit4 = Digit4Code.ToString("X2");
        public string Digit5 = Digit5Code.ToString("X2");
        public string Digit6 = Digit6Code.ToString("X2");
        public string Digit7 = Digit7Code.ToString("X2");
        public string Digit8 = Digit8Code.ToString("X2");
        public string Digit9 = Digit9Code.ToString("X2");
        public string Digit0 = Digit0Code.ToString("X2");
        public string _JianHao = bJianHao.ToString("X2");
        public string _DengHao = bDengHao.ToString("X2");
        public string _Backspace = bBackspace.ToString("X2");

        public string _Insert = bInsert.ToString("X2");
        public string _Home = bHome.ToString("X2");
        public string _Pageup = bPageup.ToString("X2");

        public string NumLock = bNum.ToString("X2");
        public string _PadLXieGang = bPadLXieGang.ToString("X2");
        public string _PadChengHao = bPadChengHao.ToString("X2");
        public string _PadJianHao = bPadJianHao.ToString("X2");

        public string Tab = bTab.ToString("X2");
        public string KeyQ = bQ.ToString("X2");
        public string KeyW = bW.ToString("X2");
        public string KeyE = bE.ToString("X2");
        public string KeyR = bR.ToString("X2");
        public string KeyT = bT.ToString("X2");
        public string KeyY = bY.ToString("X2");
        public string KeyU = bU.ToString("X2");
        public string KeyI = bI.ToString("X2");
        public string KeyO = bO.ToString("X2");
        public string KeyP = bP.ToString("X2");
        public string LeftBracket = bLZhongKuoHao.ToString("X2");
        public string RightBracket = RightBracketCode.ToString("X2");
        public string _RXieGang = bRXieGang.ToString("X2");

        public string _Delete = bDelete.ToString("X2");
        public string End = bEnd.ToString("X2");
        public string _Pagedown = bPagedown.ToString("X2");

        public string Pad7 = bPad7.ToString("X2");
        public string Pad8 = bPad8.ToString("X2");
        public string Pad9 = bPad9.ToString("X2");
        public string PadPlus = PadPlusCode.ToString("X2");

        public string _Caps = bCaps.ToString("X2");
        public string KeyA = bA.ToString("X2");
        public string KeyS = bS.ToString("X2");
        public string KeyD = bD.ToString("X2");
        public string KeyF = bF.ToString("X2");
        public string KeyG = bG.ToString("X2");
        public string KeyH = bH.ToString("X2");
        public string KeyJ = bJ.ToString("X2");
        public string KeyK = bK.ToString("X2");
        public string KeyL = bL.ToString("X2");
        public string Semicolon = SemicolonCode.ToString("X2");
        public string Quote = QuoteCode.ToString("X2");
        public string _Enter = bEnter.ToString("X2");

        public string Pad4 = bPad4.ToString("X2");
        public string Pad5 = bPad5.ToString("X2");
        public string Pad6 = bPad6.ToString("X2");

        public string _LShift = bLShift.ToString("X2");
        public string KeyZ = bZ.ToString("X2");
        public string KeyX = bX.ToString("X2");
        public string KeyC = bC.ToString("X2");
        public string KeyV = bV.ToString("X2");
        public string KeyB = bB.ToString("X2");
        public string KeyN = bN.ToString("X2");
        public string KeyM = bM.ToString("X2");
        public string Comma = CommaCode.ToString("X2");
        public string _DianHao = bDianHao.ToString("X2");
        public string _LXieGang = bLXieGang.ToString("X2");
        public string _RShift = bRShift.ToString("X2");

        public string ArrowUp = bUp.ToString("X2");
        public string Pad1 = bPad1.ToString("X2");
        public string Pad2 = bPad2.ToString("X2");
        public string Pad3 = bPad3.ToString("X2");
        public string _PadEnter = bPadEnter.ToString("X2");

        public string LeftCtrl = bLCtrl.ToString("X2");
        /// <summary>
        /// This value is written as a literal rather than formatted from a constant. "E3" is 227,
        /// the one slot between LeftAlt's 226 and RightCtrl's 228, and no byte constant in the list
        /// holds it.
        /// </summary>
        public string _LWin = "E3";
        public string LeftAlt = bLAlt.ToString("X2");
        public string _Space = bSpace.ToString("X2");
        public string RightAlt = bRAlt.ToString("X2");
        /// <summary>
        /// FnKey has no constant behind it. Its value is the zero code in the same two-digit form
        /// as the other fields.
        /// </summary>
        public string FnKey = "00";
        /// <summary>
        /// Apps is a literal string, like Left Win: the Application key's code 101 in hex.
        /// </summary>
        public string _Apps = "65";
        public string RightCtrl = bRCtrl.ToString("X2");

        public string _Left = bLeft.ToString("X2");
        public string _Down = bDown.ToString("X2");
        public string _Right = bRight.ToString("X2");

        public string Pad0 = bPad0.ToString("X2");
        public string _PadDelete = bPadDelete.ToString("X2");

        internal static string LookupString(int id)
        {
            // The call's result is cast to string. A null result passes through as null, and a
            // non-string object would throw InvalidCastException here.
            return (string)ewkcaS06lUDAifWsqp.BoxingHelper.soLo7sxg1m(id);
        }

        /// <summary>
        /// The 32-bit FNV-1a hash over the string's UTF-16 chars, the one C# string switches use,
        /// so the case constants in ConvertiniStr2DisplayStr and ConvertDisplayStr2UsageID stay
        /// in step with it. A null string gives 0.
        /// </summary>
        internal static uint GetStringHash(string s)
        {
            uint hash = 0;
            if (s != null)
            {
                // The starting value applies only to non-null input. An empty string therefore
                // hashes to 2166136261, while null stays at 0, so the two never collide.
                hash = 2166136261U;
                for (int i = 0; i < s.Length; i++)
                {
                    // Each step XORs in the whole 16-bit char and then multiplies. In the default
                    // unchecked context the product wraps modulo 2^32. For "A": 2166136261 ^ 65 =
                    // 2166136196, and multiplying by 16777619 wraps to 3289118412.
                    hash = (s[i] ^ hash) * 16777619U;
                }
            }
            // For ASCII-only text the result equals byte-wise FNV-1a, because each char's high
            // byte is zero.
            return hash;
        }

        internal static bool StringEquals(string left, string right)
        {
            // The comparison is ordinal: it is case-sensitive and compares chars one by one, with
            // no culture rules. Two nulls compare equal, and a null against any string, including
            // "", compares unequal.
            return string.Equals(left, right, System.StringComparison.Ordinal);
        }
    }
}
