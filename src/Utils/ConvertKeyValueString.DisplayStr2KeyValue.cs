using System.Runtime.CompilerServices;

namespace Utils
{
    public partial class ConvertKeyValueString
    {
        // Each row holds the string index of a display text and the string index of its key value.
        private static readonly int[,] DisplayToKeyValueIndices =
        {
            { 936, 392 },
            { 922, 366 },
            { 828, 188 },
            { 810, 158 },
            { 868, 290 },
            { 780, 62 },
            { 850, 222 },
            { 862, 264 },
            { 856, 242 },
            { 834, 200 },
            { 1110, 610 },
            { 1124, 628 },
            { 1082, 574 },
            { 1096, 592 },
            { 1054, 538 },
            { 786, 82 },
            { 1068, 556 },
            { 1026, 502 },
            { 1040, 520 },
            { 998, 466 },
            { 1012, 484 },
            { 1152, 656 },
            { 822, 176 },
            { 956, 410 },
            { 984, 446 },
            { 970, 426 },
            { 1138, 646 },
            { 898, 338 },
            { 884, 312 },
            { 910, 352 },
            { 1166, 674 },
            { 750, 0 },
            { 798, 134 },
            { 804, 146 },
            { 792, 100 },
            { 774, 42 },
            { 760, 16 }
        };

        /// <summary>
        /// Each lookup converts a pair of string indices, so the table is read fresh on every call
        /// and nothing is cached between calls.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string ConvertDisplayStr2KeyValue(string sTarget)
        {
            string str = sTarget;
            // A null input skips the search and is returned as null.
            if (sTarget != null)
            {
                for (int i = 0; i < DisplayToKeyValueIndices.GetLength(0); i++)
                {
                    // The first matching row wins, so if a display text appeared twice only its
                    // earlier row would be used.
                    if (sTarget == LookupString(DisplayToKeyValueIndices[i, 0]))
                    {
                        str = LookupString(DisplayToKeyValueIndices[i, 1]);
                        // Once a row matches, the search stops; text found in no row leaves str
                        // holding the input unchanged.
                        break;
                    }
                }
            }
            return str;
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string GetModifierKeyFromByte(byte key)
        {
            string result = "";
            switch (key)
            {
                case 0:
                    result = "";
                    break;
                case 1:
                    result = LookupString(884);
                    break;
                default:
                    // Single bit values map to one label each: 1, 2, 4, 8, 16, 32, 64 and 128 have
                    // their own strings, and 0 gives the empty string.
                    switch (key)
                    {
                        case 8:
                            result = LookupString(1552);
                            break;
                        // Any value other than 2 and 4 that reaches here keeps the empty result,
                        // so a byte with several bits set, such as 3, yields no label.
                        default:
                            if (key != 2)
                            {
                                if (key == 4)
                                {
                                    result = LookupString(898);
                                }
                            }
                            else
                            {
                                result = LookupString(834);
                            }
                            break;
                        case 16:
                            result = LookupString(922);
                            break;
                        case 32:
                            result = LookupString(868);
                            break;
                        case 64:
                            result = LookupString(910);
                            break;
                        case 128:
                            result = LookupString(1564);
                            break;
                    }
                    break;
            }
            return result;
        }
    }
}
