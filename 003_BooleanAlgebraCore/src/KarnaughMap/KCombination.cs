/*
 * Finds the rectangular blocks of a Karnaugh map whose sides are powers of two, each held as a
 * bitmask over the cells, in the same bit order that GenerateKNumber uses. GenerateCombinations
 * goes through every block size and asks GetFillRectangleData for the placements of that size,
 * including blocks that wrap across the map edges. Each placement then passes through AddToList,
 * which keeps only Gray-code cubes as checked by IsTerm. With a non-negative kNumber, AddToList
 * also keeps only blocks inside kNumber that add a cell, and _addedSoFar records the cells added
 * so far across all sizes in one call.
 */
using BooleanAlgebra.Core.DataStructures;
using BooleanAlgebra.Core.Mathematics;
using System;
using System.Collections.Generic;
using System.Linq;
 
namespace BooleanAlgebra.Core.KarnaughMap
{
	public class KCombination
	{
		private readonly int _rows;
		private readonly int _columns;
		private Tree<KData> _root;
		private int _addedSoFar = 0;
		private int _addedSoFarLevelwise = 0;

		private Dictionary<int,int> _processedLevels = new Dictionary<int,int>();

		public KData[] CombinationDetails { get; set; }
		public int TotalCombinations { get; private set; } 
		/// <summary>
		/// Packs the cells so that the first cell lands in the highest bit: {1,0,1,1} gives 0b1011
		/// = 11. The bits stay separate only when every value is 0 or 1.
		/// </summary>
		public static int GenerateKNumber(int[] kMapDataRowMajor)
		{
			int result = 0;
			foreach(int i in kMapDataRowMajor)
			{
				result = (result << 1)+ i;
			}
			return result;
		}
		
		public KCombination(int rows, int columns)
		{
			_rows = rows;
			_columns = columns;
		}

		public KData[] GenerateCombinations(int kNumber)
		{
			// For a power-of-two count, the binary length is one more than the exponent, so 4 rows
			// give the heights 4, 2 and 1.
			int rowMaxVariables = Convert.ToString(_rows, 2).Length;
			int colMaxVariables = Convert.ToString(_columns, 2).Length;
			TotalCombinations = (rowMaxVariables * colMaxVariables);
			int cValue;
			int rValue;

			var data = new List<KData>();
			int[] rectangleNumbers = null;
			for (int i = rowMaxVariables-1; i >= 0; i--)
			{
				for (int j = colMaxVariables-1; j >= 0; j--)
				{
					cValue = 1 << j;
					rValue = 1 << i;
					rectangleNumbers = GetFillRectangleData(rValue, cValue, kNumber);
					// GetFillRectangleData never returns null, so these breaks never fire.
					if (rectangleNumbers == null)
					{
						break;
					}
					if (rectangleNumbers.Length != 0)
					{
						data.Add(new KData()
						{
							CValue = cValue,
							RValue = rValue,
							Level = (rValue * cValue),
							PossibleValues = rectangleNumbers.Length,
							PossibleRectangleNumbers = rectangleNumbers
                        });
					}
				}
				if (rectangleNumbers == null)
				{
					break;
				}
            }
			// Sorting by area puts the largest blocks first, since the loops alone visit 4x1
			// before 2x4.
			CombinationDetails = data.OrderByDescending(x => x.Level).ToArray();
			// This reset lets the next call filter against its own kNumber, starting with no cells
			// covered.
			_addedSoFar = 0;
			_processedLevels.Clear();
			return CombinationDetails;
		}

		public override string ToString()
		{
			return $"({_rows}x{_columns})";
		}

