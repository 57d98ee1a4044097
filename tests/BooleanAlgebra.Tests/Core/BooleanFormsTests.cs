/*
 * Checks BooleanForms, which turns an expression, a minterm or maxterm list, or a truth table into
 * variable names, a truth table, minterm and maxterm lists and SOP and POS strings. Truth-table
 * rows put the first variable in the highest bit. In both the SOP and the POS strings a lowercase
 * letter stands for a complemented variable.
 */
using System;
using BooleanAlgebra.Core;
using Xunit;

namespace BooleanAlgebra.Tests.Core
{
    public class BooleanFormsTests
    {
        [Fact]
        public void ExpressionGivesEveryForm()
        {
            var forms = new BooleanForms();
            forms.Evaluate("AB + C");

            Assert.Equal("ABC", forms.VariableNames);
            // The row index is A·4 + B·2 + C, so row 1 (A=0, B=0, C=1) is true through C and row 6
            // (1, 1, 0) is true through AB.
            Assert.Equal(new[] { 0, 1, 0, 1, 0, 1, 1, 1 }, forms.TruthTable);
            Assert.Equal(new[] { 1, 3, 5, 6, 7 }, forms.MinTerms);
            Assert.Equal(new[] { 0, 2, 4 }, forms.MaxTerms);
            Assert.Equal("abC + aBC + AbC + ABc + ABC", forms.SOP);
            // Each maxterm sum keeps a variable as is where its bit is 0 and complements it where
            // the bit is 1, so row 4 (100) gives (a + B + C).
            Assert.Equal("(A + B + C)(A + b + C)(a + B + C)", forms.POS);
        }

        /// <summary>
        /// Letters written side by side, a dot and a bracket all multiply, a lowercase letter or ~
        /// complements, and ^ is exclusive or. For "aB" only row 1 (A=0, B=1) is true.
        /// </summary>
        [Theory]
        [InlineData("AB", "AB", new[] { 0, 0, 0, 1 })]
        [InlineData("A.B", "AB", new[] { 0, 0, 0, 1 })]
        [InlineData("(A+B)C", "ABC", new[] { 0, 0, 0, 1, 0, 1, 0, 1 })]
        [InlineData("aB", "AB", new[] { 0, 1, 0, 0 })]
        [InlineData("A~B", "AB", new[] { 0, 0, 1, 0 })]
        [InlineData("~(A+B)", "AB", new[] { 1, 0, 0, 0 })]
        [InlineData("~~AB", "AB", new[] { 0, 0, 0, 1 })]
        [InlineData("A^B", "AB", new[] { 0, 1, 1, 0 })]
        public void ImplicitAndComplementAndXorFollowTheRules(string expression, string names, int[] truthTable)
        {
            var forms = new BooleanForms();
            forms.Evaluate(expression);

            Assert.Equal(names, forms.VariableNames);
            Assert.Equal(truthTable, forms.TruthTable);
            Assert.False(forms.IsZeroOrOneVariable);
        }

        /// <summary>
        /// A constant or a single variable still gives four rows over two variables. For "~A" the
        /// rows with A=0 (0 and 1) are true, and "A1" equals A.
        /// </summary>
        [Theory]
        [InlineData("1", new[] { 1, 1, 1, 1 })]
        [InlineData("0", new[] { 0, 0, 0, 0 })]
        [InlineData("~A", new[] { 1, 1, 0, 0 })]
        [InlineData("A1", new[] { 0, 0, 1, 1 })]
        public void ConstantsAndSingleVariablesUseATwoVariableTable(string expression, int[] truthTable)
        {
            var forms = new BooleanForms();
            forms.Evaluate(expression);

            Assert.True(forms.IsZeroOrOneVariable);
            Assert.Equal(2, forms.VariableCount);
            Assert.Equal(truthTable, forms.TruthTable);
        }

        /// <summary>
        /// A trailing operator, an empty string and an unclosed bracket all throw a plain Exception
        /// with the same message.
        /// </summary>
        [Theory]
        [InlineData("A+")]
        [InlineData("")]
        [InlineData("(A+B")]
        public void BrokenExpressionThrows(string expression)
        {
            var error = Assert.Throws<Exception>(() => new BooleanForms().Evaluate(expression));
            Assert.Equal("Invalid Expression", error.Message);
        }

        [Fact]
        public void MaxtermListGivesTheOppositeTable()
        {
            var forms = new BooleanForms();
            // false marks the list as maxterms, so rows 0 and 3 become 0 and the rest become 1.
            forms.Evaluate("AB", new[] { 0, 3 }, false);

            Assert.Equal(new[] { 0, 1, 1, 0 }, forms.TruthTable);
            Assert.Equal("aB + Ab", forms.SOP);
            Assert.Equal("(A + B)(a + b)", forms.POS);
        }

        [Fact]
        public void MintermListIgnoresTermsOutsideTheTable()
        {
            var forms = new BooleanForms();
            // Lowercase names come back in uppercase. 9 lies beyond the four rows of two
            // variables, so it changes nothing.
            forms.Evaluate("ab", new[] { 1, 2, 9 }, true);

            Assert.Equal("AB", forms.VariableNames);
            Assert.Equal(new[] { 0, 1, 1, 0 }, forms.TruthTable);
            Assert.Equal(new[] { 0, 3 }, forms.MaxTerms);
        }

        [Fact]
        public void TruthTableFitsTheNamesToItsLength()
        {
            var forms = new BooleanForms();
            // Eight entries need three variables, so a third name X follows the two given; four
            // entries with four names keep only the first two.
            forms.Evaluate(new[] { 0, 0, 0, 1, 0, 0, 0, 1 }, "AB");

            Assert.Equal(3, forms.VariableCount);
            Assert.Equal("ABX", forms.VariableNames);
            Assert.Equal(new[] { 3, 7 }, forms.MinTerms);
            Assert.Equal("aBX + ABX", forms.SOP);

            forms.Evaluate(new[] { 1, 0, 0, 0 }, "ABCD");
            Assert.Equal("AB", forms.VariableNames);
            Assert.Equal("ab", forms.SOP);
        }
    }
}
