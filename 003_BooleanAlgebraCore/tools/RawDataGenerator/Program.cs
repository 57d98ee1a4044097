using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BooleanAlgebra.Core;
using BooleanAlgebra.Core.KarnaughMap;

namespace BooleanAlgebra.Core.Tools
{
    /// <summary>
    /// Writes the data file that RawData reads. For each 4-variable truth-table number listed in
    /// the input file (one a line, '#' starts a comment) it stores every minimum cover of the
    /// table's ones by prime rectangles, taken from the search's own candidates
    /// (new KCombination(4, 4).GenerateCombinations(-1)), masks in the search's bit order.
    /// Usage: RawDataGenerator numbers.txt RawData.txt
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: RawDataGenerator <table numbers file> <data file>");
                return 2;
            }

            var numbers = File.ReadAllLines(args[0])
                .Select(line => line.Split('#')[0].Trim())
                .Where(line => line.Length > 0)
                .Select(int.Parse)
                .Distinct()
                .OrderBy(number => number);
            // Each candidate rectangle with its cell count, as the search gives it.
            var candidates = new KCombination(4, 4).GenerateCombinations(-1)
                .SelectMany(data => data.PossibleRectangleNumbers.Select(mask => (mask, data.Level)))
                .GroupBy(rectangle => rectangle.mask)
                .ToDictionary(group => group.Key, group => group.First().Level);

            var lines = numbers.Select(number => $"{number}:" + string.Join(";",
                MinimumCovers(KNumber(number), candidates).Select(cover => string.Join(",", cover.Select(mask => mask.ToString("x"))))));
            File.WriteAllText(args[1], string.Join("\n", lines) + "\n");
            return 0;
        }

        /// <summary>
        /// The cells of the table with this number as one mask, in the order KMap searches them.
        /// </summary>
        private static int KNumber(int truthTableNumber)
        {
            var truthTable = Enumerable.Range(0, 16).Select(i => (truthTableNumber >> (15 - i)) & 1).ToArray();
            return KCombination.GenerateKNumber(Helper.GetKMapRowMajorDataToAndFromTruthTable(truthTable, 4));
        }

        /// <summary>
        /// Every smallest set of prime rectangles whose union is exactly the ones; each set is
        /// ordered largest rectangle first, as the search orders its terms.
        /// </summary>
        private static List<int[]> MinimumCovers(int ones, Dictionary<int, int> candidates)
        {
            var inside = candidates.Keys.Where(mask => (mask | ones) == ones).ToArray();
            var primes = inside.Where(mask => !inside.Any(other => other != mask && (other | mask) == other)).ToArray();

            for (int size = 1; size <= primes.Length; size++)
            {
                var covers = new Dictionary<string, int[]>();
                Search(ones, 0, primes, candidates, new List<int>(), size, covers);
                if (covers.Count > 0)
                {
                    return covers.Values.OrderBy(cover => string.Join(",", cover)).ToList();
                }
            }
            return new List<int[]>();
        }

        /// <summary>
        /// Covers the lowest cell still open with each prime that holds it, so every minimum cover
        /// is reached; covers reached in another order are kept once.
        /// </summary>
        private static void Search(int ones, int covered, int[] primes, Dictionary<int, int> levels, List<int> chosen, int size, Dictionary<string, int[]> covers)
        {
            if (covered == ones)
            {
                var cover = chosen.OrderByDescending(mask => levels[mask]).ThenByDescending(mask => mask).ToArray();
                covers[string.Join(",", cover.OrderBy(mask => mask))] = cover;
                return;
            }
            if (chosen.Count == size)
            {
                return;
            }
            int open = ones & ~covered;
            int cell = open & -open;
            foreach (var prime in primes.Where(mask => (mask & cell) != 0))
            {
                chosen.Add(prime);
                Search(ones, covered | prime, primes, levels, chosen, size, covers);
                chosen.RemoveAt(chosen.Count - 1);
            }
        }
    }
}
