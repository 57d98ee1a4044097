/*
 * Holds the app's current Boolean function as shared state: the evaluated forms, the Karnaugh map,
 * its results and a version counter. Each update method starts from one input (an expression, a
 * truth table or K-map cells), derives the other views from it and increments Version. It returns
 * the new Version so callers can tell which state is newer. GetGateDetailsData runs the same
 * evaluation on fresh objects and leaves the shared state alone. Before evaluation, expressions
 * are normalised by FixNegateSign, which turns postfix apostrophes into prefix tildes.
 */
using BooleanAlgebra.Core;
using BooleanAlgebra.Core.KarnaughMap;
using System;

namespace BooleanAlgebra.Services
{
    public static class CoreService
    {
        public static int Version { get; private set; } = 0;

        /// <summary>
        /// One map instance is reused by all three updates, so after an update its TruthTable and
        /// VariableNames match Results.
        /// </summary>
        public static KMap KMap { get; private set; } = new KMap();

        public static BooleanForms BooleanCore { get; private set; } = new BooleanForms();

        /// <summary>
        /// Null until one of the Update methods runs; GetGateDetailsData never sets it.
        /// </summary>
        public static KResultCollection Results { get; private set; }

        public const string INITIAL_EXPRESSION = "A'BC + BD + A'C'D + ABC' + ACD";

        public const string DEFAULT_VARIABLES = "ABCD";

        public const int SUPPORTED_VARIABLES = 4;

        public static (BooleanForms, KMap, KResultCollection) GetGateDetailsData(string expression)
        {
            var kMap = new KMap();

            var booleanForms = new BooleanForms();
            booleanForms.Evaluate(expression);

            var kResults = kMap.EvaluateFromTruthTable(booleanForms.TruthTable, booleanForms.VariableNames);

            return (booleanForms, kMap, kResults);
        }

        public static int UpdateFromExpression(string expression)
        {
            // Upper-casing and sign normalising happen before evaluation, so lower-case names and
            // prefix or postfix negation all parse the same way. The expression is evaluated apart,
            // so a broken one leaves the current function as it was.
            var booleanForms = new BooleanForms();
            booleanForms.Evaluate(FixNegateSign(expression.ToUpper()));
            BooleanCore = booleanForms;
            Results = KMap.EvaluateFromTruthTable(BooleanCore.TruthTable, BooleanCore.VariableNames);
            ++Version;

            return Version;
        }

        public static int UpdateFromTruthTable(int[] truthTable, string variableNames)
        {
            // New forms, so nothing of an earlier expression (such as its one variable) stays.
            BooleanCore = new BooleanForms();
            BooleanCore.Evaluate(truthTable, variableNames);
            Results = KMap.EvaluateFromTruthTable(BooleanCore.TruthTable, BooleanCore.VariableNames);
            ++Version;

            return Version;
        }

        public static int UpdateFromKMap(int[] kmapList, string variableNames)
        {
            // The map goes first because the new forms are built from the map's truth table and
            // variable names.
            Results = KMap.EvaluateFromKMapRowMajor(kmapList, variableNames);
            BooleanCore = new BooleanForms();
            BooleanCore.Evaluate(KMap.TruthTable, KMap.VariableNames);
            ++Version;

            return Version;
        }

        private static string FixNegateSign(string expression)
        {
            string preParsedExpression = expression
                                         .Replace('‘', '\'')
                                         .Replace('’', '\'')
                                         .Replace('!', '~')
                                         .Replace(" ", "");
            // Each tilde pair cancels, so a run of n tildes shrinks to n mod 2, e.g. !!!A becomes
            // ~A.
            while (preParsedExpression.Contains("~~"))
            {
                preParsedExpression = preParsedExpression.Replace("~~", "");
            }
            string parsedExpression = "";
            char ch = ' ';

            int length = preParsedExpression.Length;
            int pcount = 0;
            // Each pass appends the previous character and peeks at the next one; a following
            // apostrophe moves negation in front of that operand, e.g. A'B becomes ~A'B and then
            // ~AB.
            for (var i = 1; i < length; i++)
            {
                ch = preParsedExpression[i - 1];
                char nextch = preParsedExpression[i];

                parsedExpression += ch.ToString();
                if (nextch == '\'')
                {
                    if (ch == ')')
                    {
                        #region find last occurrence of '(' and insert '~'
                        // pcount also counts the closing parenthesis just copied, hence the > 1
                        // test: for ((A)B)' the inner ( is skipped and ~ goes before the outer
                        // one, giving ~((A)B).
                        for (int j = parsedExpression.Length - 1; j >= 0; j--)
                        {
                            if (parsedExpression[j] == '(')
                            {
                                if (pcount > 1)
                                {
                                    pcount--;
                                    continue;
                                }
                                parsedExpression = parsedExpression.Insert(j, "~");
                                break;
                            }
                            else if (parsedExpression[j] == ')')
                            {
                                pcount++;
                            }
                        }
                        pcount = 0;
                        #endregion
                    }
                    else
                    {
                        // Only one character is wrapped, which fits single-letter variable names:
                        // BA' becomes B~A.
                        parsedExpression = parsedExpression.Substring(0, parsedExpression.Length - 1);
                        parsedExpression += "~" + ch.ToString();
                    }
                }
            }
            // The loop copies only up to the second-to-last character, so the last one is added
            // here unless it is an apostrophe.
            if (!preParsedExpression.EndsWith("\'"))
            {
                parsedExpression += preParsedExpression[length - 1].ToString();
            }
            // Apostrophes were only markers; their meaning now lives in the tildes.
            return parsedExpression.Replace("\'", "");
        }
    }
}
