using System;
using System.Globalization;
using System.Windows.Data;

namespace GisCore.Utils
{
    /// <summary>
    /// Class defines a converter for invert bool values.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(bool))]
    public class InvertBooleanConverter : IValueConverter
    {
        /// <summary>
        /// Do convert.
        /// </summary>
        /// <param name="value">value.</param>
        /// <param name="targetType">A type.</param>
        /// <param name="parameter">Parameter object.</param>
        /// <param name="culture">Localization object.</param>
        /// <returns>Converted value as object.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Throws if value is null or not a bool, so the binding source must be a non-null
            // bool.
            return !(bool)value;
        }

        /// <summary>
        /// Do convert back.
        /// </summary>
        /// <param name="value">Input value.</param>
        /// <param name="targetType">A type.</param>
        /// <param name="parameter">Parameter object.</param>
        /// <param name="culture">Localization object.</param>
        /// <returns>Converted value as object.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Inverting twice gives the original value, so the converter works the same in both
            // directions.
            return !(bool)value;
        }
    }
}
