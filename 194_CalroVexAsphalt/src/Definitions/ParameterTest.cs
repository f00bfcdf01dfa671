/*
 * Defines a pass/fail check on test values. Normally the first value is compared against Value
 * through TestHelper using the Test comparison. When both TestOverride and
 * ParametersForTestOverride are set, the override text is instead compiled once with Flee as a
 * boolean expression over those parameter names, and values are bound to them by position on each
 * call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Flee.PublicTypes;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.Asphalt.Definitions {
    public class ParameterTest {
        public string Parameter { get; set; }
        public TestComparison Test { get; set; }
        public double Value { get; set; }
        public bool LogScale { get; set; }

        /// <summary>
        /// Compiled lazily on the first Evaluate and reused for every later call.
        /// </summary>
        private IGenericExpression<bool> _testExpression;
        private string _testOverride;

        public string TestOverride {
            get => _testOverride;
            // Throws once the expression has been compiled, so the override text cannot change
            // after the first evaluation.
            set {
                if (_testExpression != null) {
                    throw new Exception("should not set TestOverride in customer code");
                }
                _testOverride = value;
            }
        }

        /// <summary>
        /// Each entry serializes as a &lt;Parameter&gt; element. Its order sets which value in
        /// CompareValues feeds which expression variable.
        /// </summary>
        [XmlArrayItem("Parameter")] public string[] ParametersForTestOverride { get; set; }

        [Localizable(false)]
        public override string ToString() {
            var sb = new StringBuilder("ParameterTest ");
            sb.Append(Parameter);
            sb.Append(" ");
            sb.Append(Test);
            sb.Append(" ");
            sb.Append(Value);
            sb.Append(" Log ");
            sb.Append(LogScale);
            return sb.ToString();
        }

        // Index corresponds to index in ParametersForTestOverride
        private bool Evaluate(List<double> variables) {
            var parameters = ParametersForTestOverride;
            // The first call defines every parameter name as a double variable in a new context
            // and compiles TestOverride against it. Later calls reuse that compiled expression.
            if (_testExpression == null) {
                var context = UserDefinedVariableCompiled.CreateExpressionContext();
                var variablesForTest = context.Variables;
                foreach (var parameter in parameters) {
                    variablesForTest.DefineVariable(parameter, typeof(double));
                }

                _testExpression = ArbitraryWaveEquationCulture.CreateGenericBool(TestOverride, context);
            }
            var variablesForTest2 = _testExpression.Context.Variables;
            var i = 0;
            // Binds values by position. Example: parameters ["A","B"] with values [1.5, 2] set
            // A=1.5 and B=2 before evaluating.
            foreach (var parameter in parameters) {
                variablesForTest2[parameter] = variables[i++];
            }

            var evaluate = _testExpression.Evaluate();
            return evaluate;
        }

        /// <summary>
        /// With an override, a count mismatch returns false without evaluating. Otherwise only
        /// values[0] is compared, so the list must not be empty.
        /// </summary>
        public bool CompareValues(List<double> values) {
            if (HasTestOverride()) {
                if (values.Count != ParametersForTestOverride.Length) {
                    return false;
                }

                return Evaluate(values);
            }
            return TestHelper.CompareValues(values[0], this);
        }

        /// <summary>
        /// Returns the names whose values CompareValues expects, in the same order.
        /// </summary>
        public string[] GetParameters() {
            if (!HasTestOverride()) {
                return new[] { Parameter };
            }
            return ParametersForTestOverride;
        }

        /// <summary>
        /// Has both TestOverride and ParametersForTestOverride been set correctly
        /// </summary>
        /// <returns></returns>
        private bool HasTestOverride() {
            // Both properties must be non-null; an empty parameter array still counts as set.
            return TestOverride != null && ParametersForTestOverride != null;
        }
    }
}
