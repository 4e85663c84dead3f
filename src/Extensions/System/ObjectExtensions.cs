using System;
using System.Linq.Expressions;

namespace GisCore.Extensions.System
{
    /// <summary>
    /// Provides a set of extension methods for argument checks on objects.
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// Throws an System.ArgumentNullException if the provided object is a null reference.
        /// </summary>
        /// <param name="object">The object to check.</param>
        /// <param name="name">An argument name.</param>
        /// <exception cref="System.ArgumentNullException">If the provided value is a null reference.</exception>
        public static void ThrowIfNull(this object @object, string name)
        {
            if (@object == null)
            {
                // The exception carries the argument name given by the caller, so callers pass the
                // parameter name.
                throw new ArgumentNullException(name);
            }
        }

        /// <summary>
        /// Throws an System.ArgumentNullException if the provided object is a null reference.
        /// </summary>
        /// <typeparam name="T">Member type.</typeparam>
        /// <param name="object">The parent object.</param>
        /// <param name="expression">The expression which refers to a object member.</param>
        /// <exception cref="System.ArgumentNullException">If the provided value is a null reference.</exception>
        public static void ThrowIfNull(this object @object, Expression<Func<object>> expression)
        {
            // Property.GetMemberName takes the name from the lambda body, as in () => value, so
            // the exception carries the member name.
            ThrowIfNull(@object, Property.GetMemberName(expression.Body));
        }
    }
}
