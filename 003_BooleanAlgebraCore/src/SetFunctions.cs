/*
 * Produces orderings and combinations lazily. GetGroupedPermutations concatenates per-level
 * orderings from GetPermutations, highest level first. GetCoveringPermutations lists item
 * sequences whose OR reaches a target mask, and CartesianProduct pairs every choice across
 * sequences.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BooleanAlgebra.Core
{
    public static class SetFunctions
    {
        public static IEnumerable<T[]> GetGroupedPermutations<T>(IEnumerable<IGrouping<int, T>> data, Func<T, T[], bool> exclude = null)
        {
            if (data.Count() > 0)
            {
                var maxLevel = data.Max(x => x.Key);
                var currentLevelData = data.First(x => x.Key == maxLevel).ToArray();
                var remainingLevelData = data.Where(x => x.Key < maxLevel);
                // retValue spans all groups and is copied on each yield, so callers may keep the
                // arrays. exclude applies only to the top level. Groups {2:[x,y]} and {1:[z]} give
                // [x,y,z] and [y,x,z].
                var retValue = new T[data.Select(x => x.Count()).Sum()];
                foreach (var currentData in GetPermutations(currentLevelData, exclude))
                {
                    Array.Copy(currentData, retValue, currentData.Length);
                    if (remainingLevelData.Count() > 0)
                    {
                        foreach (var remainingData in GetGroupedPermutations(remainingLevelData))
                        {
                            Array.Copy(remainingData, 0, retValue, currentData.Length, remainingData.Length);
                            yield return retValue.ToArray();
                        }
                    }
                    else
                    {
                        yield return retValue.ToArray();
                    }
                }
            }
        }

        public static IEnumerable<T[]> GetPermutations<T>(T[] data, Func<T, T[], bool> exclude = null)
        {
            // The same array instance is yielded every time and changed afterwards, so a caller
            // must copy it before advancing.
            var retValue = new T[data.Length];
            var index = data.Length - 1;
            var included = data.Where(x => exclude == null || !exclude(x, data)).ToArray();
            // Excluded items come first, so the tail is filled before any array is yielded.
            foreach (var item in data.OrderBy(x => included.Contains(x)))
            {
                if (exclude != null && (exclude(item, data)))
                {
                    // Excluded items fill the array from the end and are never placed first.
                    retValue[index--] = item;
                    continue;
                }
                retValue[0] = item;
                if (data.Length == 1)
                {
                    yield return retValue;
                    break;
                }

                // The remaining included items fill positions 1 onward. With two items and one
                // excluded, the recursion over an empty array yields one empty result, giving
                // [included, excluded].
                foreach (var remainingData in GetPermutations(included.Except(new[] { item }).ToArray()))
                {
                    Array.Copy(remainingData, 0, retValue, 1, remainingData.Length);
                    yield return retValue;
                }
            }

            // index drops below 0 only when every item is excluded or data is empty. The array is
            // then yielded once, in reverse order: an all-excluded [p,q] gives [q,p].
            if (index < 0)
            {
                yield return retValue;
            }

        }

        public static IEnumerable<IEnumerable<int>> GetCoveringPermutations(IEnumerable<int> collection, int finalNumber, int number = 0)
        {
            // Items are OR-ed into number until every bit of finalNumber is set. A sequence that
            // runs out of items is yielded anyway, so not every result covers the target. Items
            // {1,2,4} with target 3 begin with [1,2] and [1,4,2].
            foreach (var item in collection)
            {
                var term = new[] { item };
                var result = item | number;

                if ((result & finalNumber) == finalNumber)
                {
                    yield return term;
                    continue;
                }
                var remainingCollection = collection.Except(term);
                if (remainingCollection.Any())
                {
                    foreach (var collectionTerm in GetCoveringPermutations(remainingCollection, finalNumber, result))
                    {
                        yield return term.Concat(collectionTerm);
                    }
                }
                else
                {
                    yield return term;
                }
            }
        }

        public static IEnumerable<IEnumerable<T>> CartesianProduct<T>(
    IEnumerable<IEnumerable<T>> sequences)
        {
            // Starts from one empty sequence and extends each partial sequence with every item of
            // the next input. [[1,2],[3]] gives [1,3] and [2,3], and any empty input gives no
            // results.
            IEnumerable<IEnumerable<T>> emptyProduct =
              new[] { Enumerable.Empty<T>() };
            return sequences.Aggregate(
              emptyProduct,
              (accumulator, sequence) =>
                from accseq in accumulator
                from item in sequence
                select accseq.Concat(new[] { item }));
        }
    }
}
