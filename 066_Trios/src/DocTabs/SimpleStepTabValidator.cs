/*
 * Checks that a single-step procedure tab is ready to run by validating the procedure master node
 * itself rather than its children. Only the DMA type uses MVVM validation; every other instrument
 * type uses plain node validation. A failure wraps the message in the invalid-procedure resource
 * and returns error code 10505. Success clears the message and returns code 0.
 */
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.VelroLio.Controls.BatchProcessing;
using TANotificationCenter;
using CalroVex.Utils;
using TAProperties = CalroVex.Utils.Properties;

namespace Trios.DocTabs
{
	/// <summary>
	/// Validate that a SimpleStepTab is ready to perform an experiment.
	/// </summary>
	internal class SimpleStepTabValidator : ExperimentTabValidatorBase
	{
		protected SimpleStepControl StepControl { get; set; }
		public SimpleStepTabValidator(CDialogNode sampleNode, CDialogNode geometryNode, CDialogNode procedureMasterNode, IExperimentTab experimentTab, SimpleStepControl stepControl) : base(sampleNode, geometryNode, procedureMasterNode, experimentTab)
		{
			StepControl = stepControl;
		}
		
		/// <summary>
		/// Validate the given procedure in the simple step.
		/// </summary>
		public override bool ValidateProcedure(bool doInformUser, out string message, out ushort errorCode)
		{
			// Use new validation for instruments published using MVVM
			if (EuphylliaAppWrap.Instance.Instrument.InstrumentType == InstrumentType.DMA)
			{
				// The whole procedure is validated as one node here, with no per-step loop.
				if (!ValidateMVVMNode(ProcedureMasterNode, doInformUser, out message))
				{
					message = string.Format(Properties.Resources.NotifyInvalidProcedure, message);
					errorCode = 10505;
					return false;
				}
			}
			else
			{
				if (!ValidateNode(ProcedureMasterNode, doInformUser, out message))
				{
					message = string.Format(Properties.Resources.NotifyInvalidProcedure, message);
					errorCode = 10505;
					return false;
				}
			}

			// Reached only when validation passed. The message and code are reset so that callers
			// see an empty message and 0.
			errorCode = 0;
			message = string.Empty;
			return true;
		}
	}
}
