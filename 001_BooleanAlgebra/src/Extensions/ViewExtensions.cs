using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BooleanAlgebra.Extensions
{
    public static class ViewExtensions
    {
        /// <summary>
        /// Animates from one colour to another over length ms; the callback gets each step's
        /// colour, the target last. The task ends with true when the animation was cut short.
        /// </summary>
        public static Task<bool> ColorTo(this VisualElement self, Color fromColor, Color toColor, Action<Color> callback, uint length = 250, Easing easing = null)
        {
            Color Step(double t) => Color.FromRgba(
                fromColor.R + t * (toColor.R - fromColor.R),
                fromColor.G + t * (toColor.G - fromColor.G),
                fromColor.B + t * (toColor.B - fromColor.B),
                fromColor.A + t * (toColor.A - fromColor.A));

            var finished = new TaskCompletionSource<bool>();
            self.Animate(nameof(ColorTo), Step, callback, 16, length, easing, (color, cancelled) => finished.TrySetResult(cancelled));
            return finished.Task;
        }
    }
}
