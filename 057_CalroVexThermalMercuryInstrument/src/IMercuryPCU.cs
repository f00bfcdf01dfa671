/*
 * Node contract for the PCU: it can open or close the furnace or stop motion, each with an
 * optional completion callback, and reports furnace motion and position states, motion status,
 * idle temperature and a Curie magnet flag.
 */
#region using

using System;
using System.ComponentModel;
#endregion

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{

    /// <summary>
    /// Sample Handling Controller Class (PCU)
    /// </summary>
    public interface IMercuryPCU : IMercuryNode, INotifyPropertyChanged
    {

        #region Properties

        /// <summary>
        /// These return void, so callers learn the outcome only through onCompletion, which may be
        /// left null.
        /// </summary>
        void OpenFurnace(Action<bool> onCompletion = null);
        void CloseFurnace(Action<bool> onCompletion = null);
        void StopMotion(Action<bool> onCompletion = null);

        float IdleTemperature { get; }

        MercuryMotionState FurnaceMotionState { get; }
        MercuryFurnacePositionState FurnacePositionState { get; }

        bool HasCurieMagnet { get; }
        MovingStatuses MotionStatus { get; }

        #endregion

    }
}
