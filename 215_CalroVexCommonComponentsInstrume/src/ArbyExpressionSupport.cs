using System;
using System.Globalization;
using Flee.PublicTypes;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Compiles the arbitrary-wave equations with the Flee evaluator: the parse culture set here is
    /// applied to each context an expression is compiled in.
    /// </summary>
    internal static class ExpressionFactory
    {
        private static CultureInfo parseCulture = CultureInfo.InvariantCulture;

        public static void SetParseCulture(CultureInfo culture)
        {
            parseCulture = culture ?? CultureInfo.InvariantCulture;
        }

        public static IGenericExpression<T> CreateGeneric<T>(string expression, ExpressionContext context)
        {
            NumberFormatInfo nfi = parseCulture.NumberFormat;
            context.ParserOptions.DecimalSeparator = nfi.NumberDecimalSeparator[0];
            context.ParserOptions.FunctionArgumentSeparator = parseCulture.TextInfo.ListSeparator[0];
            context.ParserOptions.RecreateParser();
            return context.CompileGeneric<T>(expression);
        }
    }

    /// <summary>
    /// The Flee import and variable calls the arbitrary-wave handler makes.
    /// </summary>
    internal static class ArbyExpressionExtensions
    {
        /// <summary>
        /// Makes the static members of type usable in expressions without qualification.
        /// </summary>
        public static void ImportStaticMembers(this ExpressionImports imports, Type type)
        {
            imports.AddType(type);
        }

        public static void SetVariableValue(this VariableCollection variables, string name, object value)
        {
            variables[name] = value;
        }
    }

    /// <summary>
    /// Procedure registers of the instrument script. The value is of our own choosing, the next
    /// register after ScriptRegDef's.
    /// </summary>
    public static class TartReg
    {
        public const int PROCEDURE_QUEUE_END_INDEX = 3934;
    }
}
