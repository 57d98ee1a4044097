/*
 * Holds one fixed description of each of the seven logic gates, keyed by GateType, and hands it
 * out through Get. The entries are built once in a static dictionary. Get returns the stored
 * instance itself, so every page asking for the same gate shares one object. Each entry's
 * Expression carries the gate's function as a sum of terms, while Name, Description and Definition
 * are display text.
 */
using System.Collections.Generic;
using BooleanAlgebra.Controls.Gates;

namespace BooleanAlgebra.Data
{
    /// <summary>
    /// What the gate pages show of each logic gate. Expression is the gate's function as both
    /// BooleanForms.Evaluate and CircuitBoard read it: terms joined by '+', a lower-case letter for
    /// a complemented input.
    /// </summary>
    public class GateData
    {
        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Written in prime notation and kept apart from Expression, so an edit to one must be made
        /// to the other for the two to keep agreeing.
        /// </summary>
        public string Definition { get; set; }

        public GateType GateType { get; set; }

        /// <summary>
        /// For example, XOR's "aB+Ab" reads A'B + AB'; with A = 1 and B = 0 the term Ab is 1, so F
        /// = 1. NAND is stored in its De Morgan form "a+b", and NOT names only its one input A.
        /// </summary>
        public string Expression { get; set; }

        /// <summary>
        /// The setters are public and Get returns these same objects, so a caller that sets a
        /// property changes it for every later caller.
        /// </summary>
        private static readonly Dictionary<GateType, GateData> _gates = new Dictionary<GateType, GateData>
        {
            [GateType.AND] = new GateData
            {
                Name = "AND",
                GateType = GateType.AND,
                Expression = "AB",
                Description = "Gives a high output only while every one of its inputs is high; a single low input pulls the output low.",
                Definition = "F = A · B. F is 1 exactly when A is 1 and B is 1."
            },
            [GateType.OR] = new GateData
            {
                Name = "OR",
                GateType = GateType.OR,
                Expression = "A+B",
                Description = "Gives a high output as soon as any of its inputs is high; the output is low only when all inputs are low.",
                Definition = "F = A + B. F is 0 exactly when A is 0 and B is 0."
            },
            [GateType.NOT] = new GateData
            {
                Name = "NOT",
                GateType = GateType.NOT,
                Expression = "a",
                Description = "An inverter with a single input: its output is always the opposite level of that input.",
                Definition = "F = A'. F is 1 when A is 0, and 0 when A is 1."
            },
            [GateType.NAND] = new GateData
            {
                Name = "NAND",
                GateType = GateType.NAND,
                Expression = "a+b",
                Description = "An AND gate followed by an inverter: the output goes low only when all inputs are high. Any other gate can be built from NAND gates alone.",
                Definition = "F = (A · B)' = A' + B'. F is 0 exactly when A is 1 and B is 1."
            },
            [GateType.NOR] = new GateData
            {
                Name = "NOR",
                GateType = GateType.NOR,
                Expression = "ab",
                Description = "An OR gate followed by an inverter: the output is high only when no input is high. Like NAND, it can build every other gate.",
                Definition = "F = (A + B)' = A' · B'. F is 1 exactly when A is 0 and B is 0."
            },
            [GateType.XOR] = new GateData
            {
                Name = "XOR",
                GateType = GateType.XOR,
                Expression = "aB+Ab",
                Description = "The exclusive OR: its output is high when the two inputs differ and low when they match.",
                Definition = "F = A ⊕ B = A'B + AB'. F is 1 exactly when one input is 1 and the other is 0."
            },
            [GateType.XNOR] = new GateData
            {
                Name = "XNOR",
                GateType = GateType.XNOR,
                Expression = "ab+AB",
                Description = "The inverted exclusive OR, an equality detector: its output is high when both inputs carry the same level.",
                Definition = "F = (A ⊕ B)' = A'B' + AB. F is 1 exactly when A and B are equal."
            },
        };

        /// <summary>
        /// The data of one of the seven logic gates.
        /// </summary>
        public static GateData Get(GateType gateType)
        {
            // A GateType with no entry here makes the indexer throw KeyNotFoundException rather
            // than return null.
            return _gates[gateType];
        }
    }
}
