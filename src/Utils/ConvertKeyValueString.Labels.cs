/*
 * Assigns a short display label to each key of a full-size keyboard when an instance is
 * constructed, so every new object starts with the same fixed text. Keys that carry two characters
 * get a two-character label pairing those characters. The labels appear grouped row by row across
 * the main block, navigation cluster and keypad.
 */
using System;

namespace Utils
{
    public partial class ConvertKeyValueString
    {
        /// <summary>
        /// Takes no arguments and uses only literals, so all instances begin identical.
        /// </summary>
        public ConvertKeyValueString()
        {
            Escape = "Esc";
            F1 = "F1";
            F2 = "F2";
            F3 = "F3";
            F4 = "F4";
            F5 = "F5";
            F6 = "F6";
            F7 = "F7";
            F8 = "F8";
            F9 = "F9";
            F10 = "F10";
            F11 = "F11";
            F12 = "F12";
            _Print = "Print";
            _Scroll = "Scroll";
            _Pause = "Pause";
            // Two-character labels such as this one and "-_" show both characters printed on the
            // key.
            _BoLangHao = "~`";
            Digit1 = "1";
            Digit2 = "2";
            Digit3 = "3";
            Digit4 = "4";
            Digit5 = "5";
            Digit6 = "6";
            Digit7 = "7";
            Digit8 = "8";
            Digit9 = "9";
            Digit0 = "0";
            _JianHao = "-_";
            _DengHao = "=+";
            _Backspace = "Back";
            _Insert = "Ins";
            _Home = "Home";
            _Pageup = "Pageup";
            NumLock = "Num";
            _PadLXieGang = "Pad/";
            _PadChengHao = "Pad*";
            _PadJianHao = "Pad-";
            Tab = "Tab";
            KeyQ = "Q";
            KeyW = "W";
            KeyE = "E";
            KeyR = "R";
            KeyT = "T";
            KeyY = "Y";
            KeyU = "U";
            KeyI = "I";
            KeyO = "O";
            KeyP = "P";
            LeftBracket = "[{";
            RightBracket = "]}";
            // The C# escape gives a two-character label: a backslash followed by a pipe.
            _RXieGang = "\\|";
            _Delete = "Del";
            End = "End";
            _Pagedown = "Pagedown";
            Pad7 = "Pad7";
            Pad8 = "Pad8";
            Pad9 = "Pad9";
            PadPlus = "Pad+";
            _Caps = "Caps";
            KeyA = "A";
            KeyS = "S";
            KeyD = "D";
            KeyF = "F";
            KeyG = "G";
            KeyH = "H";
            KeyJ = "J";
            KeyK = "K";
            KeyL = "L";
            Semicolon = ";:";
            // The escapes give a two-character label: an apostrophe and a double quote.
            Quote = "\'\"";
            _Enter = "Enter";
            Pad4 = "Pad4";
            Pad5 = "Pad5";
            Pad6 = "Pad6";
            // Left Shift is plain "Shift" while right Shift is "RShift", so the two labels still
            // differ. Ctrl and Alt instead carry an L or R prefix on both sides.
            _LShift = "Shift";
            KeyZ = "Z";
            KeyX = "X";
            KeyC = "C";
            KeyV = "V";
            KeyB = "B";
            KeyN = "N";
            KeyM = "M";
            Comma = ",<";
            _DianHao = ".>";
            _LXieGang = "/?";
            _RShift = "RShift";
            ArrowUp = "Up";
            Pad1 = "Pad1";
            Pad2 = "Pad2";
            Pad3 = "Pad3";
            // The "Pad" prefix keeps the keypad Enter label distinct from the main "Enter" label.
            _PadEnter = "PadEnter";
            LeftCtrl = "LCtrl";
            _LWin = "LWin";
            LeftAlt = "LAlt";
            _Space = "Space";
            RightAlt = "RAlt";
            FnKey = "FN";
            _Apps = "Apps";
            RightCtrl = "RCtrl";
            _Left = "Left";
            _Down = "Down";
            _Right = "Right";
            Pad0 = "Pad0";
            // The keypad Delete label is likewise kept distinct from the main "Del" label.
            _PadDelete = "PadDel";
        }
    }
}
