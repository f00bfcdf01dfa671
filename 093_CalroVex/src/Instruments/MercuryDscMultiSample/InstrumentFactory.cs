/*
 * Builds and connects the multi-sample DSC instrument object for an access record whose type
 * string matches one of the accepted names. CreateInstrument only filters on the type text,
 * upper-casing both sides. It hands every match to CreateAndConnect, which constructs the
 * instrument with its UI and applies the connection rules before returning it.
 */
using System;

using CalroVex;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.AppCommonContainer;
using CalroVex.General;
using CalroVex.InstrumentTriosMercuryDSCMultiSample;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CalroVex.Mercury.DSCMultiSampleUI;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.XmlRpc;

namespace CalroVex.Instruments.MercuryDscMultiSample {
    public class InstrumentFactory : IInstrumentFactory {
        private IInstrument CreateAndConnect(INST_ACCESS instAccess) {
            var inst = new TriosMercuryDSCMultiSampleInstrument(new InstrumentDSCMultiSampleUI(), instAccess);
            // An instrument that is already connected on construction skips every check below and
            // is returned as is.
            if (!inst.TheMercuryInstrument.IsConnected) {
                // When online, a failed Connect throws, and a successful one requires any user
                // above Basic level to hold the master connection. When offline, neither branch
                // fires, so an unconnected instrument is returned.
                if (!inst.Connect() && !instAccess.offline)
                    throw new Exception(Resources.InstrumentConnectionError);
                else if (!instAccess.offline && inst.UserLevel != UserLevels.Basic && inst.TheMercuryInstrument.ConnectedAs != (CalroVex.MercuryDeviceSupport.ConnectAs)CalroVex.MercuryDeviceSupport.ConnectAs.Master) {
                    // The non-master connection is closed before throwing, so the failed call does
                    // not keep it.
                    inst.TheMercuryInstrument.Disconnect();
                    throw new Exception("A MASTER CONNECTION ALREADY EXISTS!");
                }
            }
            return inst;
        }

        #region IInstrumentFactory Members
        /// <summary>
        /// Matching ignores case because both sides are upper-cased. A null type string throws
        /// NullReferenceException from ToUpper before any comparison.
        /// </summary>
        public IInstrument CreateInstrument(INST_ACCESS instAccess) {
            //Make sure this is a valid instrument instance
            if ((string.CompareOrdinal(InstrumentType.DSC2500M.ToString().ToUpper(), instAccess.type.ToUpper()) == 0) ||
                (string.CompareOrdinal(InstrumentType.TRIOSMercuryDSC.ToString().ToUpper(), instAccess.type.ToUpper()) == 0) ||
                (string.CompareOrdinal(InstrumentType.TriosDSCHPDSC300MultiSample.ToString().ToUpper(), instAccess.type.ToUpper()) == 0) ||
                (string.CompareOrdinal(InstrumentType.TRIOSMercuryDSCMultiSample.ToString().ToUpper(), instAccess.type.ToUpper()) == 0))
                return CreateAndConnect(instAccess);
            else if (instAccess.type.ToUpper() == "DSC2500M" || instAccess.type.ToUpper() == "X3DSC" || instAccess.type.ToUpper() == "X3 DSC" || instAccess.type.ToUpper() == "DSC250M" || instAccess.type.ToUpper() == "DSC25M" || instAccess.type.ToUpper() == "MERCURYDSCMULTISAMPLE")
                return CreateAndConnect(instAccess);
            // This is reached only when no accepted name matched. The message joins the instrument
            // label with the upper-cased requested type.
            throw new Exception(String.Format("{0}: {1}", Resources.X3DSC, String.Format(Resources.CouldNotCreateInstrumentOfType, instAccess.type.ToUpper())));
        }
        #endregion
    }
}
