/*
 * Declares a Karnaugh map holding its truth table, cell layouts, grid size and row/column variable
 * split, evaluated from either a truth table or row-major cells.
 */
namespace BooleanAlgebra.Core.KarnaughMap
{
    public interface IKMap
    {
        int[] TruthTable { get; set; }
        int[] KMapContinous { get; set; }
        int[] KMapRowMajor { get; set; }

        int Rows { get; set; }
        int Columns { get; set; }

        int VariableCount { get; set; }
        string VariableNames { get; set; }

        int RowVariables { get; set; }
        int ColumnVariables { get; set; }

        KResultCollection EvaluateFromTruthTable(int[] truthTable, string variableNames); 
        KResultCollection EvaluateFromKMapRowMajor(int[] rowMajorData, string variableNames); 
    }
}
