/*
 * Checks KMap, which finds every minimal sum of products for a truth table or for a Karnaugh map
 * given row by row. Each result gives the sum as a string and, for each term, the map cells it
 * covers. Cells are row-major map positions, which Helper.GetKMapRowMajorIndices turns back into
 * truth-table rows. The tests also cover the stored solutions that RawData gives by number and the
 * permutations of SetFunctions.
 */
using System;
using System.Diagnostics;
using System.Linq;
using BooleanAlgebra.Core;
using BooleanAlgebra.Core.KarnaughMap;
using Xunit;

namespace BooleanAlgebra.Tests.Core
{
    public class KMapTests
    {
        /// <summary>
        /// Turns a string of digits into a truth table, one entry per character.
        /// </summary>
        static int[] Table(string cells) => cells.Select(c => c - '0').ToArray();

        [Fact]
        public void DefaultExpressionGivesItsMinimalSumWithTheCellsOfEachTerm()
        {
            var forms = new BooleanForms();
            forms.Evaluate("~ABC + BD + ~A~CD + AB~C + ACD");

            var results = new KMap().EvaluateFromTruthTable(forms.TruthTable, forms.VariableNames).ToList();

            Assert.Single(results);
            Assert.Equal("acD + aBC + ABc + ACD", results[0].ReducedExpression);
            // Cells count row by row over a 4 by 4 map whose rows are AB and whose columns are CD,
            // each in the order 00, 01, 11, 10. So acD covers cell 1 (row 0, CD=01, truth row 1)
            // and cell 5 (row AB=01, CD=01, truth row 5).
            Assert.Equal(new[] { 1, 5 }, results[0].Terms["acD"]);
            Assert.Equal(new[] { 6, 7 }, results[0].Terms["aBC"]);
            Assert.Equal(new[] { 8, 9 }, results[0].Terms["ABc"]);
            Assert.Equal(new[] { 10, 14 }, results[0].Terms["ACD"]);
        }

        [Fact]
        public void RowMajorMapIsReadInItsSerpentineOrder()
        {
            var kMap = new KMap();
            // Row 0 holds A=0 and row 1 holds A=1, each with BC = 00, 01, 11, 10.
            var results = kMap.EvaluateFromKMapRowMajor(new[] { 0, 1, 1, 0, 1, 1, 0, 0 }, "ABC").ToList();

            // Map row A=1 reads BC 00, 01, 11, 10 as 1, 1, 0, 0, so truth rows 4 and 5 hold 1 and
            // rows 7 and 6 hold 0.
            Assert.Equal(new[] { 0, 1, 0, 1, 1, 1, 0, 0 }, kMap.TruthTable);
            Assert.Equal(2, kMap.Rows);
            Assert.Equal(4, kMap.Columns);
            Assert.Equal(new[] { "aC + Ab" }, results.Select(r => r.ReducedExpression));
        }

        [Fact]
        public void TableWithNoOnesGivesZeroAndAllOnesGivesOne()
        {
            Assert.Equal("0", new KMap().EvaluateFromTruthTable(new int[16], "ABCD").Single().ReducedExpression);
            Assert.Equal("1", new KMap().EvaluateFromTruthTable(Table("1111"), "AB").Single().ReducedExpression);
        }

        [Fact]
        public void FiveVariablesGiveTermsOfTheirFourByEightMapOnly()
        {
            var forms = new BooleanForms();
            forms.Evaluate("ABCDE + C");

            Assert.Equal("C", new KMap().EvaluateFromTruthTable(forms.TruthTable, forms.VariableNames).Single().ReducedExpression);
            Assert.Equal("1", new KMap().EvaluateFromTruthTable(Enumerable.Repeat(1, 32).ToArray(), "ABCDE").Single().ReducedExpression);

            // Each term has exactly the cells of its literals, and all of them are ones.
            var table = Table("11011111111001001101110111101000");
            var rows = Helper.GetKMapRowMajorIndices(5);
            foreach (var result in new KMap().EvaluateFromTruthTable(table, "ABCDE"))
            {
                // The shift applies after the subtraction, so a term of k literals covers 1 << (5
                // - k) cells: two literals give 8 cells, and the term 1 covers all 32.
                Assert.All(result.Terms, term => Assert.Equal(1 << 5 - (term.Key == "1" ? 0 : term.Key.Length), term.Value.Length));
                Assert.All(result.Terms.SelectMany(term => term.Value), cell => Assert.Equal(1, table[rows[cell]]));
            }
        }

