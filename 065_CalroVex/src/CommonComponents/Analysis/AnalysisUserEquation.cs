using System;
using System.Globalization;
using Flee.PublicTypes;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// A user equation of a user defined analysis model, compiled once: y as a function of x and
    /// the model's parameters, named c0, c1, ... in parameter order.
    /// </summary>
    public class AnalysisUserEquation
    {
        private const string XVariable = "x";
        private const string ParameterPrefix = "c";

        private readonly ExpressionContext _context;
        private readonly IGenericExpression<double> _expression;

        public AnalysisUserEquation(string modelName, string equation, AnalysisCalculatedParameters parameters,
            AnalysisParameters inputParameters, AnalysisParameters outputParameters)
        {
            EquationText = equation;
            _context = UserDefinedVariableCompiled.CreateExpressionContext();
            _context.Variables.DefineVariable(XVariable, typeof(double));
            int parameterCount = parameters != null ? parameters.Count : 0;
            for (int ii = 0; ii < parameterCount; ii++)
            {
                _context.Variables.DefineVariable(ParameterName(ii), typeof(double));
                _context.Variables[ParameterName(ii)] = parameters[ii].OutputValue;
            }

            try
            {
                _expression = ArbitraryWaveEquationCulture.CreateGenericDouble(equation, _context);
                Compiled = true;
            }
            catch (Exception e)
            {
                // A failed equation stays in the list with its message; Evaluate gives NaN.
                Compiled = false;
                ErrorMessage = string.Format(CultureInfo.CurrentCulture, "{0}: {1}", modelName, e.Message);
            }
        }

        public string EquationText { get; }

        public bool Compiled { get; }

        public string ErrorMessage { get; }

        /// <summary>
        /// Sets the value of the parameter at the given index.
        /// </summary>
        public void SetVariable(int index, double value)
        {
            string name = ParameterName(index);
            if (!_context.Variables.ContainsKey(name))
            {
                _context.Variables.DefineVariable(name, typeof(double));
            }
            _context.Variables[name] = value;
        }

        public void SetX(double x)
        {
            _context.Variables[XVariable] = x;
        }

        public double Evaluate()
        {
            return Compiled ? _expression.Evaluate() : double.NaN;
        }

        private static string ParameterName(int index)
        {
            return ParameterPrefix + index.ToString(CultureInfo.InvariantCulture);
        }
    }
}
