/*
 * A plain Grid subclass that adds no behavior or layout of its own.
 */
using Xamarin.Forms;

namespace BooleanAlgebra.Controls.Renderer
{
    public class ToolboxLayout : Grid
    {
        public ToolboxLayout()
        {
        }
    }
}
