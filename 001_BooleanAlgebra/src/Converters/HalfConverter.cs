using System;
using System.Globalization;
using Xamarin.Forms;

namespace BooleanAlgebra.Converters
{
    public class HalfConverter : IValueConverter
    {
        /// <summary>
        /// Half of a size, as a corner radius that makes a square round. Negative sizes, such as
        /// the -1 Xamarin.Forms reports before layout, map to 1 as in OneFourthConverter.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            ((double)value) < 0 ? 1 : ((double)value / 2);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
