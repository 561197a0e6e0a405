/*
 * Converts one key-name string into a replacement value by testing it in turn against strings from
 * LookupString called with fixed integer arguments. Each matching branch returns a member value
 * defined elsewhere in the partial class. If nothing matches, the input comes back unchanged. The
 * method reads no state of its own beyond those members and LookupString, and needs no particular
 * call order.
 */
using System;

namespace Utils
{
    public partial class ConvertKeyValueString
    {
        /// <summary>
        /// The result is the value paired with the first LookupString result that equals sKeyValue,
        /// or sKeyValue itself. If sKeyValue is null, a branch can match only where LookupString
        /// returns null; otherwise null is returned.
        /// </summary>
        public string ConvertKeyValue2iniStr(String sKeyValue)
        {
            // Every path through the chain below assigns this before the return, so it is always
            // definitely assigned.
            string sValueConvertTo;

            // The string == operator compares by value, ordinally and case-sensitively, so "x" and
            // "X" go to different branches. The chain stops at the first match, so if two
            // LookupString calls returned the same text, only the earlier branch could be reached.
            // LookupString is called again for each test until one matches, so an input near the
            // end of the chain or with no match costs a call per branch.
            if (sKeyValue == LookupString(0))
                sValueConvertTo = Escape;
            else if (sKeyValue == LookupString(16))
                sValueConvertTo = _Print;
            else if (sKeyValue == LookupString(42))
                sValueConvertTo = _BoLangHao;
            else if (sKeyValue == LookupString(62))
                sValueConvertTo = _JianHao;
            else if (sKeyValue == LookupString(82))
                sValueConvertTo = _DengHao;
            else if (sKeyValue == LookupString(100))
                sValueConvertTo = LeftBracket;
            else if (sKeyValue == LookupString(134))
                sValueConvertTo = RightBracket;
            else if (sKeyValue == LookupString(146))
                sValueConvertTo = _RXieGang;
            else if (sKeyValue == LookupString(158))
                sValueConvertTo = _Caps;
            else if (sKeyValue == LookupString(176))
                sValueConvertTo = Semicolon;
            else if (sKeyValue == LookupString(188))
                sValueConvertTo = Quote;
            else if (sKeyValue == LookupString(200))
                sValueConvertTo = _LShift;
            else if (sKeyValue == LookupString(222))
                sValueConvertTo = Comma;
            else if (sKeyValue == LookupString(242))
                sValueConvertTo = _DianHao;
            else if (sKeyValue == LookupString(264))
                sValueConvertTo = _LXieGang;
            else if (sKeyValue == LookupString(290))
                sValueConvertTo = _RShift;
            else if (sKeyValue == LookupString(312))
                sValueConvertTo = LeftCtrl;
            else if (sKeyValue == LookupString(338))
                sValueConvertTo = LeftAlt;
            else if (sKeyValue == LookupString(352))
                sValueConvertTo = RightAlt;
            else if (sKeyValue == LookupString(366))
                sValueConvertTo = RightCtrl;
            else if (sKeyValue == LookupString(392))
                sValueConvertTo = NumLock;
            else if (sKeyValue == LookupString(410))
                sValueConvertTo = _PadLXieGang;
            else if (sKeyValue == LookupString(426))
                sValueConvertTo = _PadChengHao;
            else if (sKeyValue == LookupString(446))
                sValueConvertTo = _PadJianHao;
            else if (sKeyValue == LookupString(466))
                sValueConvertTo = Pad0;
            else if (sKeyValue == LookupString(484))
                sValueConvertTo = Pad1;
            else if (sKeyValue == LookupString(502))
                sValueConvertTo = Pad2;
            else if (sKeyValue == LookupString(520))
                sValueConvertTo = Pad3;
            else if (sKeyValue == LookupString(538))
                sValueConvertTo = Pad4;
            else if (sKeyValue == LookupString(556))
                sValueConvertTo = Pad5;
            else if (sKeyValue == LookupString(574))
                sValueConvertTo = Pad6;
            else if (sKeyValue == LookupString(592))
                sValueConvertTo = Pad7;
            else if (sKeyValue == LookupString(610))
                sValueConvertTo = Pad8;
            else if (sKeyValue == LookupString(628))
                sValueConvertTo = Pad9;
            else if (sKeyValue == LookupString(646))
                sValueConvertTo = PadPlus;
            else if (sKeyValue == LookupString(656))
                sValueConvertTo = _PadDelete;
            else if (sKeyValue == LookupString(674))
                sValueConvertTo = _PadEnter;
            else if (sKeyValue == LookupString(1202))
                sValueConvertTo = _Pagedown;
            else if (sKeyValue == LookupString(1224))
                sValueConvertTo = _Pageup;
            else if (sKeyValue == LookupString(1242))
                sValueConvertTo = _Apps;
            else
                sValueConvertTo = sKeyValue;

            // With no match, the same string reference passed in is returned, so callers get their
            // input back unaltered.
            return sValueConvertTo;
        }
    }
}