		private int[] GetFillRectangleData(int rValue, int cValue, int kNumber)
		{
			var rectangles = new List<int>();
			if (rValue == _rows && cValue == _columns)
			{
				AddToList(rectangles, kNumber, (int)((1L << _rows * _columns) - 1));
				return rectangles.ToArray();
			}
			// This is a geometric series: a cValue-wide run of ones repeated over rValue rows with
			// a stride of _columns, anchored at bit 0. For 2x2 on a 4x4 map it gives 3 * 17 = 51,
			// which is bits 0, 1, 4 and 5.
			int columnRectangle = (int)((((1L << cValue) - 1) * (1 - (1L << rValue * _columns))) / (1 - (1L << _columns)));
			// For heights between 1 and _columns, this is the block split across the first and
			// last column: for 2x2 on a 4x4 map, 9 * 17 = 153, which is bits 0, 3, 4 and 7.
			long firstColumnRectangle = cValue == 1 || cValue == _columns ? (long)columnRectangle << _columns - 1 : (((1L << _columns - 1) + 1) * (1 - (1L << rValue * _columns))) / (1 - (1L << _columns));
			// For heights between 1 and _rows, this is a cValue-wide run in both the first and the
			// last row, which is the block split across the top and bottom edge.
			int rowRectangle = rValue == 1 || rValue == _rows ? columnRectangle << _columns * (_rows - 1) : (((1 << cValue) - 1) * (1 + (1 << (_rows - 1) * _columns)));

			if (rValue == _rows && cValue < _columns)
			{
				for (int i = 0; i < _columns - 1; i++)
				{
					AddToList(rectangles, kNumber, columnRectangle << i);
				}
				AddToList(rectangles, kNumber, (int)firstColumnRectangle);
			}
			else if (rValue < _rows && cValue == _columns)
			{
				for (int i = 0; i < _rows - 1; i++)
				{
					AddToList(rectangles, kNumber, (columnRectangle << (_columns * (i))));
				}
				AddToList(rectangles, kNumber, rowRectangle);
			}
			else if (rValue < _rows && cValue < _columns)
			{
				// Shift i puts the block's lowest bit on cell i. Shifts that would run past a row
				// end or the last row are replaced by the wrapped blocks below.
				for (int i = 0, n = _rows * _columns; i < n; i++)
				{
					int currentRectangle = columnRectangle << i;
					// By the last cell, the column-split block has been shifted by _columns once
					// for each of the _rows - 1 earlier row ends. Shifting it back leaves two
					// bits, which are then copied into the top row: bits 0, 3, 12 and 15 on a 4x4
					// map, the four corners.
					if(rValue == cValue && rValue > 1 && cValue > 1 && i == n -1)
					{
						var temp = (firstColumnRectangle >> _columns) >> (_columns * (_rows - 1));
						var corner = temp | (temp << (_columns * (_rows - 1)));
						AddToList(rectangles, kNumber, (int)corner);
					}
					else if (cValue > 1 && ((i % _columns)+1) == _columns)
					{
						AddToList(rectangles, kNumber, (int)firstColumnRectangle);
						firstColumnRectangle <<= _columns;
					}
					else if (rValue > 1 && (i + 1) > (_rows - 1) * _columns)
					{
						AddToList(rectangles, kNumber, rowRectangle);
						rowRectangle <<= 1;
					}
					else
					{
						AddToList(rectangles, kNumber, currentRectangle);
					}
				}
			}

			return rectangles.OrderBy(x => x).ToArray();
		}

		/// <summary>
		/// The rule at filter time: data must be a term, must lie wholly inside kNumber and must
		/// cover at least one cell not already added.
		/// </summary>
		private void AddToList(List<int> result, int kNumber, int data)
		{
			if (!IsTerm(data))
			{
				return;
			}
			// A negative kNumber turns the filter off, and KMap passes -1. For example, with
			// _addedSoFar 0b0011, data 0b0110 and kNumber 0b0111, the block adds a cell and lies
			// inside kNumber, so it is kept.
			if (kNumber >= 0)
			{
				int temp = _addedSoFar | data;
				if ((temp != _addedSoFar) && ((kNumber | data) == kNumber))
				{
					_addedSoFar = temp;
					result.Add(data);
				}
			}
			else
			{
				result.Add(data);
			}
		}

		/// <summary>
		/// A block is a term when its cells are all the cells of one cube of the Gray-coded row and
		/// column numbers. Blocks of an 8-column map can run past the row end or span columns that
		/// differ in two variables, such as columns 1 to 4, and those are no term.
		/// </summary>
		private bool IsTerm(int data)
		{
			int columnBits = Convert.ToString(_columns, 2).Length - 1;
			int all = -1, any = 0, count = 0;
			for (int cell = 0; cell < _rows * _columns; cell++)
			{
				if ((data >> cell & 1) == 1)
				{
					int row = cell / _columns, column = cell % _columns;
					int code = (row ^ row >> 1) << columnBits | (column ^ column >> 1);
					all &= code;
					any |= code;
					count++;
				}
			}
			// Within the cube fixed by all and any, distinct cells have distinct codes, so the
			// block fills the cube exactly when it has 2^k cells for k varying bits. Columns 1 to
			// 4 of 8 code as 001, 011, 010 and 110: three bits vary, so 8 cells are needed but
			// there are only 4.
			return count == 1 << Helper.CountBits(any & ~all);
		}
	}

	/// <summary>
	/// Describes one block size: RValue by CValue cells, with Level as its area and each placement
	/// as a cell bitmask.
	/// </summary>
	public class KData
	{
		public int CValue { get; set; }
		public int RValue { get; set; }
		public int PossibleValues { get; set; }
		public int Level { get; set; }
		public int[] PossibleRectangleNumbers { get; set; }
		public override string ToString()
		{
			return $"{Level}: ({RValue} x {CValue}) - {PossibleValues} [{string.Join(", ", PossibleRectangleNumbers)}]";
		}
	}
}
