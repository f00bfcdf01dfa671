/*
 * Defines the status command that asks the instrument for its data file status, and the matching
 * response type. The response's ReadFromBinary reads the base response fields and then a
 * MercuryDataFileStatus from the same stream. Its CopyFrom stores a clone of the source's status
 * object rather than the original reference.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    #region MercuryGetDataFileStatus Command

    public class MercuryGetDataFileStatusAction : MercuryCommand
    {
        public MercuryGetDataFileStatusAction()
            : base(0x00000006u, InstrumentCommandType.Status, "MercuryGetDataFileStatusAction")
        {

        }

        #region ICloneable Members

        /// <summary>
        /// The command has no fields of its own, so CopyFrom on a fresh instance copies everything
        /// Clone needs.
        /// </summary>
        public override object Clone()
        {
            MercuryGetDataFileStatusAction clone = new MercuryGetDataFileStatusAction();
            clone.CopyFrom(this);

            return clone;
        }

        #endregion
    }

    #endregion

    #region MercuryGetDataFileStatus Response

    public class MercuryGetDataFileStatusResponse : MercuryResponse
    {
        #region Public Attributes

        public MercuryDataFileStatus MercuryDataFileStatus { get; private set; }

        #endregion

        #region Public Methods

        public MercuryGetDataFileStatusResponse()
        {
            // Created up front so ReadFromBinary can fill the status in place.
            MercuryDataFileStatus = new MercuryDataFileStatus();
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // The status is read right after the base fields, in that order, from the same reader.
            MercuryDataFileStatus.ReadFromBinary(reader, instrumentVersion);
        }

        #endregion

        #region IInstrumentItem Members

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            MercuryGetDataFileStatusResponse response = o as MercuryGetDataFileStatusResponse;
            CheckParameter.ForAsFailure(response);

            MercuryDataFileStatus = response.MercuryDataFileStatus.Clone() as MercuryDataFileStatus;
        }

        #endregion

        #region ICloneable Members

        public override object Clone()
        {
            MercuryGetDataFileStatusResponse clone = new MercuryGetDataFileStatusResponse();
            clone.CopyFrom(this);

            return clone;
        }

        #endregion
    }

    #endregion
}
