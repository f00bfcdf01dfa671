using System;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Interfaces
{
	/// <summary>
	///	Control of the gap.
	/// </summary>
	public interface IArGapControl : IArControlBase
	{
		void StartRefresh();
		void StopRefresh();

		/// <summary>
		/// Occurs when the gap has changed.
		/// </summary>
		event EventHandler<GapChangedEventArgs> GapChanged;

		/// <summary>
		/// Occurs when the gap moving state has changed.
		/// </summary>
		event EventHandler<GapMovingStateChangedEventArgs> GapMovingStateChanged;

		/// <summary>
		/// Gets the current gap.
		/// </summary>
		GapValue CurrentGap { get; }

		/// <summary>
		/// Gets the current normal force.
		/// </summary>
		double CurrentNormalForce { get; }

		/// <summary>
		/// Gets the gap offset.
		/// </summary>
		double GapOffset { get; }

		/// <summary>
		/// Gets a value indicating whether trimming the gap is allowed.
		/// </summary>
		bool AllowTrimGap { get; }

		/// <summary>
		/// Gets or sets a value indicating whether the gap is being zeroed.
		/// </summary>
		bool ZeroingGap { get; set; }

		/// <summary>
		/// Carries out a single gap command.
		/// </summary>
		void DoCommand(GapControlCommand command);

		/// <summary>
		/// Moves to the gap set for the given geometry.
		/// </summary>
		void GoToGeometryGap(RheologyGeometry geometry);

		/// <summary>
		/// Call this after the selected geometry has changed.
		/// </summary>
		void OnSelectedGeometryChanged();

		/// <summary>
		/// requiredGap is NaN by default, meaning no target gap is given.
		/// </summary>
		bool CanMoveHeadUp(OvenState ovenStatus, double requiredGap = double.NaN);

		/// <summary>
		/// Reads all the gap states in one call.
		/// </summary>
		bool GetState(out HeadMovingState headMovingState, out bool zeroingGap, out bool allowTrimGap, out bool headUpAllowed, out bool headRaiseAllowed, out bool allowSetGap);

		/// <summary>
		/// Sends the gap and blocks until it is reached; parameters is passed by reference and may
		/// be updated.
		/// </summary>
		void SendGapAndWait(ref SendGapParameters parameters);

		/// <summary>
		/// Blocks until the gap is reached; returns the comms error.
		/// </summary>
		ActualCommsError SetGapAndWait(double gap);
	}
}
