namespace Utils
{
    public static class SmartIndicator
    {
        /// <summary>
        /// HID keyboard usage IDs of the keys that ConvertUsageID2DisplayStr names. Fn has no HID
        /// usage; it takes 255, which no other member uses.
        /// </summary>
        public enum DisplayKeys
        {
            /// <summary>
            /// A member without a value takes the previous one plus one, so inserting a member
            /// shifts every later one up to the next explicit value.
            /// </summary>
            A = 4, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
            One = 30, Two, Three, Four, Five, Six, Seven, Eight, Nine, Zero,
            Enter = 40,
            Escape,
            BackSpace,
            Tab,
            Spacebar,
            Subtraction,
            Equality,
            Start_bracket,
            End_bracket,
            Backlash,
            /// <summary>
            /// Backlash is 49; usage 50 has no member.
            /// </summary>
            Semicolon = 51,
            Quotation,
            Grave_accent,
            Comma,
            Period,
            Slash,
            CapsLock,
            F1 = 58, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
            PrtSc = 70,
            ScrLk,
            Pause,
            Insert,
            Home,
            PgUp,
            Delete,
            End,
            PgDn,
            RightArrow,
            LeftArrow,
            DownArrow,
            UpArrow,
            NumLock,
            Division,
            /// <summary>
            /// Division is 84; usages 85 to 87 have no member.
            /// </summary>
            EnterKey = 88,
            NumberPad1, NumberPad2, NumberPad3, NumberPad4, NumberPad5, NumberPad6, NumberPad7, NumberPad8, NumberPad9,
            NumberPad0,
            DecimalPoint,
            DividingLine,
            App,
            Num_Equals = 103,
            Menu = 118,
            MuteKey = 127,
            Num_Comma = 133,
            ControlKey = 224,
            ShiftKey,
            AltKey,
            WindowsKey,
            Right_ControlKey,
            Right_ShiftKey,
            Right_AltKey,
            WindowsKey_Right,
            Fn = 255
        }
    }
}
