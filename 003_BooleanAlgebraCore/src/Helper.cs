/*
 * Builds Karnaugh-map index tables and converts between truth tables, Gray-ordered sequences and
 * row-major grids. GetKMapContinousIndices produces the reflected Gray sequence that the other
 * methods use as a permutation, and GetKMapRowMajorIndices folds it into rows. GetTerm reduces a
 * group of cell indices to a product term, and GetKMapVariableHeader uses it for labels.
 */
using BooleanAlgebra.Core.Mathematics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BooleanAlgebra.Core
{
    public static class Helper
    {
        public static int[] GetKMapContinousIndices(int variablesCount)
        {
            var length = 1 << variablesCount;
            var retValue = new int[length];
            var bit = false;
            var temp = 0;
            var count = 0;
            var div = 0;
            // Each pass appends one more bit to every entry. Entries below length/2^j get 0, and
            // the rest alternate runs of div ones and div zeros, starting with ones. For 3
            // variables the result is 0,1,3,2,6,7,5,4, and for 0 variables it is {0}.
            for (int j = 1; j <= variablesCount; j++)
            {
                div = (length / (1 << j - 1));
                for (int i = 0; i < length; i++)
                {
                    if (i < (length / (1 << j)))
                    {
                        // Entries in this range are still 0, so leaving them unshifted loses
                        // nothing.
                        retValue[i] *= 1;
                    }
                    else
                    {
                        bit = count == 0 ? !bit : bit;
                        temp = bit ? 1 : 0;
                        retValue[i] = retValue[i] * 2 + temp;
                        count = ++count % div;
                    }
                }

                bit = false;
                count = 0;
            }

            return retValue;
        }

        public static int[] GetKMapRowMajorIndices(int variableCount)
        {
            var continuousIndices = GetKMapContinousIndices(variableCount);
            var totalLength = continuousIndices.Length;
            // The row width is 2^ceil(n/2): 3 variables give 4, 4 give 4, and 5 give 8.
            var minLength = 1 << ((variableCount & 1) == 1 ? 1 : 0) + variableCount / 2;
            var resultIndices = new int[totalLength];
            var indices = new int[minLength];
            var copyIndices = false;
            // Every other chunk is reversed. For 3 variables, 0,1,3,2 | 6,7,5,4 becomes
            // 0,1,3,2,4,5,7,6.
            for (int startIndex = 0; startIndex < totalLength; startIndex += minLength)
            {
                Array.Copy(continuousIndices, startIndex, indices, 0, minLength);
                Array.Copy(copyIndices ? indices.Reverse().ToArray() : indices, 0, resultIndices, startIndex, minLength);
                copyIndices = !copyIndices;
            }

            return resultIndices;
        }

        public static int[] GetKMapContinousDataFromTruthTable(int[] truthTable, int variableCount)
        {
            var retValue = new int[truthTable.Length];
            var truthTableIndices = GetKMapContinousIndices(variableCount);
            for (int i = 0; i < truthTable.Length; i++)
            {
                // Reads truth-table rows in Gray order; GetTruthTableFromKMapContinousData applies
                // the inverse permutation.
                retValue[i] = truthTable[truthTableIndices[i]];
            }
            return retValue;
        }

        public static int[] GetKMapRowMajorDataToAndFromTruthTable(int[] data, int variableCount)
        {
            var result = new int[data.Length];
            var indices = GetKMapRowMajorIndices(variableCount);
            for (int i = 0; i < data.Length; i++)
            {
                // For 3 and 4 variables this permutation is its own inverse (3 variables swap 2
                // with 3 and 6 with 7), so one call converts either way.
                result[i] = data[indices[i]];
            }
            return result;
        }

        public static int[] GetTruthTableFromKMapContinousData(int[] kmap, int variableCount)
        {
            var retValue = new int[kmap.Length];
            var truthTableIndices = GetKMapContinousIndices(variableCount);
            for (int i = 0; i < kmap.Length; i++)
            {
                retValue[truthTableIndices[i]] = kmap[i];
            }
            return retValue;
        }

        public static int GetKNumber(int[] kMapDataContinuous)
        {
            int num = 0;
            foreach (var item in kMapDataContinuous)
            {
                // Packs the cells with the first one as the most significant bit. A value above 1
                // carries into the neighbouring bits.
                num = num << 1;
                num += item;
            }
            return num;
        }

        public static string[] GetKMapVariableHeader(string variableNames)
        {
            int len = variableNames.Length / 2;
            var column = variableNames.Substring(0, len);
            // The first floor(n/2) names label the chunks, and the rest label positions within a
            // chunk. For "ABC" this gives "a,A" and "bc,bC,BC,Bc".
            var row = variableNames.Substring(len, variableNames.Length - len);
            var columnKmapIndices = GetKMapContinousIndices(column.Length);
            var rowKmapIndices = GetKMapContinousIndices(row.Length);

            string[] retValue =
            {
                    string.Join(",",columnKmapIndices.Select(x=> GetTerm(new int[]{ x }, column))),
                    string.Join(",", rowKmapIndices.Select(x=> GetTerm(new int[]{ x }, row)))
                };

            return retValue;
        }

        /// <summary>
        /// The number of set bits, such as the cells of a rectangle mask.
        /// </summary>
        internal static int CountBits(int mask)
        {
            int count = 0;
            // Each pass clears the lowest set bit, so 10 (binary 1010) takes two passes.
            for (; mask != 0; mask &= mask - 1)
            {
                count++;
            }
            return count;
        }

        public static int GetTTNumber(int[] truthTable)
        {
            var num = 0;
            for (int i = 0; i < truthTable.Length; i++)
            {
                num <<= 1;
                num |= truthTable[i];
            }
            return num;
        }

        public static string GetTerm(IEnumerable<int> rectangles, string variableNames)
        {
            var fullBitValue = (1 << variableNames.Length) - 1;
            var bitValueAnd = 0;
            var bitValue = 0;
            string term = string.Empty;
            foreach (var rectangle in rectangles)
            {
                fullBitValue = fullBitValue & rectangle;
                bitValueAnd = bitValueAnd | rectangle;
                bitValue = rectangle;
            }
            // AND ^ OR marks the bits that differ across the cells, and only variables with a
            // constant bit appear, uppercase when that bit is 1. Cells 1 and 3 over "AB" give "B".
            var resultTemp = fullBitValue ^ bitValueAnd;
            for (var i = variableNames.Length - 1; i >= 0; i--)
            {
                if ((resultTemp & 1) == 0)
                {
                    term = (((bitValue & 1) == 1) ? variableNames[i] : (char)(variableNames[i] + (char.IsPunctuation(variableNames[i]) ? 1 : 32))).ToString() + term;
                }

                resultTemp = resultTemp >> 1;
                bitValue = bitValue >> 1;
            }
            // When every variable varies, or no cells are given, the term is the constant "1".
            term = term.Equals(string.Empty) ? "1" : term;
            return term;
        }
    }
}
