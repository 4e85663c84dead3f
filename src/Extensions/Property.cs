/*
 * Turns lambda expressions into member names, so property names can be obtained without string
 * literals. All four GetPropertyName overloads hand the lambda body to GetMemberName, which
 * unwraps Convert nodes and joins nested member accesses with dots.
 */
using System;
using System.Linq.Expressions;

namespace GisCore.Extensions
{
    public static class Property
    {
        public static string GetPropertyName<T>(this T @object, Expression<Func<T, object>> expression)
        {
            return GetMemberName(expression.Body);
        }

        public static string GetPropertyName(this object @object, Expression<Func<object>> expression)
        {
            return GetMemberName(expression.Body);
        }

        public static string GetPropertyName<T>(Expression<Func<T, object>> expression)
        {
            return GetMemberName(expression.Body);
        }

        public static string GetPropertyName(Expression<Func<object>> expression)
        {
            return GetMemberName(expression.Body);
        }

#pragma warning disable 0168
        /// <summary>
        /// E.g. x =&gt; x.Address.City walks Address first and returns "Address.City". A member
        /// reached from a parameter, a constant or a static type stops the recursion and
        /// contributes only its own name.
        /// </summary>
        public static string GetMemberName(Expression expression)
        {
            var memberExpression = expression as MemberExpression;

            if (memberExpression != null)
            {
                if (memberExpression.Expression != null && memberExpression.Expression.NodeType == ExpressionType.MemberAccess)
                {
                    // Nested, so we need the full qualified name
                    return GetMemberName(memberExpression.Expression) + "." + memberExpression.Member.Name;
                }
                else
                {
                    return memberExpression.Member.Name;
                }
            }

            var unaryExpression = expression as UnaryExpression;

            if (unaryExpression != null)
            {
                // A value-type member returned as object arrives wrapped in Convert, e.g. x =>
                // x.Count; any other unary node, such as a negation, throws.
                if (unaryExpression.NodeType != ExpressionType.Convert)
                    throw new Exception(string.Format("Cannot interpret member from {0}", expression));

                return GetMemberName(unaryExpression.Operand);
            }

            throw new Exception(string.Format("Could not determine member from {0}", expression));
        }
#pragma warning restore 0168
    }
}
