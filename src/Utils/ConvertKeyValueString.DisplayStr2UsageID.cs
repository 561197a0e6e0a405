/*
 * Maps a text value to a single byte code in two steps. The hash from GetStringHash picks at most
 * one candidate case, and StringEquals then checks the input against the one string that
 * LookupString returns for that case's index. A confirmed match assigns that case's byte; anything
 * else leaves the result at 0. The method keeps no state between calls and uses no other member of
 * the partial class besides those three helpers. Several lookup indices lead to the same byte, so
 * the mapping runs one way only and cannot be inverted from the byte alone.
 */
using System;

namespace Utils
{
    public partial class ConvertKeyValueString
    {
        /// <summary>
        /// NoInlining tells the JIT to keep this method as its own call rather than copying its
        /// body into callers, so it always appears as a separate frame. Apart from the switch
        /// dispatch, each call does one hash computation, at most one LookupString call and at most
        /// one StringEquals call. Callers get 0 when sTarget is not recognised, and a value from 4
        /// to 230 when it is. No null check happens here; sTarget goes straight to GetStringHash.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Byte ConvertDisplayStr2UsageID(string sTarget)
        {
            // Starts at 0 and is overwritten only inside a confirmed match. No case assigns 0, so
            // a 0 return always means the input matched nothing: either its hash hit no case
            // label, or it hit one but failed the string comparison.
            Byte iResult = 0;
            // The hash only narrows the search to one candidate and does not prove equality, since
            // unrelated strings can share a hash value, so each case checks again with
            // StringEquals. C# rejects duplicate case labels, so every hash value below names
            // exactly one candidate string.
            switch (GetStringHash(sTarget))
            {
                // Worked trace: if GetStringHash(sTarget) returns 3507227459 and sTarget equals
                // LookupString(1910), iResult becomes 23 and the method returns 23. If the hash
                // matches but the text differs, the if is skipped, break leaves the switch, and
                // the return is 0.
                case 3507227459U:
                    // LookupString is called only here, inside the case that the hash selected. A
                    // call whose hash misses every label never fetches a string, and one that hits
                    // a label fetches exactly one.
                    if (StringEquals(sTarget, LookupString(1910)))
                    {
                        iResult = 23;
                    }
                    // C# forbids fall-through between non-empty cases, so break is required. It
                    // also means a failed comparison never tries another candidate, which is
                    // correct because every other case has a different hash label.
                    break;

                case 3456894602U:
                    if (StringEquals(sTarget, LookupString(2014)))
                    {
                        iResult = 14;
                    }
                    break;

                case 3624670792U:
                    if (StringEquals(sTarget, LookupString(798)))
                    {
                        iResult = 48;
                    }
                    break;

                case 870273810U:
                    if (StringEquals(sTarget, LookupString(1110)))
                    {
                        iResult = 96;
                    }
                    break;

                // Results are not one contiguous run. Besides the block from 4 up to 101, there
                // are 136 to 139, 144 and 145, and a high group between 224 and 230, of which this
                // case gives the lowest.
                case 2682809226U:
                    if (StringEquals(sTarget, LookupString(884)))
                    {
                        iResult = 224;
                    }
                    break;

                case 2761510965U:
                    if (StringEquals(sTarget, LookupString(2216)))
                    {
                        iResult = 81;
                    }
                    break;

                case 1121938095U:
                    if (StringEquals(sTarget, LookupString(1138)))
                    {
                        iResult = 87;
                    }
                    break;

                case 3399498334U:
                    if (StringEquals(sTarget, LookupString(750)))
                    {
                        iResult = 41;
                    }
                    break;

                case 3524005078U:
                    if (StringEquals(sTarget, LookupString(1892)))
                    {
                        iResult = 26;
                    }
                    break;

                case 3322673650U:
                    if (StringEquals(sTarget, LookupString(2132)))
                    {
                        iResult = 6;
                    }
                    break;

                case 254900552U:
                    if (StringEquals(sTarget, LookupString(1848)))
                    {
                        iResult = 73;
                    }
                    break;

                case 3406561745U:
                    if (StringEquals(sTarget, LookupString(2150)))
                    {
                        iResult = 17;
                    }
                    break;

                case 214840165U:
                    if (StringEquals(sTarget, LookupString(1792)))
                    {
                        iResult = 33;
                    }
                    break;

                case 635217228U:
                    if (StringEquals(sTarget, LookupString(1678)))
                    {
                        iResult = 71;
                    }
                    break;

                // Each value from 30 through 39 is reachable from two separate cases. Here index
                // 1708 gives 30, and the case for index 1768 further down gives 30 as well, so
                // either string yields the same byte and the byte alone cannot tell which one was
                // passed.
                case 873244444U:
                    if (StringEquals(sTarget, LookupString(1708)))
                    {
                        iResult = 30;
                    }
                    break;

                // 136 belongs to a small group with 137, 138 and 139, which come from indices
                // 2078, 2084 and 2068. Those cases are spread through the switch rather than kept
                // together.
                case 39842651U:
                    if (StringEquals(sTarget, LookupString(2092)))
                    {
                        iResult = 136;
                    }
                    break;

                case 625956344U:
                    if (StringEquals(sTarget, LookupString(810)))
                    {
                        iResult = 57;
                    }
                    break;

                // Index 1800 gives 34; the case for index 1732 further down gives 34 too.
                case 198062546U:
                    if (StringEquals(sTarget, LookupString(1800)))
                    {
                        iResult = 34;
                    }
                    break;

                case 332577688U:
                    if (StringEquals(sTarget, LookupString(1576)))
                    {
                        iResult = 58;
                    }
                    break;

                case 3954377850U:
                    if (StringEquals(sTarget, LookupString(1202)))
                    {
                        iResult = 78;
                    }
                    break;

                case 3557560316U:
                    if (StringEquals(sTarget, LookupString(1886)))
                    {
                        iResult = 20;
                    }
                    break;

                // This label is much smaller than its neighbours but is an ordinary uint key like
                // the rest. Case order has no effect on which case runs, because a switch selects
                // by value, not by position; a new case can go anywhere as long as its label is
                // not already used.
                case 662855U:
                    if (StringEquals(sTarget, LookupString(2170)))
                    {
                        iResult = 88;
                    }
                    break;

                case 1024243015U:
                    if (StringEquals(sTarget, LookupString(1750)))
                    {
                        iResult = 37;
                    }
                    break;

                case 3916283879U:
                    if (StringEquals(sTarget, LookupString(2048)))
                    {
                        iResult = 144;
                    }
                    break;

                case 3691781268U:
                    if (StringEquals(sTarget, LookupString(1916)))
                    {
                        iResult = 28;
                    }
                    break;

                case 3725336506U:
                    if (StringEquals(sTarget, LookupString(792)))
                    {
                        iResult = 47;
                    }
                    break;

                case 3423339364U:
                    if (StringEquals(sTarget, LookupString(1928)))
                    {
                        iResult = 12;
                    }
                    break;

                case 3482547786U:
                    if (StringEquals(sTarget, LookupString(1962)))
                    {
                        iResult = 77;
                    }
                    break;

                case 114174451U:
                    if (StringEquals(sTarget, LookupString(1776)))
                    {
                        iResult = 31;
                    }
                    break;

                case 1391791790U:
                    if (StringEquals(sTarget, LookupString(1864)))
                    {
                        iResult = 74;
                    }
                    break;

                case 903829048U:
                    if (StringEquals(sTarget, LookupString(1082)))
                    {
                        iResult = 94;
                    }
                    break;

                case 513712005U:
                    if (StringEquals(sTarget, LookupString(2228)))
                    {
                        iResult = 79;
                    }
                    break;

                case 3339451269U:
                    if (StringEquals(sTarget, LookupString(2144)))
                    {
                        iResult = 5;
                    }
                    break;

                case 3720178443U:
                    if (StringEquals(sTarget, LookupString(1658)))
                    {
                        iResult = 68;
                    }
                    break;

                case 3440116983U:
                    if (StringEquals(sTarget, LookupString(2002)))
                    {
                        iResult = 11;
                    }
                    break;

                case 399688164U:
                    if (StringEquals(sTarget, LookupString(1608)))
                    {
                        iResult = 62;
                    }
                    break;

                case 3250860581U:
                    if (StringEquals(sTarget, LookupString(2190)))
                    {
                        iResult = 44;
                    }
                    break;

                case 2445742638U:
                    if (StringEquals(sTarget, LookupString(2026)))
                    {
                        iResult = 145;
                    }
                    break;

                case 115203180U:
                    if (StringEquals(sTarget, LookupString(1180)))
                    {
                        iResult = 42;
                    }
                    break;

                case 3490449840U:
                    if (StringEquals(sTarget, LookupString(1922)))
                    {
                        iResult = 24;
                    }
                    break;

                case 1157218093U:
                    if (StringEquals(sTarget, LookupString(1694)))
                    {
                        iResult = 72;
                    }
                    break;

                case 1605269600U:
                    if (StringEquals(sTarget, LookupString(2078)))
                    {
                        iResult = 137;
                    }
                    break;

                case 416465783U:
                    if (StringEquals(sTarget, LookupString(1600)))
                    {
                        iResult = 61;
                    }
                    break;

                case 987717143U:
                    if (StringEquals(sTarget, LookupString(1040)))
                    {
                        iResult = 91;
                    }
                    break;

                case 1105160476U:
                    if (StringEquals(sTarget, LookupString(970)))
                    {
                        iResult = 85;
                    }
                    break;

                case 2898991148U:
                    if (StringEquals(sTarget, LookupString(2068)))
                    {
                        iResult = 139;
                    }
                    break;

                case 688690635U:
                    if (StringEquals(sTarget, LookupString(850)))
                    {
                        iResult = 54;
                    }
                    break;

                case 571247302U:
                    if (StringEquals(sTarget, LookupString(828)))
                    {
                        iResult = 52;
                    }
                    break;

                case 1459518317U:
                    if (StringEquals(sTarget, LookupString(2084)))
                    {
                        iResult = 138;
                    }
                    break;

                case 3238785555U:
                    if (StringEquals(sTarget, LookupString(1984)))
                    {
                        iResult = 7;
                    }
                    break;

                // 35 comes from index 1738 here and again from index 1808 further down.
                case 856466825U:
                    if (StringEquals(sTarget, LookupString(1738)))
                    {
                        iResult = 35;
                    }
                    break;

                case 937384286U:
                    if (StringEquals(sTarget, LookupString(1054)))
                    {
                        iResult = 92;
                    }
                    break;

                case 3736956062U:
                    if (StringEquals(sTarget, LookupString(1668)))
                    {
                        iResult = 69;
                    }
                    break;

                case 940354920U:
                    if (StringEquals(sTarget, LookupString(786)))
                    {
                        iResult = 46;
                    }
                    break;

                case 970939524U:
                    if (StringEquals(sTarget, LookupString(1026)))
                    {
                        iResult = 90;
                    }
                    break;

                case 1088382857U:
                    if (StringEquals(sTarget, LookupString(984)))
                    {
                        iResult = 86;
                    }
                    break;

                // Index 1840 gives 39; index 1762 later gives 39 as well.
                case 147729689U:
                    if (StringEquals(sTarget, LookupString(1840)))
                    {
                        iResult = 39;
                    }
                    break;

                // Paired with the case for index 1756, which also sets 38.
                case 265173022U:
                    if (StringEquals(sTarget, LookupString(1832)))
                    {
                        iResult = 38;
                    }
                    break;

                case 159252596U:
                    if (StringEquals(sTarget, LookupString(922)))
                    {
                        iResult = 228;
                    }
                    break;

                case 1128392415U:
                    if (StringEquals(sTarget, LookupString(1224)))
                    {
                        iResult = 75;
                    }
                    break;

                // 36 comes from index 1744 here and from index 1816 further down. Changing one of
                // these values without the other makes the two strings map to different bytes.
                case 839689206U:
                    if (StringEquals(sTarget, LookupString(1744)))
                    {
                        iResult = 36;
                    }
                    break;

                case 2140165478U:
                    if (StringEquals(sTarget, LookupString(898)))
                    {
                        iResult = 226;
                    }
                    break;

                case 382910545U:
                    if (StringEquals(sTarget, LookupString(1584)))
                    {
                        iResult = 59;
                    }
                    break;

                case 1021272381U:
                    if (StringEquals(sTarget, LookupString(1012)))
                    {
                        iResult = 89;
                    }
                    break;

                case 2952291245U:
                    if (StringEquals(sTarget, LookupString(1166)))
                    {
                        iResult = 40;
                    }
                    break;

                case 1123244352U:
                    if (StringEquals(sTarget, LookupString(2162)))
                    {
                        iResult = 82;
                    }
                    break;

                // 4 is the smallest value any case assigns. Nothing in this switch produces 1, 2
                // or 3, and 0 appears only through the unmatched paths.
                case 3289118412U:
                    if (StringEquals(sTarget, LookupString(1972)))
                    {
                        iResult = 4;
                    }
                    break;

                case 3356228888U:
                    if (StringEquals(sTarget, LookupString(2156)))
                    {
                        iResult = 16;
                    }
                    break;

                case 1041020634U:
                    if (StringEquals(sTarget, LookupString(822)))
                    {
                        iResult = 51;
                    }
                    break;

                // 230 is the largest value assigned. Every literal here is at most 255, so each
                // assignment is a constant that fits Byte without a cast; a case value above 255
                // would not compile.
                case 2872616108U:
                    if (StringEquals(sTarget, LookupString(910)))
                    {
                        iResult = 230;
                    }
                    break;

                case 3272340793U:
                    if (StringEquals(sTarget, LookupString(1990)))
                    {
                        iResult = 9;
                    }
                    break;

                case 81543942U:
                    if (StringEquals(sTarget, LookupString(936)))
                    {
                        iResult = 83;
                    }
                    break;

                case 3540782697U:
                    if (StringEquals(sTarget, LookupString(2138)))
                    {
                        iResult = 25;
                    }
                    break;

                case 3574337935U:
                    if (StringEquals(sTarget, LookupString(1940)))
                    {
                        iResult = 19;
                    }
                    break;

                // Second source of 36, alongside index 1744.
                case 164507308U:
                    if (StringEquals(sTarget, LookupString(1816)))
                    {
                        iResult = 36;
                    }
                    break;

                // Second source of 35, alongside index 1738.
                case 181284927U:
                    if (StringEquals(sTarget, LookupString(1808)))
                    {
                        iResult = 35;
                    }
                    break;

                // Second source of 32; index 1720 also yields it.
                case 97396832U:
                    if (StringEquals(sTarget, LookupString(1784)))
                    {
                        iResult = 32;
                    }
                    break;

                case 954161905U:
                    if (StringEquals(sTarget, LookupString(1068)))
                    {
                        iResult = 93;
                    }
                    break;

                case 4219689196U:
                    if (StringEquals(sTarget, LookupString(1876)))
                    {
                        iResult = 43;
                    }
                    break;

                case 646010743U:
                    if (StringEquals(sTarget, LookupString(868)))
                    {
                        iResult = 229;
                    }
                    break;

                case 3641448411U:
                    if (StringEquals(sTarget, LookupString(804)))
                    {
                        iResult = 49;
                    }
                    break;

                case 433243402U:
                    if (StringEquals(sTarget, LookupString(1624)))
                    {
                        iResult = 64;
                    }
                    break;

                case 3373006507U:
                    if (StringEquals(sTarget, LookupString(2020)))
                    {
                        iResult = 15;
                    }
                    break;

                // Second source of 30, alongside index 1708. The trace is the same as for any
                // case: hash 130952070 plus a text match with LookupString(1768) returns 30.
                case 130952070U:
                    if (StringEquals(sTarget, LookupString(1768)))
                    {
                        iResult = 30;
                    }
                    break;

                case 906799682U:
                    if (StringEquals(sTarget, LookupString(1720)))
                    {
                        iResult = 32;
                    }
                    break;

                // 37 again, as from index 1750 earlier.
                case 281950641U:
                    if (StringEquals(sTarget, LookupString(1824)))
                    {
                        iResult = 37;
                    }
                    break;

                case 890022063U:
                    if (StringEquals(sTarget, LookupString(1762)))
                    {
                        iResult = 39;
                    }
                    break;

                case 3473672221U:
                    if (StringEquals(sTarget, LookupString(2008)))
                    {
                        iResult = 13;
                    }
                    break;

                case 3708558887U:
                    if (StringEquals(sTarget, LookupString(2126)))
                    {
                        iResult = 27;
                    }
                    break;

                case 3742114125U:
                    if (StringEquals(sTarget, LookupString(2120)))
                    {
                        iResult = 29;
                    }
                    break;

                // 34 again, the same value index 1800 returns.
                case 806133968U:
                    if (StringEquals(sTarget, LookupString(1732)))
                    {
                        iResult = 34;
                    }
                    break;

                // 31 again; index 1776 also yields 31.
                case 923577301U:
                    if (StringEquals(sTarget, LookupString(1714)))
                    {
                        iResult = 31;
                    }
                    break;

                case 3842779839U:
                    if (StringEquals(sTarget, LookupString(774)))
                    {
                        iResult = 53;
                    }
                    break;

                case 1054827619U:
                    if (StringEquals(sTarget, LookupString(956)))
                    {
                        iResult = 84;
                    }
                    break;

                case 3591115554U:
                    if (StringEquals(sTarget, LookupString(1978)))
                    {
                        iResult = 22;
                    }
                    break;

                // 101 is the largest value in the lower block; the next higher result anywhere in
                // the switch is 136.
                case 1406737069U:
                    if (StringEquals(sTarget, LookupString(1242)))
                    {
                        iResult = 101;
                    }
                    break;

                case 3607893173U:
                    if (StringEquals(sTarget, LookupString(1904)))
                    {
                        iResult = 21;
                    }
                    break;

                case 366132926U:
                    if (StringEquals(sTarget, LookupString(1592)))
                    {
                        iResult = 60;
                    }
                    break;

                // 38 again, the partner of index 1832.
                case 1007465396U:
                    if (StringEquals(sTarget, LookupString(1756)))
                    {
                        iResult = 38;
                    }
                    break;

                case 771571609U:
                    if (StringEquals(sTarget, LookupString(834)))
                    {
                        iResult = 225;
                    }
                    break;

                case 1004494762U:
                    if (StringEquals(sTarget, LookupString(998)))
                    {
                        iResult = 98;
                    }
                    break;

                case 1469573738U:
                    if (StringEquals(sTarget, LookupString(1946)))
                    {
                        iResult = 76;
                    }
                    break;

                case 198356736U:
                    if (StringEquals(sTarget, LookupString(1640)))
                    {
                        iResult = 66;
                    }
                    break;

                case 705468254U:
                    if (StringEquals(sTarget, LookupString(862)))
                    {
                        iResult = 56;
                    }
                    break;

                case 722245873U:
                    if (StringEquals(sTarget, LookupString(856)))
                    {
                        iResult = 55;
                    }
                    break;

                // 33 again, the partner of index 1792.
                case 822911587U:
                    if (StringEquals(sTarget, LookupString(1726)))
                    {
                        iResult = 33;
                    }
                    break;

                case 215134355U:
                    if (StringEquals(sTarget, LookupString(1632)))
                    {
                        iResult = 65;
                    }
                    break;

                case 3255563174U:
                    if (StringEquals(sTarget, LookupString(1996)))
                    {
                        iResult = 10;
                    }
                    break;

                case 3222007936U:
                    if (StringEquals(sTarget, LookupString(1898)))
                    {
                        iResult = 8;
                    }
                    break;

                case 1038050000U:
                    if (StringEquals(sTarget, LookupString(1152)))
                    {
                        iResult = 99;
                    }
                    break;

                case 450021021U:
                    if (StringEquals(sTarget, LookupString(1616)))
                    {
                        iResult = 63;
                    }
                    break;

                case 2457286800U:
                    if (StringEquals(sTarget, LookupString(2204)))
                    {
                        iResult = 80;
                    }
                    break;

                case 3703400824U:
                    if (StringEquals(sTarget, LookupString(1648)))
                    {
                        iResult = 67;
                    }
                    break;

                case 920606667U:
                    if (StringEquals(sTarget, LookupString(1096)))
                    {
                        iResult = 95;
                    }
                    break;

                case 887051429U:
                    if (StringEquals(sTarget, LookupString(1124)))
                    {
                        iResult = 97;
                    }
                    break;

                case 3389784126U:
                    if (StringEquals(sTarget, LookupString(1934)))
                    {
                        iResult = 18;
                    }
                    break;

                // 70 here; like most results in this switch, it comes from a single index.
                case 3895594280U:
                    if (StringEquals(sTarget, LookupString(760)))
                    {
                        iResult = 70;
                    }
                    break;

                case 671913016U:
                    if (StringEquals(sTarget, LookupString(780)))
                    {
                        iResult = 45;
                    }
                    break;

                // Reached when the hash equals no case label. No string is fetched or compared on
                // this path, and iResult keeps its starting 0.
                default:
                    break;
            }

            // Single exit point: every path above ends at a break, so the value returned is either
            // the byte of the one confirmed match or the initial 0.
            return iResult;
        }
    }
}
