using System;
using System.Globalization;
using Xamarin.Forms;

namespace BooleanAlgebra.Converters
{
    public class NegateConverter : IValueConverter
    {
        /// <summary>
        /// A bool to its negation, so a view can show while another is hidden.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            !(bool)value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            !(bool)value;
    }
}
