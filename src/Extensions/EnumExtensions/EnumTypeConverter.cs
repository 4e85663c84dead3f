/*
 * Turns enum values into display text for type-descriptor based conversion. It prefers an
 * EnumDisplayNameAttribute on the matching field and falls back to the field name.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Globalization;

namespace GisCore.Extensions.EnumExtensions
{
    public class EnumTypeConverter : EnumConverter
    {
        public EnumTypeConverter(Type enumType)
            : base(enumType)
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only string conversion of a non-null enum value is handled here; other targets, and
            // null values, go to EnumConverter.
            if (destinationType == typeof(string) && value != null)
            {
                var valueType = value.GetType();

                if (valueType.IsEnum)
                    return GetDisplayName(value);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        private string GetDisplayName(object enumValue)
        {
            // A combined flags value or an undefined number names no field.
            var field = EnumType.GetField(enumValue.ToString());
            if (field == null)
                return enumValue.ToString();

            // E.g. a field marked with EnumDisplayName("Very high") converts to "Very high"; an
            // unmarked field converts to its own name via Enum.GetName.
            var displayNameAttribute =
                field.GetCustomAttributes(typeof(EnumDisplayNameAttribute), false).FirstOrDefault
                () as EnumDisplayNameAttribute;

            if (displayNameAttribute != null)
                return displayNameAttribute.DisplayName;

            return Enum.GetName(EnumType, enumValue);
        }
    }
}
