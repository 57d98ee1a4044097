/*
 * Declares three enums: button colours, icon kinds and toast message kinds. Each member takes an
 * implicit integer from its declaration order, starting at zero, so reordering members changes
 * their values.
 */
namespace BooleanAlgebra.Controls
{
    public enum ButtonColors
    {
        BLACK,
        BLUE,
        GRAY,
        GREEN,
        LIGHTBLUE,
        ORANGE,
        YELLOW,
        DARKGREEN,
        BROWN,
        PURPLE,
        RED,
        INDIANRED
    }

    public enum IconTypes
    {
        MAINMENU,
        TRUTHTABLE,
        KMAP,
        CIRCUIT,
        CANONICAL,
        AND,
        OR,
        NOT,
        NAND,
        NOR,
        XOR,
        XNOR,
        HELP,
        RATEUS,
        SETTINGS,
    }

    public enum ToastMessageType
    {
        InvalidExpression,
        CoreUpdated,
    }
}