        [Fact]
        public void PermutationsKeepExcludedItemsFixedAtTheEnd()
        {
            // Items the predicate picks stay at the end of every permutation, so only 2 and 3
            // change places.
            var permutations = SetFunctions.GetPermutations(new[] { 1, 2, 3 }, (item, all) => item == 1).Select(p => string.Join("", p));

            Assert.Equal(new[] { "231", "321" }, permutations);
        }

        [Fact]
        public void TableWithSeveralMinimalSumsListsEachOfThem()
        {
            var results = new KMap().EvaluateFromTruthTable(Table("00111101"), "ABC").Select(r => r.ReducedExpression).ToList();

            Assert.Equal(2, results.Count);
            // The order of terms within a sum is not fixed, so each sum is compared with its terms
            // sorted ordinally, capitals first. Rows 2 to 5 need aB and Ab, and row 7 is covered
            // by either AC or BC.
            Assert.Contains(results, r => r.Split(" + ").OrderBy(t => t, StringComparer.Ordinal).SequenceEqual(new[] { "AC", "Ab", "aB" }));
            Assert.Contains(results, r => r.Split(" + ").OrderBy(t => t, StringComparer.Ordinal).SequenceEqual(new[] { "Ab", "BC", "aB" }));

            // Cd is redundant in the first cover, but the covers found with Bc or Ac need it, so
            // they keep it and are no minimal sum.
            Assert.Equal(new[] { "cD + Bd + Ad + abC" }, new KMap().EvaluateFromTruthTable(Table("0111111011101110"), "ABCD").Select(r => r.ReducedExpression));
        }

        [Fact]
        public void SlowTableAnswersAtOnceFromTheStoredSolutions()
        {
            // This table has 32 minimal sums of six terms each, and the two-second limit checks
            // that they come back at once.
            var table = Table("0001011101111110");
            var ones = Enumerable.Range(0, 16).Where(i => table[i] == 1).OrderBy(i => i);
            var rows = Helper.GetKMapRowMajorIndices(4);
            var watch = Stopwatch.StartNew();

            var results = new KMap().EvaluateFromTruthTable(table, "ABCD").ToList();

            Assert.True(watch.ElapsedMilliseconds < 2000);
            Assert.Equal(32, results.Count);
            foreach (var result in results)
            {
                Assert.Equal(6, result.Terms.Count);
                // Taken together and turned into truth-table rows, the terms' cells must be
                // exactly the rows that hold 1.
                var cells = result.Terms.SelectMany(term => term.Value.Select(cell => rows[cell])).Distinct().OrderBy(i => i);
                Assert.Equal(ones, cells);
                foreach (var term in result.Terms)
                {
                    // The term's cells are truth-table rows whose bits fit the term's literals.
                    Assert.Equal(term.Key, Helper.GetTerm(term.Value.Select(cell => rows[cell]), "ABCD"));
                }
            }
        }

        [Fact]
        public void StoredAnswersAreOnlyForListedTables()
        {
            // A number with no stored solution gives null, and each call for a number that has one
            // builds a new object.
            Assert.Null(RawData.GetSolution(18205));
            var first = RawData.GetSolution(6014);
            var second = RawData.GetSolution(6014);
            Assert.NotSame(first, second);
            Assert.All(first.SelectMany(s => s), data => Assert.True(data.IsValid && data.Level == 2));
        }
    }
}
