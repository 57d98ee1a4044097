using System;

namespace BooleanAlgebra.Core
{
    /// <summary>
    /// Holds one expression in every form: evaluating from any input fills SOP, POS, MinTerms and
    /// MaxTerms.
    /// </summary>
    internal interface IBooleanForms
    {
        // for boolean evaluation
        string Equation { get; set; }

        // for boolean evaluation using sum of products(SOP) and/or products of sum(POS) form
        // for kmap input
        int VariableCount { get; set; }
        string VariableNames { get; set; }
        int[] TruthTable { get; set; }

        // for KMap output
        string SOP { get; set; }
        string POS { get; set; }

        // for KMap output
        int[] MaxTerms { get; set; }
        int[] MinTerms { get; set; }

        void Evaluate(string equation);
        void Evaluate(Int32[] truthTable, string variableNames);
        /// <summary>
        /// When isMinTerm is false the terms are read as maxterms.
        /// </summary>
        void Evaluate(String variableNames, Int32[] terms, Boolean isMinTerm); // for min term or max terms.
    }
}
