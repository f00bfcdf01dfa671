/*
 * Autosampler contract adding furnace position and motion, pan movement, tray type, pan punch and
 * its force calibration.
 */
using System;
using System.Collections.Generic;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.AutoSampler;

namespace CalroVex.InstrumentMercurySa.Nodes
{
    public interface ISAASNode: IMercuryAutoSampler
    {
        uint LoadSamplePanNumber { get; set; }

        MercuryFurnacePositionState FurnacePositionState { get;set;}

        MovingStatuses MotionStatus { get; }
        MercuryMotionState FurnaceMotionState { get; set; }
        bool FurnaceOpen();
        bool FurnaceClose();
        /// <summary>
        /// PanToFront and StopMotion take an optional completion callback that receives a bool;
        /// passing none leaves it null.
        /// </summary>
        bool PanToFront(int location, Action<bool> onCompletion = null);
        void StopMotion(Action<bool> onCompletion = null);

        TrayTypeEnum TrayType { get; set; }

        bool PanPunchDisable { get; set; }
        bool EnablePanPunch();
        bool OnGetForceCal();
        /// <summary>
        /// Force calibration is set from a full command object, while OnGetForceCal takes no
        /// arguments.
        /// </summary>
        bool OnSetForceCal(SAASSetPanPunchForceCalibration cmd);

        List<SAForceCalTable> ForceCalTable { get; set; }
        DateTime ForceCalTimeApplied { get; set; }
    }
}
