/*
 * Decodes the stream of fixed-size gas-type records that follows the base response header into a
 * list of GartanorGasTypeRecord. ReadFromBinary loops until the stream position reaches its
 * length, so the record count comes from the stream size and not from a count field. CopyFrom and
 * Clone give a new list that holds the same record objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX
{
    public class GetGasTypeTableResponse : MercuryResponse
    {
        public GetGasTypeTableResponse()
        {
            GasTypeRecords = new List<GartanorGasTypeRecord>();
        }
        /// <summary>
        /// Get-only and created in the constructor; ReadFromBinary appends to whatever the list
        /// already holds.
        /// </summary>
        public List<GartanorGasTypeRecord> GasTypeRecords { get; }
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            //Read records until EOF
            try
            {
                // Each record is 122 bytes: a 4-byte id, six 8-byte doubles (48), a 50-byte name,
                // four 4-byte line flags (16) and a 4-byte behaviour code. If the stream ends
                // partway through a record, BinaryReader throws EndOfStreamException before Add,
                // so only complete records are kept.
                while (reader.BaseStream.Position != reader.BaseStream.Length)
                {
                    var id = reader.ReadInt32();
                    var tempMin = reader.ReadDouble();
                    var tempMax = reader.ReadDouble();
                    var pressMin = reader.ReadDouble();
                    var pressMax = reader.ReadDouble();
                    var flowMin = reader.ReadDouble();
                    var flowMax = reader.ReadDouble();
                    byte[] data = reader.ReadBytes(50);
                    var name = System.Text.Encoding.Default.GetString(data);
                    // Only trailing '\0' characters are removed, so a field holding "ABC" followed
                    // by 47 zero bytes yields "ABC".
                    name = name.TrimEnd('\0');
                    int[] linesSupported = new int[4];
                    linesSupported[0] = reader.ReadInt32();
                    linesSupported[1] = reader.ReadInt32();
                    linesSupported[2] = reader.ReadInt32();
                    linesSupported[3] = reader.ReadInt32();
                    int chemicalBehavior = reader.ReadInt32();
                    // Pressure limits are multiplied by 100000, so 1.5 becomes 150000. A line flag
                    // is true only for exactly 1, so 2 or -1 count as unsupported.
                    GasTypeRecords.Add(new GartanorGasTypeRecord()
                    {
                        Id = id,
                        TempMax = tempMax,
                        TempMin = tempMin,
                        PressureMax = pressMax * 100000,
                        PressureMin = pressMin * 100000,
                        FlowMax = flowMax,
                        FlowMin = flowMin,
                        Name = name,
                        IsGasLine1Supported = linesSupported[0] == 1 ? true : false,
                        IsGasLine2Supported = linesSupported[1] == 1 ? true : false,
                        IsGasLine3Supported = linesSupported[2] == 1 ? true : false,
                        IsGasLine4Supported = linesSupported[3] == 1 ? true : false,
                        ChemicalBehavior = chemicalBehavior

                    });
                }
            }
            catch (Exception)
            {
                // Rethrows with the original stack trace; records added before the failure stay in
                // GasTypeRecords.
                throw;
            }

        }

        #region Base Overrides

        public override string ToString()
        {
            return $"GetGasTypeTableResponse";
        }

        /// <summary>
        /// The entries of GasTypeRecords are copied into this instance's list.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as GetGasTypeTableResponse);
            var other = (GetGasTypeTableResponse)o;
            GasTypeRecords.Clear();
            // AddRange copies references, so the clone and the source share each
            // GartanorGasTypeRecord, and a field changed through one is seen through the other.
            GasTypeRecords.AddRange(other.GasTypeRecords);
        }
        public override object Clone()
        {
            var Clone = new GetGasTypeTableResponse();
            Clone.CopyFrom(this);
            return Clone;
        }

        #endregion


    }   //  End of class GetGasTypeTableResponse

}       //  End of namespace
