// The ids of the Android resources (Resources/) that the head's code names, with the values that
// aapt gives them from these resources.
namespace BooleanAlgebra.Droid
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int Toolbox_Background = 0x7f02003e;
        }
    }
}
