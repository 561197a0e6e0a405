/*
 * Turns a one-byte key code into the text label shown for that key. The byte is compared against
 * members of SmartIndicator.DisplayKeys, each cast to byte, and the label for the matching member
 * is returned. A code that matches no member produces an empty string. The method reads no fields
 * and writes none, so calls need no order and share no state.
 */
namespace Utils
{
    public partial class ConvertKeyValueString
    {
        /// <summary>
        /// This attribute tells the JIT never to inline the method, so it always runs as its own
        /// call frame. The mapping it returns is the same with or without the attribute.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string ConvertUsageID2DisplayStr(byte sTarget)
        {
            // This empty string is the result for any byte that no case matches. Callers therefore
            // get "" rather than null or an exception, and should test for an empty result to
            // detect an unknown code.
            string str = "";

            // Case labels must be compile-time constants, and an enum member cast to byte is one.
            // If two DisplayKeys members had the same underlying value, their labels would
            // duplicate and the switch would not compile. Each matching case assigns str and
            // breaks, and the single return at the end hands the value back.
            switch (sTarget)
            {
                // Each letter key maps to one uppercase character. For example, the byte equal to
                // (byte)DisplayKeys.Q returns "Q".
                case (byte)SmartIndicator.DisplayKeys.A: str = "A"; break;
                case (byte)SmartIndicator.DisplayKeys.B: str = "B"; break;
                case (byte)SmartIndicator.DisplayKeys.C: str = "C"; break;
                case (byte)SmartIndicator.DisplayKeys.D: str = "D"; break;
                case (byte)SmartIndicator.DisplayKeys.E: str = "E"; break;
                case (byte)SmartIndicator.DisplayKeys.F: str = "F"; break;
                case (byte)SmartIndicator.DisplayKeys.G: str = "G"; break;
                case (byte)SmartIndicator.DisplayKeys.H: str = "H"; break;
                case (byte)SmartIndicator.DisplayKeys.I: str = "I"; break;
                case (byte)SmartIndicator.DisplayKeys.J: str = "J"; break;
                case (byte)SmartIndicator.DisplayKeys.K: str = "K"; break;
                case (byte)SmartIndicator.DisplayKeys.L: str = "L"; break;
                case (byte)SmartIndicator.DisplayKeys.M: str = "M"; break;
                case (byte)SmartIndicator.DisplayKeys.N: str = "N"; break;
                case (byte)SmartIndicator.DisplayKeys.O: str = "O"; break;
                case (byte)SmartIndicator.DisplayKeys.P: str = "P"; break;
                case (byte)SmartIndicator.DisplayKeys.Q: str = "Q"; break;
                case (byte)SmartIndicator.DisplayKeys.R: str = "R"; break;
                case (byte)SmartIndicator.DisplayKeys.S: str = "S"; break;
                case (byte)SmartIndicator.DisplayKeys.T: str = "T"; break;
                case (byte)SmartIndicator.DisplayKeys.U: str = "U"; break;
                case (byte)SmartIndicator.DisplayKeys.V: str = "V"; break;
                case (byte)SmartIndicator.DisplayKeys.W: str = "W"; break;
                case (byte)SmartIndicator.DisplayKeys.X: str = "X"; break;
                case (byte)SmartIndicator.DisplayKeys.Y: str = "Y"; break;
                case (byte)SmartIndicator.DisplayKeys.Z: str = "Z"; break;
                // Top-row digit keys map to the bare digit character, which keeps them apart from
                // the number pad labels further down. Zero comes after Nine here, but the order of
                // cases does not affect matching.
                case (byte)SmartIndicator.DisplayKeys.One: str = "1"; break;
                case (byte)SmartIndicator.DisplayKeys.Two: str = "2"; break;
                case (byte)SmartIndicator.DisplayKeys.Three: str = "3"; break;
                case (byte)SmartIndicator.DisplayKeys.Four: str = "4"; break;
                case (byte)SmartIndicator.DisplayKeys.Five: str = "5"; break;
                case (byte)SmartIndicator.DisplayKeys.Six: str = "6"; break;
                case (byte)SmartIndicator.DisplayKeys.Seven: str = "7"; break;
                case (byte)SmartIndicator.DisplayKeys.Eight: str = "8"; break;
                case (byte)SmartIndicator.DisplayKeys.Nine: str = "9"; break;
                case (byte)SmartIndicator.DisplayKeys.Zero: str = "0"; break;
                // From here on, most named keys return a literal that spells the member's own
                // name. Because the labels are literal strings, renaming an enum member would not
                // change what is displayed.
                case (byte)SmartIndicator.DisplayKeys.Enter: str = "Enter"; break;
                case (byte)SmartIndicator.DisplayKeys.Escape: str = "Escape"; break;
                case (byte)SmartIndicator.DisplayKeys.BackSpace: str = "BackSpace"; break;
                case (byte)SmartIndicator.DisplayKeys.Tab: str = "Tab"; break;
                case (byte)SmartIndicator.DisplayKeys.Spacebar: str = "Spacebar"; break;
                case (byte)SmartIndicator.DisplayKeys.Subtraction: str = "Subtraction"; break;
                case (byte)SmartIndicator.DisplayKeys.Equality: str = "Equality"; break;
                case (byte)SmartIndicator.DisplayKeys.Start_bracket: str = "Start_bracket"; break;
                case (byte)SmartIndicator.DisplayKeys.End_bracket: str = "End_bracket"; break;
                case (byte)SmartIndicator.DisplayKeys.Backlash: str = "Backlash"; break;
                case (byte)SmartIndicator.DisplayKeys.Semicolon: str = "Semicolon"; break;
                case (byte)SmartIndicator.DisplayKeys.Quotation: str = "Quotation"; break;
                case (byte)SmartIndicator.DisplayKeys.Grave_accent: str = "Grave_accent"; break;
                case (byte)SmartIndicator.DisplayKeys.Comma: str = "Comma"; break;
                case (byte)SmartIndicator.DisplayKeys.Period: str = "Period"; break;
                case (byte)SmartIndicator.DisplayKeys.Slash: str = "Slash"; break;
                case (byte)SmartIndicator.DisplayKeys.CapsLock: str = "CapsLock"; break;
                // Function keys F1 through F12 each return their short name. For example,
                // (byte)DisplayKeys.F10 yields "F10".
                case (byte)SmartIndicator.DisplayKeys.F1: str = "F1"; break;
                case (byte)SmartIndicator.DisplayKeys.F2: str = "F2"; break;
                case (byte)SmartIndicator.DisplayKeys.F3: str = "F3"; break;
                case (byte)SmartIndicator.DisplayKeys.F4: str = "F4"; break;
                case (byte)SmartIndicator.DisplayKeys.F5: str = "F5"; break;
                case (byte)SmartIndicator.DisplayKeys.F6: str = "F6"; break;
                case (byte)SmartIndicator.DisplayKeys.F7: str = "F7"; break;
                case (byte)SmartIndicator.DisplayKeys.F8: str = "F8"; break;
                case (byte)SmartIndicator.DisplayKeys.F9: str = "F9"; break;
                case (byte)SmartIndicator.DisplayKeys.F10: str = "F10"; break;
                case (byte)SmartIndicator.DisplayKeys.F11: str = "F11"; break;
                case (byte)SmartIndicator.DisplayKeys.F12: str = "F12"; break;
                case (byte)SmartIndicator.DisplayKeys.PrtSc: str = "PrtSc"; break;
                case (byte)SmartIndicator.DisplayKeys.ScrLk: str = "ScrLk"; break;
                case (byte)SmartIndicator.DisplayKeys.Pause: str = "Pause"; break;
                case (byte)SmartIndicator.DisplayKeys.Insert: str = "Insert"; break;
                case (byte)SmartIndicator.DisplayKeys.Home: str = "Home"; break;
                case (byte)SmartIndicator.DisplayKeys.PgUp: str = "PgUp"; break;
                case (byte)SmartIndicator.DisplayKeys.Delete: str = "Delete"; break;
                case (byte)SmartIndicator.DisplayKeys.End: str = "End"; break;
                // This label does not copy the member name: PgDn returns "PgDown", while PgUp
                // above returns "PgUp".
                case (byte)SmartIndicator.DisplayKeys.PgDn: str = "PgDown"; break;
                case (byte)SmartIndicator.DisplayKeys.RightArrow: str = "RightArrow"; break;
                case (byte)SmartIndicator.DisplayKeys.LeftArrow: str = "LeftArrow"; break;
                case (byte)SmartIndicator.DisplayKeys.DownArrow: str = "DownArrow"; break;
                case (byte)SmartIndicator.DisplayKeys.UpArrow: str = "UpArrow"; break;
                case (byte)SmartIndicator.DisplayKeys.NumLock: str = "NumLock"; break;
                case (byte)SmartIndicator.DisplayKeys.Division: str = "Division"; break;
                case (byte)SmartIndicator.DisplayKeys.Menu: str = "Menu"; break;
                case (byte)SmartIndicator.DisplayKeys.DividingLine: str = "DividingLine"; break;
                case (byte)SmartIndicator.DisplayKeys.MuteKey: str = "MuteKey"; break;
                // Number pad digits carry a "NumberPad" prefix, so a pad 1 shows as "NumberPad1",
                // while the top-row One shows as "1".
                case (byte)SmartIndicator.DisplayKeys.NumberPad1: str = "NumberPad1"; break;
                case (byte)SmartIndicator.DisplayKeys.NumberPad2: str = "NumberPad2"; break;
                case (byte)SmartIndicator.DisplayKeys.NumberPad3: str = "NumberPad3"; break;
                case (byte)SmartIndicator.DisplayKeys.NumberPad4: str = "NumberPad4"; break;
                case (byte)SmartIndicator.DisplayKeys.NumberPad5: str = "NumberPad5"; break;
                case (byte)SmartIndicator.DisplayKeys.NumberPad6: str = "NumberPad6"; break;
                case (byte)SmartIndicator.DisplayKeys.NumberPad7: str = "NumberPad7"; break;
                case (byte)SmartIndicator.DisplayKeys.NumberPad8: str = "NumberPad8"; break;
                case (byte)SmartIndicator.DisplayKeys.NumberPad9: str = "NumberPad9"; break;
                case (byte)SmartIndicator.DisplayKeys.NumberPad0: str = "NumberPad0"; break;
                // EnterKey returns "NumberPad Enter", which sets it apart from the Enter member,
                // whose label is just "Enter".
                case (byte)SmartIndicator.DisplayKeys.EnterKey: str = "NumberPad Enter"; break;
                case (byte)SmartIndicator.DisplayKeys.DecimalPoint: str = "DecimalPoint"; break;
                case (byte)SmartIndicator.DisplayKeys.App: str = "App"; break;
                case (byte)SmartIndicator.DisplayKeys.Fn: str = "Fn"; break;
                // The modifier members without a side in their name get a "(L)" suffix, as in
                // "ControlKey (L)". The right-hand ones below use a "Right_" prefix, except the
                // Windows key, which uses a "_Right" suffix.
                case (byte)SmartIndicator.DisplayKeys.ControlKey: str = "ControlKey (L)"; break;
                case (byte)SmartIndicator.DisplayKeys.ShiftKey: str = "ShiftKey (L)"; break;
                case (byte)SmartIndicator.DisplayKeys.AltKey: str = "AltKey (L)"; break;
                case (byte)SmartIndicator.DisplayKeys.WindowsKey: str = "WindowsKey (L)"; break;
                case (byte)SmartIndicator.DisplayKeys.Right_ControlKey: str = "Right_ControlKey"; break;
                case (byte)SmartIndicator.DisplayKeys.Right_ShiftKey: str = "Right_ShiftKey"; break;
                case (byte)SmartIndicator.DisplayKeys.Right_AltKey: str = "Right_AltKey"; break;
                case (byte)SmartIndicator.DisplayKeys.WindowsKey_Right: str = "WindowsKey_Right"; break;
                // These two labels use a space where the member name has an underscore. For
                // example, Num_Equals returns "Num Equals".
                case (byte)SmartIndicator.DisplayKeys.Num_Equals: str = "Num Equals"; break;
                case (byte)SmartIndicator.DisplayKeys.Num_Comma: str = "Num Comma"; break;
            }

            // The result is either the label from the matching case or the empty string set at the
            // start.
            return str;
        }
    }
}
