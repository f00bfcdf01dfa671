using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis.Models
{
    /// <summary>
    /// Calculator for Linear Transform
    /// </summary>
    public class LinearTransformModel : AnalysisModel
    {
        /// <summary>
        /// Linear Transform settings, which are just a single LinearTransformParameters instance.
        /// </summary>
        public LinearTransformParameters LinearTransformParameters
        {
            // Like the desmear model, these properties forward to Steps[0] and rely on it being a
            // LinearTransformStep.
            get { return (Steps[0] as LinearTransformStep).LinearTransformParameters; }
            set { (Steps[0] as LinearTransformStep).LinearTransformParameters = value; }
        }

        /// <summary>
        /// Value Storage Type.  Determines whether very small/large values are corrected to infinity.
        /// </summary>
        public ValueStorageType ValueStorageType
        {
            get { return (Steps[0] as LinearTransformStep).ValueStorageType; }
            set { (Steps[0] as LinearTransformStep).ValueStorageType = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="definition"></param>
        public LinearTransformModel(AnalysisModelDefinition definition) : base(definition) { }

        /// <summary>
        /// This function constructs the actual steps for the Linear Transform
        /// </summary>
        /// <param name="stepDefinition"></param>
        /// <returns></returns>
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new LinearTransformStep(this, stepDefinition);
        }
    }
}
