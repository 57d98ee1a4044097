/*
 * Checks Tree<T> on a six-node sample: both breadth-first traversals, a node count that includes
 * the node itself, and a search by predicate.
 */
using System.Linq;
using BooleanAlgebra.Core.DataStructures;
using Xunit;

namespace BooleanAlgebra.Tests.Core
{
    public class TreeTests
    {
        //       1
        //     2   3
        //    4   5 6
        static Tree<int> Sample() => new Tree<int>(1)
        {
            Left = new Tree<int>(2) { Left = new Tree<int>(4) },
            Right = new Tree<int>(3) { Left = new Tree<int>(5), Right = new Tree<int>(6) }
        };

        [Fact]
        public void TraversesBreadthFirstCountsAndSearches()
        {
            var tree = Sample();

            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, tree.TraverseLeftToRight().Select(t => t.Data));
            // Right to left still goes level by level, but reads each level from the right.
            Assert.Equal(new[] { 1, 3, 2, 6, 5, 4 }, tree.TraverseRightToLeft().Select(t => t.Data));
            Assert.Equal(6, tree.TotalChildren());
            // A leaf counts itself, so it gives 1.
            Assert.Equal(1, tree.Left.Left.TotalChildren());
            Assert.True(tree.Contains(x => x == 5));
            Assert.False(tree.Contains(x => x > 6));
        }
    }
}
