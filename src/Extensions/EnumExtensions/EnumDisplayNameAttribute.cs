/*
 * Marks an enum field with the text that EnumTypeConverter shows in place of the field's own name.
 */
using System;

namespace GisCore.Extensions.EnumExtensions
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class EnumDisplayNameAttribute : Attribute
    {
        private string _displayName;

        public EnumDisplayNameAttribute(string displayName)
        {
            this.DisplayName = displayName;
        }

        public string DisplayName
        {
            get { return _displayName; }

            set { _displayName = value; }
        }
    }
}
