using System;
using System.Diagnostics;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	/// <summary>
	/// Base class for all calibrations.
	/// </summary>
	public abstract class InstrumentCalibrationBase : CalibrationBase
	{
		/// <summary>
		/// Gets DocumentType.
		/// </summary>
		/// <value>The type of the document.</value>
		public abstract ArInstrumentDocumentType DocumentType
		{
			get;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InstrumentCalibrationBase"/> class.
		/// </summary>
		/// <param name="instrument">The instrument.</param>
		protected InstrumentCalibrationBase(IInstrumentAr instrument) : base(instrument)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InstrumentCalibrationBase"/> class.
		/// </summary>
		/// <param name="instrument">The instrument.</param>
		/// <param name="scalarPool">The scalar pool.</param>
		protected InstrumentCalibrationBase(IInstrumentAr instrument, ScalarPool scalarPool) : base(instrument, scalarPool)
		{
		}

		/// <summary>
		/// Checks that the value is in range.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="variableId">The variable id.</param>
		/// <param name="formatMessage">The format message.</param>
		/// <param name="errorCode">The error code.</param>
		/// <returns></returns>
		public ActualCommsError CheckValueInRange(double value, Guid variableId, string formatMessage,
												  ushort errorCode)
		{
			// A scalar with no valid range always passes the check.
			ActualCommsError reason = ActualCommsError.NoError;

			var range = InstrumentLocal.GetScalarRange(variableId);
			if (range.Valid)
			{
				// Both bounds are inclusive; a value equal to Min or Max is accepted.
				if (!DoubleRange.ValueGreaterThanOrEqual(value, range.Min) || !DoubleRange.ValueLessThanOrEqual(value, range.Max))
				{
					reason = GetInvalidValueReason(value, variableId, formatMessage, errorCode);
				}
			}
			return reason;
		}

		/// <summary>
		/// Called when [calibration started].
		/// </summary>
		protected override void OnCalibrationStarted()
		{
			base.OnCalibrationStarted();

			// Runs after the base start handling, so the document manager sees the calibration as
			// already started.
			InstrumentLocal.DocumentManager.OnCalibrationStarted(DocumentType, this);
		}

		/// <summary>
		/// Called when [calibration started].
		/// </summary>
		/// <param name="updateDocumentManagerState">if set to <c>true</c> [update document manager state].</param>
		protected void OnCalibrationStarted(bool updateDocumentManagerState)
		{
			// Callers can pass false to start the calibration without notifying the document
			// manager.
			base.OnCalibrationStarted();

			if (updateDocumentManagerState)
				InstrumentLocal.DocumentManager.OnCalibrationStarted(DocumentType, this);
		}

		/// <summary>
		/// Called when [calibration completed].
		/// </summary>
		/// <param name="failReason">The fail reason.</param>
		/// <param name="newState">The new state.</param>
		protected override void OnCalibrationCompleted(ActualCommsError failReason, CalibratingState newState)
		{
			base.OnCalibrationCompleted(failReason, newState);

			// If we're not waiting to accept an action then update document manager
			// otherwise the state will be updated after the action is accepted instead
			if (CalibratingState != CalibratingState.WaitingForAccept)
				InstrumentLocal.DocumentManager.OnCalibrationCompleted(DocumentType);
		}

		/// <summary>
		/// Called when [calibration completed idle for abort].
		/// </summary>
		/// <param name="failReason">The fail reason.</param>
		/// <param name="newState">The new state.</param>
		protected override void OnCalibrationCompletedIdleForAbort(ActualCommsError failReason, CalibratingState newState)
		{
			base.OnCalibrationCompletedIdleForAbort(failReason, newState);

			// If we're not waiting to accept an action then update document manager
			// otherwise the state will be updated after the action is accepted instead
			if (CalibratingState != CalibratingState.WaitingForAccept)
				InstrumentLocal.DocumentManager.OnCalibrationCompleted(DocumentType);
		}

		/// <summary>
		/// Called when [calibration completed].
		/// </summary>
		/// <param name="failReason">The fail reason.</param>
		/// <param name="newState">The new state.</param>
		/// <param name="updateDocumentManagerState">if set to <c>true</c> [update document manager state].</param>
		protected void OnCalibrationCompleted(ActualCommsError failReason, CalibratingState newState,
												bool updateDocumentManagerState)
		{
			// The document manager is notified only when the caller asks for it and no accept is
			// pending.
			base.OnCalibrationCompleted(failReason, newState);

			// If we're not waiting to accept an action then update document manager
			// otherwise the state will be updated after the action is accepted instead
			if (CalibratingState != CalibratingState.WaitingForAccept && updateDocumentManagerState)
				InstrumentLocal.DocumentManager.OnCalibrationCompleted(DocumentType);
		}

		/// <summary>
		/// Called when [cancel calibration].
		/// </summary>
		protected override void CancelCalibration()
		{
			Trace.WriteLine("InstrCalibrationBase.Cancel");

			base.CancelCalibration();

			// The document manager is told on every cancel, whatever state the calibration is in.
			InstrumentLocal.DocumentManager.OnCalibrationCompleted(DocumentType);
		}
	}
}
