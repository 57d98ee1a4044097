using System;
using System.Globalization;
using Xamarin.Forms;

namespace BooleanAlgebra.Converters
{
    public class OneEighthConverter : IValueConverter
    {
        /// <summary>
        /// An eighth of a size; negative sizes map to 1 as in OneFourthConverter.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            ((double)value) < 0 ? 1 : ((double)value / 8);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
