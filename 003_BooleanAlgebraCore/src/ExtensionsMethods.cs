/*
 * Converts a row index into one term over the given names, with one character per variable.
 */
using System;
using System.Linq;

namespace BooleanAlgebra.Core
{
    public static class ExtensionsMethods
    {
        public static string GetItem(this int number, string variableNames, string seperator = "", bool isReverse = false)
        {
            var numberString = Convert.ToString(number, 2).PadLeft(variableNames.Length, '0');
            var result = variableNames.Zip(numberString, (x, y) =>
            {
                if (isReverse)
                {
                    // A 1 bit keeps the letter uppercase and a 0 bit adds 32 to make it lowercase,
                    // while punctuation fillers move up one code point instead. isReverse swaps
                    // the polarity for maxterms.
                    return char.IsPunctuation(x) ? (char)(x + y - '0') : (char)(x + ((y - '0') * 32));
                }
                else
                {
                    return char.IsPunctuation(x) ? (char)(x + 1 - y + '0') : (char)(x + ((1 - y + '0') * 32));
                }
            }
            );

            return string.Join(seperator, result);
        }
    }
}
