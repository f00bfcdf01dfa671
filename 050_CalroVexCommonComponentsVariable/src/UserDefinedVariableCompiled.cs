using System;
using System.Collections.Generic;
using System.Globalization;
using Flee.PublicTypes;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// The compiled form of a user defined variable's equation. In the stored equation every
    /// variable stands as an internal name made by MakeGuidString: GuidIdentifier, an optional
    /// operator (First_, Last_, Min_, Max_ or Mean_) and the variable id as 32 hex digits. The
    /// values of those names are set with SetRequiredValue before Evaluate.
    /// </summary>
    public class UserDefinedVariableCompiled
    {
        /// <summary>
        /// Starts every internal variable name in a stored equation.
        /// </summary>
        public const string GuidIdentifier = "UDV_";

        private const string FirstTag = "First_";
        private const string LastTag = "Last_";
        private const string MinTag = "Min_";
        private const string MaxTag = "Max_";
        private const string MeanTag = "Mean_";

        /// <summary>
        /// Characters that separate the tokens of an equation. Names of variables have their
        /// spaces, brackets, '*', '/' and '-' replaced (see UserDefinedVariable.ReplaceSpacesAndBrackets),
        /// so they never contain one of these.
        /// </summary>
        private static readonly char[] EquationSeparators = { ' ', '\t', '\r', '\n', '(', ')', '+', '-', '*', '/', '^', ',' };

        private static readonly List<string> _reservedWords = new List<string>
        {
            "Abs", "Acos", "Asin", "Atan", "Ceiling", "Cos", "Cosh", "Exp", "Floor", "Log", "Log10",
            "Pow", "Round", "Sign", "Sin", "Sinh", "Sqrt", "Tan", "Tanh", "Truncate", "PI", "E"
        };

        private static readonly List<string> _specialVariableReservedWords = new List<string>
        {
            "First", "Last", "Min", "Max", "Mean"
        };

        private readonly ExpressionContext _context;
        private readonly IGenericExpression<double> _expression;
        private readonly List<UserDefinedVariableItem> _requiredItems;

        public UserDefinedVariableCompiled(UserDefinedVariable userVariable)
        {
            Equation = userVariable.Equation;
            _requiredItems = userVariable.RequiredItems;
            _context = CreateExpressionContext();
            foreach (UserDefinedVariableItem item in _requiredItems)
            {
                string name = MakeGuidString(item.Id, item.IsFirst, item.IsLast, item.IsMin, item.IsMax, item.IsMean);
                if (!_context.Variables.ContainsKey(name))
                {
                    _context.Variables.DefineVariable(name, typeof(double));
                    _context.Variables[name] = double.NaN;
                }
            }

            if (!string.IsNullOrEmpty(Equation))
            {
                try
                {
                    _expression = ArbitraryWaveEquationCulture.CreateGenericDouble(Equation, _context);
                    Compiled = true;
                }
                catch (ExpressionCompileException)
                {
                    Compiled = false;
                }
            }
        }

        /// <summary>
        /// The equation in its internal form.
        /// </summary>
        public string Equation { get; private set; }

        /// <summary>
        /// True when the equation is not empty and compiled.
        /// </summary>
        public bool Compiled { get; private set; }

        /// <summary>
        /// The variables the equation uses, one item for each id and operator.
        /// </summary>
        public List<UserDefinedVariableItem> RequiredItems
        {
            get { return _requiredItems; }
        }

        /// <summary>
        /// A new list of the ids of RequiredItems, in the same order.
        /// </summary>
        public List<Guid> RequiredItemIds
        {
            get
            {
                var ids = new List<Guid>();
                foreach (UserDefinedVariableItem item in _requiredItems)
                {
                    ids.Add(item.Id);
                }
                return ids;
            }
        }

        /// <summary>
        /// The function names and constants an equation may use.
        /// </summary>
        public static List<string> ReservedWords
        {
            get { return _reservedWords; }
        }

        /// <summary>
        /// The operators that take a variable in brackets: First(name), Last(name), Min(name),
        /// Max(name) and Mean(name).
        /// </summary>
        public static List<string> SpecialVariableReservedWords
        {
            get { return _specialVariableReservedWords; }
        }

        /// <summary>
        /// Sets the value of the variable with the given id and operator; ids the equation does
        /// not use are ignored.
        /// </summary>
        public void SetRequiredValue(Guid id, double value, bool isFirst, bool isLast, bool isMin, bool isMax, bool isMean)
        {
            string name = MakeGuidString(id, isFirst, isLast, isMin, isMax, isMean);
            if (_context.Variables.ContainsKey(name))
            {
                _context.Variables[name] = value;
            }
        }

        /// <summary>
        /// The value of the equation for the values set; NaN when it is not compiled.
        /// </summary>
        public double Evaluate()
        {
            if (!Compiled)
            {
                return double.NaN;
            }
            return _expression.Evaluate();
        }

        /// <summary>
        /// A context with the functions of System.Math, in which variables can be defined.
        /// </summary>
        public static ExpressionContext CreateExpressionContext()
        {
            var context = new ExpressionContext();
            context.Imports.AddType(typeof(Math));
            return context;
        }

        /// <summary>
        /// The equation split into its tokens (names, numbers and function names); empty tokens
        /// may occur.
        /// </summary>
        public static string[] SplitEquation(string equation)
        {
            if (equation == null)
            {
                return new string[0];
            }
            return equation.Split(EquationSeparators);
        }

        /// <summary>
        /// The internal name of a variable id with at most one operator.
        /// </summary>
        public static string MakeGuidString(Guid id, bool isFirst, bool isLast, bool isMin, bool isMax, bool isMean)
        {
            string tag = isFirst ? FirstTag : isLast ? LastTag : isMin ? MinTag : isMax ? MaxTag : isMean ? MeanTag : string.Empty;
            return GuidIdentifier + tag + id.ToString("N", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The variable id and operator of an internal name made by MakeGuidString; Guid.Empty
        /// and no operator when the text is not one.
        /// </summary>
        public static Guid ExtractGuidFromString(string text, out bool isFirst, out bool isLast, out bool isMin, out bool isMax, out bool isMean)
        {
            isFirst = isLast = isMin = isMax = isMean = false;
            if (text == null)
            {
                return Guid.Empty;
            }
            int start = text.IndexOf(GuidIdentifier, StringComparison.Ordinal);
            if (start < 0)
            {
                return Guid.Empty;
            }
            string rest = text.Substring(start + GuidIdentifier.Length);
            bool first = false, last = false, min = false, max = false, mean = false;
            if (rest.StartsWith(FirstTag, StringComparison.Ordinal)) { first = true; rest = rest.Substring(FirstTag.Length); }
            else if (rest.StartsWith(LastTag, StringComparison.Ordinal)) { last = true; rest = rest.Substring(LastTag.Length); }
            else if (rest.StartsWith(MinTag, StringComparison.Ordinal)) { min = true; rest = rest.Substring(MinTag.Length); }
            else if (rest.StartsWith(MaxTag, StringComparison.Ordinal)) { max = true; rest = rest.Substring(MaxTag.Length); }
            else if (rest.StartsWith(MeanTag, StringComparison.Ordinal)) { mean = true; rest = rest.Substring(MeanTag.Length); }

            Guid id;
            if (rest.Length < 32 || !Guid.TryParseExact(rest.Substring(0, 32), "N", out id))
            {
                return Guid.Empty;
            }
            isFirst = first;
            isLast = last;
            isMin = min;
            isMax = max;
            isMean = mean;
            return id;
        }
    }
}
