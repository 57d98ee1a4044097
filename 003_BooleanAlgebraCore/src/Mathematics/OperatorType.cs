/*
 * Classifies operators as unary, binary or parenthesis, numbered 0 to 2.
 */
namespace BooleanAlgebra.Core.Mathematics
{
    internal enum OperatorType
    {
        UNARY = 0,
        BINARY = 1,
        PARENTHESIS = 2
    }

}
