/*
 * Maps a key-value string to a readable label by testing it, one branch after another, against
 * fixed literal keys and returning the label of the first exact match. Input that matches no key
 * is returned unchanged. The method keeps no state and calls only String.CompareOrdinal. Several
 * keys share one label, so a label cannot be mapped back to a single key.
 */
using System;

namespace Utils
{
    public partial class ConvertKeyValueString
    {
        /// <summary>
        /// NoInlining stops the JIT from inlining this method, so it always runs as its own call
        /// frame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public String ConvertKeyValue2DisplayStr(string sKeyValue)
        {
            // Every branch below assigns this, which satisfies the compiler's definite-assignment
            // check before the return.
            String sDispStr;

            // CompareOrdinal compares UTF-16 code units, so matching is exact and case-sensitive:
            // "LP" or "lp " would miss the "lp" branch and be echoed back as is. A null input
            // sorts below every literal, matches nothing and is returned as null.
            if (0 == String.CompareOrdinal(sKeyValue, "./A1B2C3D4"))
            {
                sDispStr = "Crappy LP Mode";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "+/719309D8E3D00B7A"))
            {
                sDispStr = "STG (new)";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "+/7A0B4B7B3B358A0A"))
            {
                    sDispStr = "ActST (FINAL 7.5V1)";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "+/7A0B4A790A0B4E7F"))
            {
                    sDispStr = "ActST (FINAL 7.5V2)";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "+/7F06287AC860C740D8D0"))
            {
                sDispStr = "STG";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "0xfeff"))
            {
                sDispStr = "Auto";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "0xff00"))
            {
                sDispStr = "APS (Merix Pink)";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "RS=0xc7fe;"))
            {
                sDispStr = "RS (SD400)";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "RS=0xc7fbSBK4=0x031F;"))
            {
                // The keys "rs_sd400_scan_hz_05" and "rs_sd400_scan_hzXX" also produce this label.
                sDispStr = "RS + Optimization";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "lp"))
            {
                // This is the same label as the first key's, so the two keys cannot be told apart
                // from the display string.
                sDispStr = "Crappy LP Mode";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "r"))
            {
                sDispStr = "Full-Focus";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "rs_1p"))
            {
                sDispStr = "RS (1p)";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "rs_2p"))
            {
                sDispStr = "RS (2p)";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "rs_3p"))
            {
                sDispStr = "RS (3p)";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "rs_5p"))
            {
                sDispStr = "RS (5p)";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "safeHZ=invalid;"))
            {
                sDispStr = "safeHZ=invalid;";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "rs_sd400_scan_hz_01"))
            {
                sDispStr = "RS (SD400)";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "rs_sd400_scan_hz_05"))
            {
                sDispStr = "RS + Optimization";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "rs_sd400_scan_hzXX"))
            {
                sDispStr = "RS + Optimization";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "GPIO=BMN3to2to1b;"))
            {
                sDispStr = "P2 (SD400)";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "GPIO=BMN2to1to1b;"))
            {
                sDispStr = "P2 (SD400)";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "LP=BM0t2t1b;"))
            {
                sDispStr = "Boost0t21b";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "LP=BM2t1b0;"))
            {
                sDispStr = "";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "GPIO=BMN3to2(LP)to1b;"))
            {
                sDispStr = "SD4M LP";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "sss"))
            {
                sDispStr = "SS (via RS)";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "===força"))
            {
                // Ordinal comparison does no Unicode normalization, so this key matches only when
                // its non-ASCII letter arrives in the same code-unit form as the literal. A letter
                // written as a base character plus a combining mark would not match.
                sDispStr = "SS (via OSC)";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "ss_force"))
            {
                sDispStr = "SS (via RS)";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "ss_via_internal_osc"))
            {
                sDispStr = "SS (via OSC)";
            }
            else if (0 == String.CompareOrdinal(sKeyValue, "xx"))
            {
                sDispStr = "LP ON (old)";
            }
            else
            {
                // Unknown keys are shown verbatim; for example, "rs_4p" returns "rs_4p". All keys
                // are distinct, so reordering the branches changes no result.
                sDispStr = sKeyValue;
            }

            return sDispStr;
        }

    }//end of class definitions
}//end of namespace Utils
