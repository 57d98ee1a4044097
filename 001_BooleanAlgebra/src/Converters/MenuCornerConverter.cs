namespace BooleanAlgebra.Converters
{
    /// <summary>
    /// A menu button's size to the corner radius that rounds it: half the size.
    /// </summary>
    public class MenuCornerConverter : HalfConverter
    {
    }
}
