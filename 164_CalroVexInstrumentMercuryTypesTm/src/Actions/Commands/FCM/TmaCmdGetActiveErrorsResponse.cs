/*
 * Parses the reply to the active-errors request into a list of syslog notification statuses. After
 * the base data, the rest of the stream is split into length-prefixed records. Each record is
 * decoded by a status object built with the constructor's instrument. Clones keep that instrument
 * and take their list from the source.
 */
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;


namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FCM
{
    public class TmaCmdGetActiveErrorsResponse : MercuryResponse
    {
        public TmaCmdGetActiveErrorsResponse(IMercuryInstrument instrument)
        {
            _instrument = instrument;
            Errors = new List<MercurySyslogNotificationStatus>();
        }

        /// <summary>
        /// Passed to each parsed status and to clones.
        /// </summary>
        IMercuryInstrument _instrument;

        public List<MercurySyslogNotificationStatus> Errors { get; private set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // An empty stream leaves the list empty; otherwise the loop below reads at least one
            // record.
            if (reader.BaseStream.Length == 0)
                return;


            do
            {
                // The length counts its own four bytes. A value of 20 leaves a 16-byte body, so
                // the outer stream moves 20 bytes for the record.
                uint mlen = reader.ReadUInt32();
                BinaryReader mreader = new BinaryReader(new MemoryStream(reader.ReadBytes((int)mlen - 4)));
                MercurySyslogNotificationStatus stat =
                    new MercurySyslogNotificationStatus(_instrument);
                stat.ReadFromBinary(mreader, instrumentVersion);
                Errors.Add(stat);

            } while (reader.BaseStream.Position  < reader.BaseStream.Length);
        } // End ReadFromBinary method


        public override string ToString()
        {
            return "";
        }


        public override void CopyFrom(object o)
        {


            base.CopyFrom(o); // Call base class CopyFrom


            CheckParameter.ForNull(o);


            TmaCmdGetActiveErrorsResponse resSource = o as TmaCmdGetActiveErrorsResponse;


            CheckParameter.ForAsFailure(resSource);


            Errors.Clear();

            Errors = resSource.Errors.Clone() as List<MercurySyslogNotificationStatus>;
        }


        public override object Clone()
        {

            TmaCmdGetActiveErrorsResponse resNew = new TmaCmdGetActiveErrorsResponse(_instrument);


            resNew.CopyFrom(this);


            return resNew;

        } // End Clone method
    }
}
