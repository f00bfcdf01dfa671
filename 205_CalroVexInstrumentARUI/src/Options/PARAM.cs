using System;
using System.Linq.Expressions;

namespace CalroVex.InstrumentARUI.Options
{
    /// <summary>
    /// Designer tags that name the options property a linked control is bound to: the edit field
    /// (BoundField) or the units label (BoundUnits) of that property. The tag is the property name.
    /// </summary>
    internal static class PARAM
    {
        public static string BoundField<T>(Expression<Func<T, object>> property)
        {
            return PropertyName(property);
        }

        public static string BoundUnits<T>(Expression<Func<T, object>> property)
        {
            return PropertyName(property);
        }

        private static string PropertyName<T>(Expression<Func<T, object>> property)
        {
            Expression body = property.Body;
            // A value-type property is boxed to object, which wraps the member in a Convert.
            if (body is UnaryExpression unary)
            {
                body = unary.Operand;
            }
            return body is MemberExpression member ? member.Member.Name : body.ToString();
        }
    }
}
