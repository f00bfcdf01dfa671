/*
 * Holds the per-pan tare table reported by the device. ReadFromBinary reads the base status and
 * then up to 30 fixed-size records into TareItems, stopping at the end of the stream or on any
 * read error. CopyFrom replaces the list with a clone of the source list only when the source has
 * one.
 */
using System;
using System.Collections.Generic;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.InstrumentMercuryTypesSdt.Statuses
{
    /// <summary>
    /// Tare status of the transducer.
    /// </summary>
    public class SDTTransducerTareStatus : MercuryStatus
    {
        #region Data

        /// <summary>
        /// This list is null until ReadFromBinary or CopyFrom sets it, so readers must allow for
        /// null on a new instance.
        /// </summary>
        public List<MercuryTareStatusItem> TareItems { get; private set; }

        #endregion Data

        #region Constructor

        /// <summary>
        /// The constructor only passes this status type's numeric id and name to the base;
        /// TareItems is not created here.
        /// </summary>
        public SDTTransducerTareStatus() : base(50466819, "SDTTransducerTareStatus")
        {
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Reads the tare status items from the reader.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
        {
            // The base status data is consumed before the tare records that follow it.
            base.ReadFromBinary(reader, instrumentVersion);
            int i = 0; 
            // An exception anywhere in the loop is caught and ignored. TareItems keeps the records
            // completed before the error, and a partly read record is never added. For example,
            // two full records followed by 10 bytes yields two items.
            try
            {
                this.TareItems = new List<MercuryTareStatusItem>();
                // At most 30 records are read, even if the stream holds more.
                for (; i < 30; ++i)
                {
                    // The initializer's reads run in the order they are written, so each record is
                    // five uint32 values, a double tare and a final uint32: 32 bytes in all.
                    // Nonzero flag values map to true.
                    MercuryTareStatusItem item = new MercuryTareStatusItem
                                                     {
                                                         SelectForTare = reader.ReadUInt32() != 0,
                                                         PanType = (MercuryPanTypesEnum)(Enum.ToObject(typeof(MercuryPanTypesEnum), reader.ReadUInt32())),
                                                         SensorLocation = (MercurySensorLocation)(Enum.ToObject(typeof(MercurySensorLocation), reader.ReadUInt32())),
                                                         TrayLocation = reader.ReadUInt32(),
                                                         TareState = (MercuryTareState)(Enum.ToObject(typeof(MercuryTareState), reader.ReadUInt32())),
                                                         Tare = reader.ReadDouble(),
                                                         IsUsed = reader.ReadUInt32() != 0,
                                                     };
                    this.TareItems.Add(item);
                    // Check for end of stream since we don't know how many bytes have been read
                    if (reader.BaseStream.Position == reader.BaseStream.Length)
                    {
                        return;
                    }
                } 
            }
            catch(Exception )
            {
            }

                   

        }

        #endregion Public Methods

        #region Non-Public Methods

        public override string ToString()
        {
            return @"SDTTransducerTareStatus";
        }

        #endregion

        #region ICopyable

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTTransducerTareStatus origObject = o as SDTTransducerTareStatus;
            CheckParameter.ForAsFailure(origObject);

            
            // If the source has no list, this instance keeps the list it already had.
            if (origObject.TareItems != null)
            {                                
                // The new list comes from Clone() through an as cast, so if that result is not a
                // List<MercuryTareStatusItem>, TareItems becomes null.
                this.TareItems = origObject.TareItems.Clone() as List<MercuryTareStatusItem>;
            }
        }

        public override System.Object Clone()
        {
            SDTTransducerTareStatus clonedObject = new SDTTransducerTareStatus();
            clonedObject.CopyFrom(this);
            return clonedObject;
        }

        #endregion ICopyable

    } // end class SDTTransducerTareStatus

}
