/*
 * Holds the full configuration of one test: naming, forms, parameters, tooltips, failure and
 * repeat settings, geometry, report, graph and table. Also provides a comparer that orders tests
 * by PreferredOrder.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.Asphalt.Definitions
{
    public class TestOrderComparer : IComparer<TestDefinition>
    {
        /// <summary>
        /// Sorts ascending by PreferredOrder. Example: 2 against 5 gives -1; 5 against 5 gives 0. A
        /// null on either side compares as equal, so nulls are not ordered.
        /// </summary>
        public int Compare(TestDefinition left, TestDefinition right)
        {
            if (left == null || right == null) { return 0; }
            if (left.PreferredOrder < right.PreferredOrder)
            {
                return -1;
            }
            return left.PreferredOrder == right.PreferredOrder ? 0 : 1;
        }
    }

    /// <summary>
    /// Pairs tooltip text with the ParameterTest that decides when it is displayed.
    /// </summary>
    public class ToolTipDefinition
    {
        public ParameterTest DisplayWhen { get; set; }
        public string Text { get; set; }

        [Localizable(false)]
        public override string ToString()
        {
            return "Tooltip DisplayWhen " + DisplayWhen + ", " + Text;
        }
    }

    public class TestDefinition
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string ProcedureName { get; set; }
        public string DefaultSampleName { get; set; }
        public List<TestParameter> Parameters { get; set; }
        public string RunForm { get; set; }
        public string ConfigurationForm { get; set; }
        public List<ToolTipDefinition> ToolTipDefinitions { get; set; }

        public ParameterTest FailureTest { get; set; }
        public RepeatTest RepeatTest { get; set; }
        public StandardTest StandardTest { get; set; }
        public AsphaltGeometryDefinition Geometry { get; set; }
        public ReportDefinition Report { get; set; }
        public ProcedureDefinition OptionalProcedure { get; set; }
        public string BeforeLoad { get; set; }
        public int PreferredOrder { get; set; }
        public GraphDefinition Graph { get; set; }
        public List<string> Table { get; set; }

        /// <summary>
        /// If true, will immediately request rotational mapping when initiating test
        /// </summary>
        public bool RequiresRotationalMapping { get; set; }


        /// <summary>
        /// Returns DisplayName, which may be null.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// A FailureTest whose Test is left at the enum's zero value does not make this a failure
        /// test.
        /// </summary>
        public bool GetIsFailureTest()
        {
            return FailureTest != null && FailureTest.Test != 0;
        }

        /// <summary>
        /// True only when a RepeatTest is present and names a non-empty UpdateParameter.
        /// </summary>
        public bool GetIsRepeatTest()
        {
            return RepeatTest != null && !string.IsNullOrEmpty(RepeatTest.UpdateParameter);
        }

        public void AddReportScalars(ScalarHelper scalars, List<IResultsDoc> resultsFiles = null)
        {

        }

    }
}
