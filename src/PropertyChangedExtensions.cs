/*
 * Raises PropertyChanged from a lambda such as () => Name written inside the object that owns the
 * property. The Obsolete attribute is marked as an error, so any code that calls Raise fails to
 * compile.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace GisCore
{
    [Obsolete("Has been replaced by System.ComponentModel.NotifyPropertyChangedExtensions.cs", true)]
    public static class PropertyChangedExtensions
    {
        public static void Raise<T>(this PropertyChangedEventHandler handler,
            Expression<Func<T>> propertyExpression)
        {
            // A null handler means there are no subscribers, so nothing is raised.
            if (handler != null)
            {
                var memberExpression = propertyExpression.Body as MemberExpression;

                if (memberExpression == null)
                    throw new ArgumentException("'propertyExpression' should be a member expression");

                // Inside an instance, the implicit this in the lambda is captured as a constant,
                // so compiling and invoking that constant recovers the object passed as the event
                // sender.
                var targetExpression = memberExpression.Expression as ConstantExpression;

                if (targetExpression == null)
                    throw new ArgumentException
                        ("'propertyExpression' body should be a constant expression");

                LambdaExpression targetExpressionLambda =
                    Expression.Lambda(targetExpression, new ParameterExpression[0]);

                Delegate targetObjectDelegate = targetExpressionLambda.Compile();

                object target = targetObjectDelegate.DynamicInvoke();

                string propertyName = memberExpression.Member.Name;
                var e = new PropertyChangedEventArgs(propertyName);

                handler.Invoke(target, e);
            }
        }
    }
}
