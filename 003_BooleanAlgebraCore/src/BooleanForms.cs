/*
 * Turns a Boolean function into its truth table, minterm and maxterm index lists, and canonical
 * sum-of-products and product-of-sums strings. An equation goes through EvaluateEquation, which
 * builds TruthTable and VariableNames by evaluating every row with Calculator. A minterm or
 * maxterm index list builds the same two properties directly. Both paths then hand off to the
 * truth-table overload, which derives VariableCount and calls GenerateMinAndMaxTerms. In a row
 * index the first variable name is the most significant bit.
 */
using BooleanAlgebra.Core.KarnaughMap;
using BooleanAlgebra.Core.Mathematics;
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace BooleanAlgebra.Core
{
    public class BooleanForms : IBooleanForms
    {
        public string Equation { get; set; }

        public int VariableCount { get; set; }

        public string VariableNames { get; set; }

        public int[] TruthTable { get; set; }

        public string SOP { get; set; }

        public string POS { get; set; }

        public int[] MaxTerms { get; set; }

        public int[] MinTerms { get; set; }

        public bool IsZeroOrOneVariable { get; set; }

        public void Evaluate(string equation)
        {
            Equation = equation;
            IsZeroOrOneVariable = false;
            EvaluateEquation();
            Evaluate(TruthTable, VariableNames);
        }

        public void Evaluate(int[] truthTable, string variableNames)
        {
            // The binary length of the table size minus one is log2 for a power-of-two length: 8
            // is "1000", giving 3. Names are padded with 'X' or cut to that count.
            VariableCount = Convert.ToString(truthTable.Length, 2).Length - 1;
            VariableNames = variableNames.PadRight(VariableCount, 'X').Substring(0, VariableCount);
            TruthTable = truthTable;
            GenerateMinAndMaxTerms();
        }

        public void Evaluate(string variableNames, int[] terms, bool isMinTerm)
        {
            VariableNames = variableNames.ToUpper();
            VariableCount = variableNames.Length;
            TruthTable = new int[1 << VariableCount];
            // Listed indices get 1 for minterms and 0 for maxterms, and every other row gets the
            // opposite. Indices outside 0..2^n-1 therefore have no effect.
            for (int i = 0; i < TruthTable.Length; i++)
            {
                if (terms.Contains(i))
                {
                    TruthTable[i] = isMinTerm ? 1 : 0;
                }
                else
                {
                    TruthTable[i] = isMinTerm ? 0 : 1;
                }
            }
            IsZeroOrOneVariable = false;
            Evaluate(TruthTable, VariableNames);
        }

        private void EvaluateEquation()
        {
            string variableString = string.Empty;
            string extendedString = string.Empty;
            char previousChar = '\0';
            char currentChar = '\0';

            Func<char, bool> isOperand = x => x >= 'A' && x <= 'Z' || x == '1' || x == '0';

            foreach (var ch in Equation)
            {
                currentChar = char.ToUpper(ch);
                if (isOperand(currentChar))
                {
                    if (currentChar != '1' && currentChar != '0' && !variableString.Contains(currentChar.ToString()))
                    {
                        variableString += currentChar.ToString();
                    }
                    // Two operands side by side, or an operand after ')', mean AND, so "AB"
                    // becomes "A*B".
                    if (isOperand(previousChar) || previousChar == ')')
                    {
                        extendedString += "*";
                    }
                }
                else if (currentChar == '~' && previousChar >= 'A' && previousChar <= 'Z')
                {
                    // A '~' after a letter starts a new negated factor, so "A~B" becomes "A*~B".
                    extendedString += "*";
                }
                else if (currentChar == '(')
                {
                    if (isOperand(previousChar) || previousChar == ')')
                    {
                        extendedString += "*";
                    }
                }
                if (currentChar == '.')
                {
                    extendedString += "*";
                }
                else
                {
                    // The original character is kept, not the upper-cased one, so a lowercase
                    // letter survives and later stands for the complemented variable.
                    extendedString += ch.ToString();
                }
                previousChar = currentChar;
            }
            var equation = extendedString.Trim('*');
            IsZeroOrOneVariable = string.IsNullOrWhiteSpace(variableString) || variableString.Length == 1;
            VariableCount = IsZeroOrOneVariable ? 2 : variableString.Length;
            // With one variable "A" the names become "A:", and with none they become "!:". The
            // filler names never occur in the equation, so the table has four rows that do not
            // depend on them.
            VariableNames = IsZeroOrOneVariable ? (variableString.Length == 1 ? variableString[0] : FillerVariables.One) + FillerVariables.Two.ToString() : variableString;

            var truthTableCount = 1 << VariableCount;
            TruthTable = new int[truthTableCount];
            var calculator = new Calculator();
            var resultStr = string.Empty;
            var bit = 0;
            var bitValue = 0;
            var iValue = 0;
            var variableName = '\0';

            for (int truthTableEntryIndex = 0; truthTableEntryIndex < truthTableCount; truthTableEntryIndex++)
            {
                bitValue = truthTableEntryIndex;
                resultStr = equation;

                // Names are walked from last to first while the row index shifts right, so the
                // last name takes the lowest bit: with "AB", row 2 gives A=1 and B=0.
                for (int i = VariableCount - 1; i >= 0; i--)
                {
                    variableName = VariableNames[i];
                    bit = bitValue & 1;
                    bitValue = bitValue >> 1;
                    resultStr = resultStr.Replace(variableName.ToString(), bit.ToString());
                    // Lowercase occurrences receive the complement, so "A*b" on row 2 becomes
                    // "1*1".
                    resultStr = resultStr.Replace(variableName.ToString().ToLower(), (bit == 0) ? "1" : "0");

                }
                // Single-bit mode clamps each binary result to 0 or 1, which makes '+' act as OR.
                iValue = (int)calculator.Evaluate(resultStr, true);
                TruthTable[truthTableEntryIndex] = iValue > 0 ? 1 : 0;
            }
        }

        private void GenerateMinAndMaxTerms()
        {
            int count = 0;
            // count is captured and incremented inside the projection to number the rows. ToArray
            // runs the query once, and count is reset before the second query. Rows holding
            // neither 0 nor 1 fall into neither list.
            MinTerms = TruthTable.Select(t => new
            {
                t = t,
                index = count++
            }).Where(a => a.t == 1).Select(a => a.index).ToArray();
            count = 0;

            MaxTerms = TruthTable.Select(t => new
            {
                t = t,
                index = count++
            }).Where(a => a.t == 0).Select(a => a.index).ToArray();
            // A minterm becomes a product with uppercase for 1 bits and lowercase for 0 bits, so 2
            // over "AB" is "Ab". A maxterm becomes a bracketed sum with the polarity reversed, "(a
            // + B)".
            var minLoopTerms = MinTerms.Select(q => q.GetItem(VariableNames));
            SOP = string.Join(" + ", minLoopTerms);

            var maxLoopTerms = MaxTerms.Select(q => "(" + q.GetItem(VariableNames, " + ", true) + ")");

            POS = string.Join("", maxLoopTerms);
        }
    }
}
