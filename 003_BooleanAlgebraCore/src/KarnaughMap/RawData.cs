using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace BooleanAlgebra.Core.KarnaughMap
{
	/// <summary>
	/// Stored Karnaugh-map answers for the 4-variable truth tables whose search is slow. The data
	/// file (RawData.txt, written by tools/RawDataGenerator) holds one table a line:
	/// "number:mask,mask;mask,mask", each solution's rectangle masks in hex, in the search's own
	/// bit order.
	/// </summary>
	public static class RawData
	{
		private static readonly Lazy<Dictionary<int, int[][]>> _solutions = new Lazy<Dictionary<int, int[][]>>(Load);

		/// <summary>
		/// The stored solutions of the table with this number (as Helper.GetTTNumber gives it), or
		/// null when the table is not stored. Each call gives new lists.
		/// </summary>
		public static List<List<IterationData>> GetSolution(int truthTableNumber)
		{
			if (!_solutions.Value.TryGetValue(truthTableNumber, out var solutions))
			{
				return null;
			}
			return solutions.Select(solution => solution.Select(mask => new IterationData
			{
				Number = mask,
				Level = Helper.CountBits(mask),
				IsValid = true
			}).ToList()).ToList();
		}

		private static Dictionary<int, int[][]> Load()
		{
			var result = new Dictionary<int, int[][]>();
			using (var stream = typeof(RawData).Assembly.GetManifestResourceStream("BooleanAlgebra.Core.KarnaughMap.RawData.txt"))
			using (var reader = new StreamReader(stream))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					var parts = line.Split(':');
					if (parts.Length != 2)
					{
						continue;
					}
					result[int.Parse(parts[0], CultureInfo.InvariantCulture)] = parts[1].Split(';')
						.Select(solution => solution.Split(',').Select(mask => int.Parse(mask, NumberStyles.HexNumber, CultureInfo.InvariantCulture)).ToArray())
						.ToArray();
				}
			}
			return result;
		}
	}
}
