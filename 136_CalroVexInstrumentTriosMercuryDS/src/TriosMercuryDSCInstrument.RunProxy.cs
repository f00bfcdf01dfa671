/*
 * Translates run-time commands for a DSC instrument into writes on its hardware nodes: the
 * autosampler, the _cortex node, the GDM node and the FEP node. Each method either sets one
 * property or calls one method on a node, and reports through its bool result whether the command
 * was issued. Lid, event and cooler commands return false without acting when their node is null.
 * The standby-temperature methods instead catch any exception and return false.
 * SetStandbyTemperature stores a value on the FEP node, and GoToStandbyTemperature calls
 * GotoStandby on that same node.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Mercury.General;
using CalroVex.Utils;
using CalroVex.Utils.PyThunk.Units;
using CalroVex.Common.RenmeDor.PyThunk.Units;
using CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryDsc.Nodes;

namespace CalroVex.InstrumentTriosMercuryDSC
{
    /// <summary>
    /// The DSC instrument.
    /// </summary>
    /// <seealso cref="CalroVex.Mercury.General.TriosMercuryCommonInstrument" />
    /// <seealso cref="CalroVex.Utils.IToolWindowProvider" />
    /// <seealso cref="CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrumentDataImportSupport" />
    /// <seealso cref="CalroVex.Common.TAUtils.PyThunk.EnvironmentSettings.IHasAutoPilotEnvironmentSettings" />
    /// <seealso cref="CalroVex.Common.ResultsHandler.InstrumentGeneral.IInstrumentSupportsConnectedBalance" />
    /// <seealso cref="CalroVex.CommonComponents.Analysis.IDataSupportsIntelligentAnalysis" />
    public partial class TriosMercuryDSCInstrument : TriosMercuryCommonInstrument,
        IToolWindowProvider,
        IInstrumentDataImportSupport,
        IHasAutoPilotEnvironmentSettings,
        CalroVex.Common.ResultsHandler.InstrumentGeneral.IInstrumentSupportsConnectedBalance,
        CalroVex.CommonComponents.Analysis.IDataSupportsIntelligentAnalysis
    {
        /// <summary>
        /// The run proxy of a DSC instrument.
        /// </summary>
        public interface IMercuryDSCInstrRunProxy : Common.ResultsHandler.InstrumentGeneral.IMercuryInstrRunProxy
        {
        }

        /// <summary>
        /// Shared implementation of cooler, gas, etc functions.
        /// </summary>
        public partial class MercuryDSCInstrRunProxy : MercuryInstrRunProxy, IMercuryDSCInstrRunProxy
        {
            /// <summary>
            /// Closes the lid.
            /// </summary>
            public override bool CloseLid()
            {
                // With no autosampler node the command cannot be sent, so false is returned
                // instead of throwing.
                if (null == _autosampler)
                    return false;

                // True means the close command was written to LidStatus, not that the lid has
                // finished closing.
                _autosampler.LidStatus = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryMoveLidState.MoveLidCloseCMD;
                return true;
            }

            public override bool EventOneOn()
            {
                if (null == _cortex)
                    return false;

                // Event 1 and event 2 are separate flags on the _cortex node. Each On/Off pair
                // writes true or false to the same property, so repeating a call leaves the state
                // unchanged.
                _cortex.Event1On = true;
                return true;
            }


            public override bool EventOneOff()
            {
                if (null == _cortex)
                    return false;

                _cortex.Event1On = false;
                return true;
            }

            public override bool EventTwoOn()
            {
                if (null == _cortex)
                    return false;

                _cortex.Event2On = true;
                return true;
            }

            public override bool EventTwoOff()
            {
                if (null == _cortex)
                    return false;

                _cortex.Event2On = false;
                return true;
            }

            /// <summary>
            /// The air-cool solenoid is on the GDM node of the common instrument, reached by
            /// casting _iinstrument. The result is true once the write completes.
            /// </summary>
            public override bool AirCoolOn()
            {
                (_iinstrument as TriosMercuryCommonInstrument).TheMercuryInstrument.GDM.AirCool = CalroVex.Thermal.Mercury.InstrumentSupport.MercurySolenoidState.On;
                return true;
            }

            public override bool AirCoolOff()
            {
                (_iinstrument as TriosMercuryCommonInstrument).TheMercuryInstrument.GDM.AirCool = CalroVex.Thermal.Mercury.InstrumentSupport.MercurySolenoidState.Off;
                return true;
            }

            public override bool SetCoolerOn()
            {
                if (null == _cortex)
                    return false;

                // SetCoolerOff writes false to this same CoolerOn flag, so the pair only toggles
                // one property.
                _cortex.CoolerOn = true;
                return true;
            }

            public override bool SetCoolerOff()
            {
                if (null == _cortex)
                    return false;

                _cortex.CoolerOn = false;
                return true;
            }

            public override bool SetStandbyTemperature(double temperature, TemperatureUnits units)
            {
                try
                {
                    // The as-cast yields null if FEP is not a DSCFEPNode. The
                    // NullReferenceException on the next line is then caught and reported as
                    // false.
                    DSCFEPNode fep = (_iinstrument as TriosMercuryCommonInstrument).TheMercuryInstrument.FEP as DSCFEPNode;
                    // The value is converted from the caller's units to the internal unit, then
                    // narrowed to float, which is the type the node stores.
                    fep.StandbyTemperature = (float)UnitsHandlerBase.ToInternal(temperature, units);
                    return true;
                }
                catch (Exception)
                {
                    // Any failure, including a failure in the unit conversion, becomes false
                    // rather than an exception.
                    return false;
                }
            }

            public bool GoToStandbyTemperature()
            {
                try
                {
                    DSCFEPNode fep = (_iinstrument as TriosMercuryCommonInstrument).TheMercuryInstrument.FEP as DSCFEPNode;
                    // This triggers the move on the same FEP node that SetStandbyTemperature
                    // writes to, using the same cast and error handling.
                    fep.GotoStandby();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
    }
}
