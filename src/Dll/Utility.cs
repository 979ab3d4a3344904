using System;
using System.Linq;
using System.Text;
using ThermoFAST.Enum;

namespace ThermoFAST.Dll
{
    /// <summary>
    /// Converts strings and arrays to and from the fixed-length, blank-padded forms the native
    /// routines use.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        ///     Returns a char[] of string's contents.
        ///     Numerous methods in the FORTRAN code objects require char arrays but receives them in a string format. This is nessecary to convert the string objects into
        ///     character arrays within .NET. 
        /// </summary>
        /// <param name="source">String to convert to ASCII byte array.</param>
        /// <param name="targetLength">Optional user supplied argument to alter return ASCII byte array length to greater specification.</param>
        /// <returns></returns>
        public static char[] StringToCharacterArray(string source, int targetLength = -1)
        {
            // -1 means use the source length. A longer target pads with blanks, so "CO2" with a
            // target of 5 becomes 'C','O','2',' ',' '.
            targetLength = (targetLength == -1) ? source.Length : targetLength;
            char[] charArr = new char[targetLength];
            if (targetLength < source.Length)
            {
                throw new ArgumentException(string.Format("StringToCharacterArray: source is longer than targetLength"));
            }
            for (int i = 0; i < targetLength; i++)
            {
                if (i < source.Length)
                {
                    charArr[i] = source[i];
                }
                else
                {
                    charArr[i] = ' ';
                }
            }
            return charArr;
        }

        /// <summary>
        ///     Returns the ASCII encoding for the specified string.
        ///     The interop architecture between THERMOFAST.exe and the library (.dll) require ASCII encoding for string objects when passed to the dll.
        /// </summary>
        /// <param name="source">String to convert to ASCII byte array.</param>
        /// <param name="targetLength">Optional user supplied argument to alter return ASCII byte array length to greater specification.</param>
        /// <returns></returns>
        public static byte[] StringToAsciiByteArray(string source, int targetLength = -1)
        {
            int currLength = source.Length;
            targetLength = (targetLength == -1) ? currLength : targetLength;

            if (targetLength < currLength)
            {
                throw new ArgumentException(string.Format("StringToASCIIByteArray: source string length exceeds desired byte array size"));
            }

            // PadRight uses spaces. ASCII encoding yields one byte per char, so the array length
            // equals targetLength, and any non-ASCII char becomes '?'.
            return Encoding.ASCII.GetBytes(source.PadRight(targetLength));
        }

        /// <summary>
        ///     Delimites string array with ";" PadRights first String in source with `;` (semicolon) and then encodes entire string into ASCII. Used for building Components for import into FORTRAN.
        /// </summary>
        /// <param name="source">Array of FORTRAN component names in string form. </param>
        /// <param name="targetLength">Length of components name to pass (typically 20).</param>
        /// <returns>Byte array of component names encoded in ASCII with a semicolon delimiter.</returns>
        public static byte[] StringArrayToASCIIByteArray(string[] source, int targetLength = -1)
        {
            // Every name, including the last, gets a trailing ';', so {"A","B"} becomes "A;B;"
            // with length 4. targetLength must be at least that joined length.
            var result = string.Concat(source.Select(s => s + ";").ToArray());
            var resultSize = result.Length;
            targetLength = (targetLength == -1) ? resultSize : targetLength;
            if (targetLength < resultSize)
            {
                throw new ArgumentException(
                    "StringArrayToASCIIByteArray: source string length exceeds desired byte array size");
            }

            return StringToAsciiByteArray(result, targetLength);
        }

        /// <summary>
        /// Trims trailing spaces and NULs.
        /// </summary>
        public static string Utf8ByteArrayToString(byte[] source) => Encoding.UTF8.GetString(source).TrimEnd(' ', '\0');

        /// <summary>
        /// TrimEnd() removes whitespace only. '\0' is not whitespace, so trailing NUL bytes from a
        /// fixed buffer remain.
        /// </summary>
        public static string AsciiByteArrayToString(byte[] source) => Encoding.ASCII.GetString(source).TrimEnd();

        public static byte[,] AsciiStringArrayTo2DByteArray(string[] source, int targetLength = -1, int rowLength = 50)
        {
            // An empty source returns a fixed 50 by 3072 zero array, regardless of targetLength
            // and rowLength.
            if (source.Length == 0) return new byte[50, 3072];
            var result = new byte[rowLength][];
            // Reads at most rowLength entries; unused rows stay null and are dropped below.
            for (var i = 0; i < rowLength && i < source.Length; i++)
                result[i] = StringToAsciiByteArray(source[i], targetLength);
            result = result.Where(c => c != null).ToArray();

            return JaggedTo2D<byte>(result);
        }

        /// <summary>Create a 2D array from a 2D jagged array.</summary>
        public static T[,] JaggedTo2D<T>(T[][] source)
        {
            try
            {
                int FirstDim = source.Length;
                // Single() throws when rows differ in length, e.g. lengths 3 and 4 give two
                // groups. It also throws when source is empty and there are no groups. Both cases
                // are reported as "not rectangular".
                int SecondDim = source.GroupBy(row => row.Length).Single().Key;

                var result = new T[FirstDim, SecondDim];
                for (int i = 0; i < FirstDim; ++i)
                    for (int j = 0; j < SecondDim; ++j)
                        result[i, j] = source[i][j];

                return result;
            }
            catch (InvalidOperationException)
            {
                throw new InvalidOperationException("The given jagged array is not rectangular");
            }
        }

        public static int[] BoolToIntArray(bool[] src)
        {
            int[] dest = new int[src.Length];
            for (int i = 0; i < src.Length; i++)
                dest[i] = src[i] ? 1 : 0;
            return dest;
        }

        /// <summary>
        /// Any nonzero value maps to true, so {0, 2, -1} becomes {false, true, true}. Converting
        /// back through BoolToIntArray gives {0, 1, 1}.
        /// </summary>
        public static bool[] IntToBoolArray(int[] src)
        {
            bool[] dest = new bool[src.Length];
            for (int i = 0; i < src.Length; i++)
                dest[i] = src[i] != 0;
            return dest;
        }

        // Map BipType to its enumerated property vector index (1..9).
        public static int GetPropertyVectorIndex(ThermoFAST.Enum.BipType bipType)
        {
            // Any BipType not listed throws instead of returning a default index.
            switch (bipType)
            {
                case ThermoFAST.Enum.BipType.CubicVle:
                    return 1;
                case ThermoFAST.Enum.BipType.CubicSfe:
                    return 2;
                case ThermoFAST.Enum.BipType.Cpa:
                    return 3;
                case ThermoFAST.Enum.BipType.QccK:
                    return 4;
                case ThermoFAST.Enum.BipType.QccL:
                    return 5;
                case ThermoFAST.Enum.BipType.EcsViscH:
                    return 6;
                case ThermoFAST.Enum.BipType.EcsViscF:
                    return 7;
                case ThermoFAST.Enum.BipType.EcsTcndH:
                    return 8;
                case ThermoFAST.Enum.BipType.EcsTcndF:
                    return 9;
                default:
                    throw new ArgumentOutOfRangeException(nameof(bipType), bipType, "Unsupported BipType.");
            }
        }
    }
}
