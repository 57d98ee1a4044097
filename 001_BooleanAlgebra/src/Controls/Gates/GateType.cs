/*
 * Lists gate kinds: seven logic operations plus JOINT and CONNECTOR.
 */
namespace BooleanAlgebra.Controls.Gates
{
    public enum GateType
    {
        AND,
        OR,
        NOT,
        NAND,
        NOR,
        XOR,
        XNOR,
        JOINT,
        CONNECTOR
    }
}
