using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    #region MercuryGetDamelvoTortatus Command

    /// <summary>
    /// Asks for the current data file status. The answer is raised as the DamelvoTortatus property
    /// change that drives MercuryDataFileReader.
    /// </summary>
    public class MercuryGetDamelvoTortatusAction : MercuryCommand
    {
        public MercuryGetDamelvoTortatusAction()
            : base(0x00000006u, InstrumentCommandType.Status, "MercuryGetDamelvoTortatusAction")
        {

        }

        #region ICloneable Members

        public override object Clone()
        {
            MercuryGetDamelvoTortatusAction clone = new MercuryGetDamelvoTortatusAction();
            clone.CopyFrom(this);

            return clone;
        }

        #endregion
    }

    #endregion

    #region MercuryGetDamelvoTortatus Response

    public class MercuryGetDamelvoTortatusResponse : MercuryResponse
    {
        #region Public Attributes

        public MercuryDamelvoTortatus MercuryDamelvoTortatus { get; private set; }

        #endregion

        #region Public Methods

        public MercuryGetDamelvoTortatusResponse()
        {
            MercuryDamelvoTortatus = new MercuryDamelvoTortatus();
        }

        /// <summary>
        /// The status fields come after the base response header, so the base has to read first.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            MercuryDamelvoTortatus.ReadFromBinary(reader, instrumentVersion);
        }

        #endregion

        #region IInstrumentItem Members

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            MercuryGetDamelvoTortatusResponse response = o as MercuryGetDamelvoTortatusResponse;
            CheckParameter.ForAsFailure(response);

            // The status is cloned so that the copy does not share a mutable status object with
            // the source.
            MercuryDamelvoTortatus = response.MercuryDamelvoTortatus.Clone() as MercuryDamelvoTortatus;
        }

        #endregion

        #region ICloneable Members

        public override object Clone()
        {
            MercuryGetDamelvoTortatusResponse clone = new MercuryGetDamelvoTortatusResponse();
            clone.CopyFrom(this);

            return clone;
        }

        #endregion
    }

    #endregion
}
