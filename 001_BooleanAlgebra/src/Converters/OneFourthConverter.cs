/*
 * Turns a double binding value into a quarter of itself, and any negative value into 1; converting
 * back always throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BooleanAlgebra.Converters
{
    public class OneFourthConverter : IValueConverter
    {
        /// <summary>
        /// For example, 200 gives 50 and -8 gives 1.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            ((double)value) < 0 ? 1 : ((double)value / 4);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
