/*
 * Builds LcdSignal slots that show a known scalar through a fixed instrument TocDef instead of a
 * value slot. SignalAliasDictionary holds seven scalar-to-TocDef pairs. HasAlias checks that
 * table, and BuildAlias turns one entry into an LcdSignal with display name, units and scale, and
 * with AliasFlag set.
 */
using System;
using System.Collections.Generic;

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
namespace CalroVex.CommonComponents.InstrumentAresG2.Realtime
{
    internal static class SignalAliasDictionary
    {
        // Static AliasList. Matching Guids
        //
        internal static Dictionary<Guid, TocDef> AliasDict = new Dictionary<Guid, TocDef> {
            { TartScalarIds.CntrlXducerNormalMeaseG,    TocDef.TdTemCntrNormTmpr    },
            { TartScalarIds.TempCntrlSampleTempG,       TocDef.TdG15Temper          },
            { TartScalarIds.TempCntrlSetPtTempG,        TocDef.TdG15TmprSetPt       },
            { RheologyScalarIds.ControlGap,             TocDef.TdForceGap           },
            { TartScalarIds.CntrlMotorRSACurrPosG,      TocDef.TdCurrentPosition    },
            { TartScalarIds.DynForceMagData,            TocDef.TdTorque             },
            { TartScalarIds.DynDispMagData,             TocDef.TdPhaseAngle         }
        };
    }

    internal class LcdSignalAliasFactory
    {
        internal static bool HasAlias( Guid id)
        {
            return SignalAliasDictionary.AliasDict.ContainsKey( id);
        }

        /// <summary>
        /// Call this only for ids that HasAlias accepts, since the dictionary indexer throws
        /// KeyNotFoundException for any other id. Scale starts as the display value of 1 with
        /// offset 0, then is multiplied by TweakScaling's factor for td on an NGDMA instrument.
        /// </summary>
        internal static LcdSignal BuildAlias( int index, Guid id)
        {
            Variable var = VariablesManager.Instance.FindVariable( id);
            IVariablePreferences prefs = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
            string nameStr = var.GetCurrentName( prefs);

            string unitsStr = var.GetCurrentUnits( prefs);
            TocDef td = SignalAliasDictionary.AliasDict[ id];

            double scale = var.ConvertToDisplay( 1d, prefs);
            double offset = 0d;

            // Tweak the scale and offset to match the hardware synch slot needs
            //
            double tscale = AresScaling.TweakScaling( td, 1.0, InstrumentType.NGDMA);
            scale *= tscale;
            overrideSlopeOffset( prefs, td, ref scale, ref offset);

            // This constructor sets TdId to td, so PushDefinition sends td as the object id and
            // pushes no value for the slot.
            LcdSignal signal = new LcdSignal( index, td, nameStr, unitsStr, scale, offset);
            signal.AliasFlag = true;
            return signal;
        }

        private static void overrideSlopeOffset( IVariablePreferences prefs, TocDef td, 
                                                 ref double scale, ref double offset)
        {
            if(( td == TocDef.TdG15Temper) || ( td == TocDef.TdG15TmprSetPt)) {
                string converterType = "Temperature";
                string unitPref = prefs.Find( converterType);
            }
        }
    }
}
