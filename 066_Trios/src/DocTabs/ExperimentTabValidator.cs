/*
 * Checks that a multi-step procedure is ready to run by walking each child of the procedure master
 * node in the dialog tree control and passing it to the base class's node validation.
 * ValidateProcedure validates every child and stops at the first failure, returning error code
 * 10505 with the message wrapped in the invalid-procedure resource. ValidateProcedureIfModified
 * validates only the child whose position matches the given step. Both methods skip
 * BatchApplyControl children, but the loop index still counts them.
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
	/// Validate that a experiment that support the ExperimentTab model is ready to perform an experiment.
	/// </summary>
	internal class ExperimentTabValidator : ExperimentTabValidatorBase
	{
		/// <summary>
		/// Supplies the child count and child nodes of ProcedureMasterNode for both validation
		/// loops.
		/// </summary>
		protected CDialogTreeControl DialogTreeControl { get; set; }

		public ExperimentTabValidator(CDialogNode sampleNode, CDialogNode geometryNode, CDialogNode procedureMasterNode, IExperimentTab experimentTab, CDialogTreeControl dialogTreeControl) : base(sampleNode, geometryNode, procedureMasterNode, experimentTab)
		{
			DialogTreeControl = dialogTreeControl;
		}

		/// <summary>
		/// Validate the given procedure.
		/// </summary>
		public bool ValidateProcedureIfModified(IProcedure step, IProcedure procedure, IRunnableProc runnableProcedure, bool doInformUser, out string message)
		{
			bool ret = true;
			message = string.Empty;
			// The tree index i is also used as the step index in procedure.GetStep(i), so tree
			// position and step position are treated as matching.
			for (int i = 0; i < DialogTreeControl.CountOfChildNodes(ProcedureMasterNode); i++)
			{
				if (DialogTreeControl.NodeFromParentByNumber(ProcedureMasterNode, i) is CDialogNode child)
				{
					// ignore validation for BatchApplyControl for no child attached in BatchApplyControl
					if (child.DialogNodeElement is BatchApplyControl)
					{
						continue;
					}

					// The runnable procedure is only checked for null. When it is null, no node is
					// validated and the method returns true with an empty message.
					if (runnableProcedure != null)
					{
						IProcedure stepToCompare = procedure.GetStep(i);
						if (stepToCompare.Id == step.Id)
						{
							// Each matching child overwrites ret and message, so the last match
							// decides the result. If no step Id matches, the result stays true.
							ret = ValidateNode(child, doInformUser, out message);
						}
					}
				}
			}
			
			return ret;
		}
		
		/// <summary>
		/// Validate the given procedure in the many step
		/// </summary>
		public override bool ValidateProcedure(bool doInformUser, out string message, out ushort errorCode)
		{
			for (int i = 0; i < DialogTreeControl.CountOfChildNodes(ProcedureMasterNode); i++)
			{
				// The instrument type is read for each child, but it is the same for all of them.
				// DMA, and any type whose name starts with DHR, HR or AresG3, uses MVVM
				// validation; every other type uses plain node validation.
				if (DialogTreeControl.NodeFromParentByNumber(ProcedureMasterNode, i) is CDialogNode child)
				{
					// Use new validation for instruments published using MVVM
					if ((EuphylliaAppWrap.Instance.Instrument.InstrumentType == InstrumentType.DMA) ||
						(EuphylliaAppWrap.Instance.Instrument.InstrumentType.ToString().StartsWith("DHR")) ||
						(EuphylliaAppWrap.Instance.Instrument.InstrumentType.ToString().StartsWith("HR")) ||
						(EuphylliaAppWrap.Instance.Instrument.InstrumentType.ToString().StartsWith("AresG3")))
					{
						if (!ValidateMVVMNode(child, doInformUser, out message))
						{
							message = string.Format(Properties.Resources.NotifyInvalidProcedure, message);
							errorCode = 10505;
							return false;
						}
					}
					else
					{
						if (!ValidateNode(child, doInformUser, out message))
						{
							message = string.Format(Properties.Resources.NotifyInvalidProcedure, message);
							errorCode = 10505;
							return false;
						}
					}
				}
			}

			// Reached only when no child failed, including when the master node has no children.
			errorCode = 0;
			message = string.Empty;
			return true;
		}
	}
}
