/*
 * Turns scalars from a ScalarPool into lines of display text, one "name : value units" line for
 * each scalar shown. Definitions form a tree: ScalarSectionDisplayDefinition formats its child
 * definitions in order, and ScalarValueDisplayDefinition writes one scalar through
 * ScalarFormatter.MakeScalarText. Any definition can carry a condition on another scalar in the
 * pool, which ShouldDisplay checks. A section whose condition fails suppresses its whole subtree.
 * ScalarFormatter turns the stored value into current-culture text, reformats it with the scalar's
 * variable definition when one exists, and drops empty or Guid values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAR.RheologyAdvantage
{
    /// <summary>
    /// Base class for display definitions. It holds the optional test (the scalar to test, the test
    /// type, Value1 and Value2) and leaves the text itself to Format in the derived classes.
    /// </summary>
    public abstract class ScalarDisplayDefinition
    {
        private readonly Guid _scalarIdToTest;
        private readonly ScalarDisplayTestType _testType;
        private readonly double _value1;
        private readonly double _value2;

        public abstract void Format(ScalarPool scalarPool, IVariablePreferences prefs, StringBuilder builder);

        protected ScalarDisplayDefinition(Guid scalarIdToTest, ScalarDisplayTestType testType,
            double value1, double value2)
        {
            _scalarIdToTest = scalarIdToTest;
            _testType = testType;
            _value1 = value1;
            _value2 = value2;
        }

        public Guid ScalarIdToTest
        {
            get { return _scalarIdToTest; }
        }

        public ScalarDisplayTestType TestType
        {
            get { return _testType; }
        }

        public double Value1
        {
            get { return _value1; }
        }

        public double Value2
        {
            get { return _value2; }
        }

        /// <summary>
        /// Returns true when no test is configured (an empty test id or test type None). Returns
        /// false when the tested scalar is not in the pool. Otherwise it returns the result of
        /// comparing that scalar with Value1. A test type that the switch does not handle keeps the
        /// default of true.
        /// </summary>
        protected bool ShouldDisplay(ScalarPool scalarPool)
        {
            bool display = true;
            if (ScalarIdToTest != Guid.Empty && TestType != ScalarDisplayTestType.None)
            {
                if (scalarPool.ContainsScalar(ScalarIdToTest))
                {
                    Scalar testScalar = scalarPool[ScalarIdToTest];
                    switch (TestType)
                    {
                        case ScalarDisplayTestType.IsFalse:
                            display = !testScalar.GetBool();
                            break;
                        case ScalarDisplayTestType.IsTrue:
                            display = testScalar.GetBool();
                            break;
                        case ScalarDisplayTestType.Equal:
                            display = testScalar.GetDouble().EqualishTo(Value1);
                            break;
                        case ScalarDisplayTestType.NotEqual:
                            display = !testScalar.GetDouble().EqualishTo(Value1);
                            break;
                        case ScalarDisplayTestType.GreaterThan:
                            display = DoubleRange.ValueGreaterThan(testScalar.GetDouble(), Value1);
                            break;
                        case ScalarDisplayTestType.GreaterThanOrEqual:
                            display = DoubleRange.ValueGreaterThanOrEqual(testScalar.GetDouble(), Value1);
                            break;
                        case ScalarDisplayTestType.LessThan:
                            // Only this comparison passes an explicit tolerance of 1e-35; the
                            // other comparisons use DoubleRange's own defaults.
                            display = DoubleRange.ValueLessThan(testScalar.GetDouble(), Value1, 1e-35);
                            break;
                        case ScalarDisplayTestType.LessThanOrEqual:
                            display = DoubleRange.ValueLessThanOrEqual(testScalar.GetDouble(), Value1);
                            break;
                        // Treats the scalar's integer value as a bit index and Value1 as a bit
                        // mask. A value of 2 gives mask 4, so with Value1 = 6 the test 4 & 6 = 4
                        // passes, while with Value1 = 3 it fails. Value1 is truncated to int, and
                        // C# uses only the low five bits of the shift count, so a value of 33
                        // tests bit 1.
                        case ScalarDisplayTestType.MaskAny:
                            int value = testScalar.GetInt();
                            int mask = 1 << value;
                            display = (mask & (int) Value1) != 0;
                            break;
                    }
                }
                else
                {
                    display = false;
                }
            }

            return display;
        }

        public override string ToString()
        {
            return "Test=" + TestType + " IdToTest=" + ScalarIdToTest 
                + " Value1=" + Value1 + " Value2=" + Value2;
        }

    }

    public class ScalarValueDisplayDefinition : ScalarDisplayDefinition
    {
        private readonly Guid _scalarIdToDisplay;

        /// <summary>
        /// No test is set, so the scalar is shown whenever it is in the pool.
        /// </summary>
        public ScalarValueDisplayDefinition(Guid scalarIdToDisplay)
               : base(Guid.Empty, ScalarDisplayTestType.None, 0d, 0d)
        {
            _scalarIdToDisplay = scalarIdToDisplay;
        }

        public ScalarValueDisplayDefinition(Guid scalarIdToDisplay, Guid scalarIdToTest, ScalarDisplayTestType testType,
            double value1 = 0d, double value2 = 0d)
               : base(scalarIdToTest, testType, value1, value2)
        {
            _scalarIdToDisplay = scalarIdToDisplay;
        }

        public Guid ScalarIdToDisplay
        {
            get { return _scalarIdToDisplay; }
        }

        /// <summary>
        /// When set and non-empty, this replaces the variable's name as the label of the line.
        /// </summary>
        public String DisplayText { get; set; }
 
        /// <summary>
        /// Appends nothing when the test fails or when the scalar to display is missing from the
        /// pool.
        /// </summary>
        public override void Format(ScalarPool scalarPool, IVariablePreferences prefs, StringBuilder builder)
        {
            if (ShouldDisplay(scalarPool))
            {
                if (scalarPool.ContainsScalar(ScalarIdToDisplay))
                {
                    ScalarFormatter.MakeScalarText(scalarPool[ScalarIdToDisplay], prefs, builder, DisplayText);
                }
            }
        }

        public override string ToString()
        {
            return "ScalarValue IdToDisplay=" + ScalarIdToDisplay + " " + base.ToString();
        }

    }

    public class ScalarSectionDisplayDefinition : ScalarDisplayDefinition
    {
        private readonly List<ScalarDisplayDefinition> _subRecords;

        public ScalarSectionDisplayDefinition(List<ScalarDisplayDefinition> subRecords, Guid scalarIdToTest, ScalarDisplayTestType testType,
            double value1 = 0d, double value2 = 0d)
               : base(scalarIdToTest, testType, value1, value2)
        {
            _subRecords = subRecords;
        }

        public List<ScalarDisplayDefinition> SubRecords
        {
            get { return _subRecords; }
        }

        /// <summary>
        /// Children are formatted in list order into the same builder, and each nested section
        /// applies its own test beneath this one. A null list appends nothing.
        /// </summary>
        public override void Format(ScalarPool scalarPool, IVariablePreferences prefs, StringBuilder builder)
        {
            if (ShouldDisplay(scalarPool))
            {
                if (_subRecords != null)
                {
                    foreach (ScalarDisplayDefinition subRecord in _subRecords)
                    {
                        subRecord.Format(scalarPool, prefs, builder);
                    }
                }
            }
        }

    }

    public static class ScalarFormatter
    {
        /// <summary>
        /// Appends at most one line. The label is displayText if given, otherwise the name of the
        /// scalar's variable; if there is neither, nothing is written. When a variable exists, the
        /// units come from it and numeric text is passed to the variable's Format. A parsed NaN
        /// gives an empty value, and list variables show the name of the entry at the selected
        /// index.
        /// </summary>
        public static void MakeScalarText(Scalar scalar, IVariablePreferences prefs, StringBuilder summaryBuilder, string displayText = null)
        {
            IVariableDisplay svar = ApplicationHelper.VariablesHandler.GetVariable(scalar.VariableId);
            string displayName = (svar != null) ? svar.Name : string.Empty;
            if (!string.IsNullOrEmpty(displayText))
            {
                displayName = displayText;
            }

            if (!string.IsNullOrEmpty(displayName))
            {
                string formattedScalarValue;
                string usage = string.Empty;
                string scalarValue = GetScalarValues(scalar);
                if (svar != null) // scalar is map
                {
                    usage = svar.GetCurrentUnits(prefs, null);
                    double dd;
                    // GetScalarValues wrote the number using the current culture, so parsing with
                    // the current culture reads it back. Text that is not a number is kept as it
                    // is, apart from trimming.
                    if (double.TryParse(scalarValue, out dd))
                    {
                        formattedScalarValue = svar.Format(dd, prefs, null, true);
                    }
                    else
                    {
                        formattedScalarValue = scalarValue.Trim();
                    }
                    if (double.IsNaN(dd))
                    {
                        formattedScalarValue = string.Empty;
                    }
                       
                    // scalar is list
                    else if (svar.IsVariableList)
                    {
                        formattedScalarValue = GetVariableListSelectedName(svar, dd);
                    }
                }
                else  // scalar is not map
                {
                    formattedScalarValue = scalarValue.Trim();
                }

                Guid gg;
                // Only a non-empty value that does not parse as a Guid is appended. Guid-valued
                // scalars, whose text GetScalarValues writes in a parseable form, therefore never
                // show. When the units are empty, the line ends with a trailing space.
                if (!string.IsNullOrEmpty(formattedScalarValue) && !Guid.TryParse(formattedScalarValue, out gg))
                {
                    summaryBuilder.AppendLine(String.Format("{0} : {1} {2}",
                        displayName, formattedScalarValue, usage));
                }
            }
        }

        /// <summary>
        /// Renders the scalar's value as text according to its storage type: numbers and dates use
        /// the current culture, and booleans use the localized Yes/No strings. An unlisted storage
        /// type, or any exception while reading, gives an empty string; the exception is only
        /// written to the trace.
        /// </summary>
        private static string GetScalarValues(Scalar scalar)
        {
            string scalarValues = string.Empty;
            try
            {
                switch (scalar.StorageType)
                {
                    case ValueStorageType.LongValues:
                        scalarValues = scalar.GetLong().ToString(System.Globalization.CultureInfo.CurrentCulture);
                        break;
                    case ValueStorageType.FloatValues:
                        scalarValues = scalar.GetFloat().ToString(System.Globalization.CultureInfo.CurrentCulture);
                        break;
                    case ValueStorageType.DoubleValues:
                        // A double list with no entries is skipped and stays empty, so
                        // MakeScalarText writes no line for it.
                        if (!scalar.IsList || scalar.Count > 0)
                        {
                            scalarValues = scalar.GetDouble().ToString(System.Globalization.CultureInfo.CurrentCulture);
                        }
                        break;
                    case ValueStorageType.DateTimeValues:
                        scalarValues = scalar.GetDateTime().ToString(System.Globalization.CultureInfo.CurrentCulture);
                        break;
                    case ValueStorageType.StringValues:
                        scalarValues = scalar.GetString();
                        break;
                    case ValueStorageType.BooleanValues:
                        scalarValues = scalar.GetBool() ? Resources.Yes : Resources.No;
                        break;
                    case ValueStorageType.GuidValues:
                        scalarValues = scalar.GetGuid().ToString();
                        break;
                    case ValueStorageType.IntValues:
                        scalarValues = scalar.GetInt().ToString(System.Globalization.CultureInfo.CurrentCulture);
                        break;
                    case ValueStorageType.ShortValues:
                        scalarValues = scalar.GetShort().ToString(System.Globalization.CultureInfo.CurrentCulture);
                        break;
                    case ValueStorageType.ByteValues:
                        scalarValues = scalar.GetByte().ToString(System.Globalization.CultureInfo.CurrentCulture);
                        break;
                    case ValueStorageType.UShortValues:
                        scalarValues = scalar.GetUShort().ToString(System.Globalization.CultureInfo.CurrentCulture);
                        break;
                    case ValueStorageType.UIntValues:
                        scalarValues = scalar.GetUInt().ToString(System.Globalization.CultureInfo.CurrentCulture);
                        break;
                    case ValueStorageType.ULongValues:
                        scalarValues = scalar.GetULong().ToString(System.Globalization.CultureInfo.CurrentCulture);
                        break;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Failed to load scalar " + scalar.DisplayableName + " " 
                    + scalar.Id + " exception " + ex.Message);
            }
            return scalarValues;
        }

        private static String GetVariableListSelectedName(IVariableDisplay variable, double doubleValue)
        {
            String strSelectedName = String.Empty;

            // get i-th element of variable list
            List<Guid> idList = variable.GetVariableIds();
            // The cast truncates toward zero, so 2.7 selects index 2 and -0.5 becomes 0. An index
            // outside the variable id list, or an id with no variable, gives an empty name, which
            // MakeScalarText then leaves out.
            int indexSelected = (int)doubleValue;
            if (indexSelected >= 0 && indexSelected < idList.Count)
            {
                var selectedMap = ApplicationHelper.VariablesHandler.GetVariable(idList[indexSelected]);
                if (selectedMap != null)
                {
                    strSelectedName = selectedMap.Name;
                }
            }
            return strSelectedName;
        }
    }

}
