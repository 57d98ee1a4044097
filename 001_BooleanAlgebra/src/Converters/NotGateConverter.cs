using System;
using System.Globalization;
using BooleanAlgebra.Controls.Gates;
using Xamarin.Forms;

namespace BooleanAlgebra.Converters
{
    public class NotGateConverter : IValueConverter
    {
        /// <summary>
        /// False for the NOT gate, whose one input has no K-map or generated truth table; true for
        /// every other gate.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            !(value is GateType gateType && gateType == GateType.NOT);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
