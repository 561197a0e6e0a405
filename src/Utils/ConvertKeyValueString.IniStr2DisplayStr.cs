/*
 * Translates an input key string into a display string. The input's hash picks at most one case,
 * and a full string comparison against that case's looked-up key confirms the match before the
 * paired looked-up string is returned. Any input whose hash has no case, or which fails the
 * comparison, comes back unchanged. The hash only narrows the search, so each mapping depends on
 * GetStringHash, StringEquals and LookupString agreeing with one another.
 */
using System.Runtime.CompilerServices;

namespace Utils
{
    public partial class ConvertKeyValueString
    {
        /// <summary>
        /// The attribute stops the JIT from inlining this method into its callers, so it keeps its
        /// own call frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ConvertiniStr2DisplayStr(string sTarget)
        {
            // Two different strings may share a hash, so this value can only select a candidate
            // case and never proves a match by itself.
            uint sum_iniKey = GetStringHash(sTarget);

            // Starting from the input means a case whose comparison fails still falls through to
            // returning sTarget.
            string ret = sTarget;
        
            // Each case pairs one hash with one key index and one result index. A new mapping
            // needs the hash that GetStringHash gives for the exact key string stored at its key
            // index.
            switch (sum_iniKey)
            {
                case 2381551854:
                    {
                        // For example, an input that hashes to 2381551854 but differs from
                        // LookupString(1346) leaves ret as sTarget, so the result is the input
                        // itself.
                        if (StringEquals(sTarget, LookupString(1346)))
                        {
                            ret = LookupString(792);
                        }
                        break;
                    }
                case 1848405539:
                    {
                        if (StringEquals(sTarget, LookupString(1294)))
                        {
                            ret = LookupString(956);
                        }    
                        break;
                    }
                case 3199923029:
                    { 
                        if (StringEquals(sTarget, LookupString(1514)))
                        {
                            ret = LookupString(1152);
                        }
                        break;
                    }
                case 3218221754:
                    {
                        if (StringEquals(sTarget, LookupString(1402)))
                        {
                            ret = LookupString(804);
                        }
                        break;
                    }
                case 1325978107:
                    {
                        // This case has no braces around its assignment but behaves like the
                        // others.
                        if (StringEquals(sTarget, LookupString(1476)))
                            ret = LookupString(856);
                        break;
                    }
                case 1633277733:
                    {
                        if (StringEquals(sTarget, LookupString(1320)))
                        {
                            ret = LookupString(970);
                        }
                        break;
                    }
                case 1629542348:
                    {
                        if (StringEquals(sTarget, LookupString(1272)))
                        {
                            ret = LookupString(1546);
                        }
                        break;
                    }
                case 1292556939:
                    {
                        if (StringEquals(sTarget, LookupString(1254)))
                        {
                            ret = LookupString(786);
                        }
                        break;
                    }
                case 2354833160:
                    {
                        if (StringEquals(sTarget, LookupString(1494)))
                        {
                            ret = LookupString(862);
                        }
                        break;
                    }
                case 1895626067:
                    {
                        if (StringEquals(sTarget, LookupString(1536)))
                        {
                            ret = LookupString(936);
                        }
                        break;
                    }
                case 4289457792:  
                    {
                        if (StringEquals(sTarget, LookupString(1374)))
                        {
                            ret = LookupString(798);
                        }
                        break;
                    }
                case 3336538994:  
                    {
                        if (StringEquals(sTarget, LookupString(1422)))
                        {
                            ret = LookupString(822);
                        }
                        break;
                    }
                case 4009154156:  
                    {
                        if (StringEquals(sTarget, LookupString(1438)))
                        {
                            ret = LookupString(828);
                        }
                        break;
                    }
                case 217172701:
                    {
                        if (StringEquals(sTarget, LookupString(1460)))
                        {
                            ret = LookupString(850);
                        }
                        break;
                    }

                // Any hash without a case returns the input as is, which matches the value ret
                // already holds.
                default:
                    {
                        ret = sTarget;
                        break;
                    }
            }

            // The result is either the input or exactly one looked-up string, never a mix of both.
            return ret;
        }
    }
}
