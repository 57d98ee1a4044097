/*
 * Reduces a Boolean function to sums of product terms using a Karnaugh map. KMap lays out the
 * cells, takes the blocks that KCombination generates, and keeps only blocks made entirely of
 * 1-cells. It drops blocks whose cells are already covered, then searches the orderings from
 * SetFunctions for the covers that need the fewest blocks. Each remaining cover becomes a KResult,
 * which turns the block bitmasks back into cell indices and product terms. A function with no
 * surviving cover yields a single solution whose expression is "0".
 */
using BooleanAlgebra.Core.Mathematics;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BooleanAlgebra.Core.KarnaughMap
{
	public class KMap : IKMap
	{		
		public int[] TruthTable { get; set; }
		public int[] KMapContinous { get; set; }
		public int[] KMapRowMajor { get; set; }
		public int Rows { get; set; }
		public int Columns { get; set; }
		public int VariableCount { get; set; }
		public string VariableNames { get; set; }
		public int RowVariables { get; set; }
		public int ColumnVariables { get; set; }
		public int KNumber { get; set; }

		public KResultCollection EvaluateFromTruthTable(int[] truthTable, string variableNames)
		{
			TruthTable = truthTable;
			VariableNames = variableNames;
			VariableCount = VariableNames.Length;
			KMapContinous = Helper.GetKMapContinousDataFromTruthTable(truthTable, VariableCount);
			KMapRowMajor = Helper.GetKMapRowMajorDataToAndFromTruthTable(truthTable, VariableCount);
			return Evaluate();
		}

		public KResultCollection EvaluateFromKMapRowMajor(int[] rowMajorData, string variableNames)
		{
			VariableNames = variableNames;
			VariableCount = VariableNames.Length;
			TruthTable = Helper.GetKMapRowMajorDataToAndFromTruthTable(rowMajorData, VariableCount);
			KMapContinous = Helper.GetKMapContinousDataFromTruthTable(TruthTable, VariableCount);
			KMapRowMajor = rowMajorData;
			return Evaluate();
		}

		private KResultCollection Evaluate()
		{ 
			// A stored solution for this truth-table number is returned as it is, and in that case
			// Rows, Columns and KNumber keep their earlier values.
			var result = RawData.GetSolution(Helper.GetTTNumber(TruthTable));
			if (result == null)
			{
				result = new List<List<IterationData>>();
				// Rows take the smaller half of the variables, so 3 variables give 1 row variable
				// and 2 column variables, a 2x4 map.
				RowVariables = VariableCount / 2;
				ColumnVariables = VariableCount - RowVariables;
				Rows = 1 << RowVariables;
				Columns = 1 << ColumnVariables;
				int kNumber = KCombination.GenerateKNumber(KMapRowMajor);
				KNumber = kNumber;
				KCombination kCombination = new KCombination(Rows, Columns);
				// Passing -1 turns off KCombination's coverage filter, so every generated block
				// that is a term comes back, largest area first. The Where then keeps only blocks
				// whose cells are all 1s in kNumber.
				var iterationData = kCombination.GenerateCombinations(-1)
												 .Select(combination => new
												 {
													 combination,
													 combination.PossibleRectangleNumbers
												 })
												 .SelectMany(a => a.PossibleRectangleNumbers, (a, rectangle) => new
												 {
                                                        a,
												 		rectangle
                                                  }).Where(a => (a.rectangle | kNumber) == kNumber)
                                                  .Select(a =>
					                              new IterationData
					                              {
						                              Number = a.rectangle,
						                              Level = a.a.combination.Level,
						                              IsValid = true
					                              }
				                                 ).ToArray();
				int data = 0;
				// A later, smaller block is marked invalid when its cells already lie inside block
				// i together with the smaller blocks kept after it. For example, after 0b1111, a
				// later 0b0011 is dropped. Blocks of equal area never cancel each other here.
				for (int i = 0; i < iterationData.Length; i++)
				{
					data = iterationData[i].Number;
					if (iterationData[i].IsValid)
					{
						for (int j = i + 1; j < iterationData.Length; j++)
						{
							if (iterationData[j].Level < iterationData[i].Level && iterationData[j].IsValid)
							{
								iterationData[j].IsValid = (data | iterationData[j].Number) == data ? false : true;
								if (iterationData[j].IsValid)
								{
									data |= iterationData[j].Number;
								}
							}
						}
					}
				}

				var commonCalculation = iterationData.Where(q => q.IsValid).GroupBy(q => q.Level);
				var comparer = new IterationDataListComparer();

                int totalValue = 0;
				int minimumDimension = int.MaxValue;
				// Each ordering is walked greedily: a block is taken only if it adds a cell, and
				// the walk stops once kNumber is covered.
				foreach (var permutatedData in SetFunctions.GetGroupedPermutations<IterationData>(commonCalculation, IsDisjoint))
				{
					var temp = new List<IterationData>();
					foreach (var item in permutatedData)
					{
						if ((item.Number | totalValue) != totalValue)
						{
							totalValue |= item.Number;
							temp.Add(item);
							if(totalValue == kNumber) 
							{
								break;
							}
						}
					}
					// Only the covers with the fewest blocks survive, and minimumDimension changes
					// only when a cover is actually stored.
					if (temp.Count > minimumDimension)
					{
						totalValue = 0;
						continue;
					}
					if (temp.Count < minimumDimension)	//we're doing this, because we would like to remove all the larger dimensions
					{
						result.Clear();
					}
					// Sorting by number gives the same order for the same set of blocks, so a
					// cover reached through another ordering compares as equal.
					temp.Sort(IterationComparisionByNumber);
					if (!result.Contains(temp, comparer))
					{
						result.Add(temp);
						minimumDimension = temp.Count;
					}
					totalValue = 0;
				}
				totalValue = 0;
				foreach (var term in result)
				{
					// Walking from the smallest blocks up, a block is kept only if it adds a cell,
					// so a large block already covered by smaller ones in the same cover is
					// removed.
					term.Sort((x, y) => (x.Level == y.Level) ? 0 : ((x.Level > y.Level) ? -1 : 1));
					for (int i = term.Count - 1; i >= 0; i--)
					{
						if ((term[i].Number | totalValue) != totalValue)
						{
							totalValue |= term[i].Number;
							// Solutions share rectangles, so one dropped from an earlier solution
							// is marked valid again where it is needed.
							term[i].IsValid = true;
						}
						else
						{
							term[i].IsValid = false;
						}
					}
					totalValue = 0;
					term.RemoveAll(x => x.IsValid == false);
				}

				// Removing blocks can shorten some covers, so the minimum term count is found
				// again here.
				if(result.Count > 0)
				{
					int minimumTerms = result.Min(x => x.Count);
					result.RemoveAll(x => x.Count > minimumTerms);
				}
			}
			// An empty result becomes one null solution, which KResult renders as "0".
			return KResultCollection.GenerateResult(result.Count != 0 ? result : new List<List<IterationData>> { null }, VariableNames);
        }

		/// <summary>
		/// Returns true when item shares no cell with the union of the other blocks, and false when
		/// no block with a different number exists.
		/// </summary>
		private bool IsDisjoint(IterationData item, IEnumerable<IterationData> collection)
        {

			var result = collection.Select(x => x.Number).Where(x => x != item.Number).ToArray();
			if (result.Length > 0)
			{
				return (result.Aggregate((x, y) => x | y) & item.Number) == 0 ? true : false;
			}
            return false;
        }
		private bool IsFinal(IterationData[] iterationData)
        {
			return iterationData.Select(x => x.Number).Aggregate((x, y) => x & y) == 0 ? true : false;
        }

		/// <summary>
		/// Orders by Number, highest first.
		/// </summary>
		private int IterationComparisionByNumber(IterationData first, IterationData second)
		{
			if(first.Number == second.Number)
			{
				return 0;
			}
			if(first.Number > second.Number)
			{
				return -1;
			}
			return 1;
		}

		private int IterationComparisionByLevel(IterationData first, IterationData second)
		{
			if (first.Level == second.Level)
			{
				return 0;
			}
			if (first.Level > second.Level)
			{
				return -1;
			}
			return 1;
		}
	}

	public class KResult
	{
		private List<IterationData> _solution;
		private string _variableNames;
		private int _length;
		private int[] _indices;

		public string ReducedExpression { get; set; }
		public Dictionary<string, int[]> Terms { get; set; }
		public IEnumerable<int> RawValues { get; set; }

		public KResult(List<IterationData> solution, string variableNames)
		{
			_solution = solution;
			_variableNames = variableNames;
			// The map has 2 to the power of the variable count cells.
			_length = 1 << _variableNames.Length;
			_indices = Enumerable.Range(0, _length).ToArray();
			Terms = new Dictionary<string, int[]>();
			GenerateResult();
		}

		private void GenerateResult()
		{
			var rowMajorIndices = Helper.GetKMapRowMajorIndices(_variableNames.Length);
			if (_solution == null)
			{
				Terms.Add("0", null);
				ReducedExpression = "0";
				return;
			}
			foreach (IterationData krect in _solution)
			{
				// Bit i is row-major cell _length - i - 1, because the first cell is the highest
				// bit: with 4 cells, bit 3 is cell 0.
				var rectangles = _indices.Select(i => new { i, y = 1 << i }).Where(a => (a.y & krect.Number) == a.y)
					.Select(a => _indices.Length - a.i - 1);

				// Dictionary.Add throws if two blocks produce the same term string.
				Terms.Add(
					GetTerm(rectangles.Select(x => rowMajorIndices[x])),
					rectangles.OrderBy(x => x).ToArray());
				ReducedExpression = string.Join(" + ", Terms.Select(x => x.Key));
			}
			RawValues = _solution.Select(x => x.Number);
		}

		private string GetTerm(IEnumerable<int> rectangles)
		{
			// data ANDs the indices and temp ORs them, so mask holds the bits that change inside
			// the block, and those variables drop out of the term.
			int data = _length - 1;
			int temp = 0;
			int mask = 0;
			int rect = 0;
			string term = string.Empty;
			foreach (var rectangle in rectangles)
			{
				data &= rectangle;
				temp |= rectangle;
				rect = rectangle;
			}
			mask = data ^ temp;
			// The lowest bit belongs to the last variable name. A constant 1 keeps the name, while
			// a 0 adds 32 to it, which lowercases an ASCII capital to mark the complement. For
			// "AB" with indices 2 and 3, mask is 01, so B drops out and the term is "A".
			for (int i = _variableNames.Length - 1; i >= 0; i--)
			{
				if ((mask & 1) == 0)
				{
					term = (((rect & 1) == 1) ? _variableNames[i] : (char)(_variableNames[i] + 32)) + term ;
				}
				mask = mask >> 1;
				rect = rect >> 1;
			}
			// When no bit is constant, the block covers every cell.
			term = term.Equals(string.Empty) ? "1" : term;
			return term;
		}

		public override string ToString()
		{
			return $"{ReducedExpression}{Environment.NewLine}---------------{Environment.NewLine}{string.Join(Environment.NewLine, Terms.Select(x => $"{x.Key}: [{string.Join(", ", x.Value ?? new int[0])}]"))}";
		}
	}

	public class KResultCollection : IEnumerable, IEnumerable<KResult>
	{
		List<List<IterationData>> _solutionsList;
		string _variableNames;
		/// <summary>
		/// The count includes the null solution, so a constant zero reports 1.
		/// </summary>
		public int TotalSolutions { get; set; }
		private KResultCollection(List<List<IterationData>> solutionsList, string variableNames)
		{
			_solutionsList = solutionsList;
			_variableNames = variableNames;
			TotalSolutions = solutionsList.Count;
		}

		public static KResultCollection GenerateResult(List<List<IterationData>> solutionsList, string variableNames)
		{
			KResultCollection result = new KResultCollection(solutionsList, variableNames);
			result.Populate();
			return result;
		}

		/// <summary>
		/// Builds new KResult objects on every enumeration, one for each solution list.
		/// </summary>
		private IEnumerable<KResult> Populate()
		{
			TotalSolutions = _solutionsList.Count();
			foreach (var item in _solutionsList)
			{
				yield return new KResult(item, _variableNames);
			}
		}

		public IEnumerator<KResult> GetEnumerator()
		{
			return Populate().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
