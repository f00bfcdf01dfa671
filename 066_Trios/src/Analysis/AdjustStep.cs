using System.Collections.Generic;
using System.Xml.Schema;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Variables;
using Trios.Properties;

namespace Trios.Analysis
{
    /// <summary>
    /// This class is the AnalysisStep implementation for the Offset step (and family)
    /// </summary>
    public class AdjustStep : AnalysisStep
    {
        /// <summary>
        /// AdjustStep Constructor with the input Definition
        /// </summary>
        /// <param name="model"></param>
        /// <param name="definition"></param>
        public AdjustStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition)
        {
        }

        /// <summary>
        /// Defines manipulation type (Shift Rotate or Offset)
        /// </summary>
        public CurveManipulationType ManipulationType { get; set; }

        /// <summary>
        /// parameters visible
        /// </summary>
        public override List<int> XCursorParametersVisible
        {
            get
            {
                // Cursor parameters 0 and 1 are shown only for ShiftRotate; every other
                // manipulation type gets an empty list. A new list is built on each get, so
                // changes to the returned list are not kept.
                List<int> parameters = new List<int>();

                if (ManipulationType == CurveManipulationType.ShiftRotate)
                {
                    parameters.Add(0);
                    parameters.Add(1);
                }

                return parameters;
            }
        }
        /// <summary>
        /// parameters enabled
        /// </summary>
        public override List<int> XCursorParametersEnabled
        {
            get
            {
                List<int> parameters = new List<int>();

                if (ManipulationType == CurveManipulationType.ShiftRotate)
                {
                    parameters.Add(0);
                    parameters.Add(1);
                }

                return parameters;
            }
        }

        /// <summary>
        /// There will be two cursors used for this AnalysisStep
        /// </summary>
        public override int XCursorCount => 2;

        /// <summary>
        /// parameter types
        /// </summary>
        public override List<int> XCursorParameterTypes
        {
            get
            {
                // Parameter types are listed for both cursors regardless of ManipulationType.
                List<int> parameters = new List<int>();
                parameters.Add(0);
                parameters.Add(1);

                return parameters;
            }
        }
        /// <summary>
        /// tool tips
        /// </summary>
        public override string[] XCursorParametersTooltip => Resources.RotateXCursorTooltips.Split(new char[] { '#' });

        /// <summary>
        /// There is no default Analysis for this step
        /// </summary>
        protected override void DoAnalysis()
        {
            //No Analysis to be performed for Adjust Step
        }

        /// <summary>
        /// This Step is always "Finished"
        /// </summary>
        public override AnalysisStepState State { get => AnalysisStepState.Finished; 
            // Assignments are discarded, so the state always reads Finished and the step never
            // waits for user acceptance.
            set { } }
    }
}
