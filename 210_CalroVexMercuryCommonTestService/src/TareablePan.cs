/*
 * Extends a thermal pan with a tare state, a flag marking the pan as selected for taring, and a
 * tare value. Property setters raise change notifications only when a value actually differs. Fast
 * serialization frames the content through write and read helpers given a type id and version,
 * writing the base pan first and then the three fields in a fixed order that reading must mirror.
 * Clone and CopyFrom copy base and tare data while holding a lock on the pan's Key.
 */
#region Using Directives

using CalroVex.CommonComponents.General;
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

#endregion

namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// Container class representing Pan information potentially used for Pan Tare
    /// </summary>
    [SuppressMessage("Microsoft.StyleCop.CSharp.LayoutRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "These only need to be consistent in this class")]
    public class TareablePan : ThermalPan, ITareablePan
    {
        #region Fields

        private MercuryTareState _tareState;
        private bool _selectedForTare;
        private double _tare;

        #endregion

        #region Constructors

        /// <summary>
        /// The float tare is widened to double when stored; the base pan gets zero for its two
        /// trailing numeric arguments.
        /// </summary>
        public TareablePan(int panNumber, MercuryPanTypesEnum panType, MercurySensorLocation sensorPosition, MercuryTareState tareState, bool selectedForTare, float tare)
            :base(panNumber, panType, sensorPosition, 0.0, 0.0)
        {
            TareState = tareState;
            SelectedForTare = selectedForTare;
            Tare = tare;
        }

        public TareablePan(int panNumber, MercuryPanTypesEnum panType, MercurySensorLocation sensorPosition)
            :base(panNumber, panType, sensorPosition, 0.0, 0.0)
        {
            TareState = MercuryTareState.NoTare;
            SelectedForTare = false;
            Tare = 0d;
        }

        /// <summary>
        /// FastRead's result is discarded; when the header read returns false, no content is read
        /// and the fields keep their defaults.
        /// </summary>
        public TareablePan(BinaryReader reader)
        {
            FastRead(reader, null, null);
        }

        public TareablePan()
        {
        }

        #endregion

        #region Properties

        public MercuryTareState TareState
        {
            get { return _tareState; }
            set
            {
                if (_tareState == value)
                    return;
                _tareState = value;
                OnPropertyChanged("TareState");
            }
        }

        public bool SelectedForTare
        {
            get { return _selectedForTare; }
            set
            {
                if (_selectedForTare == value)
                    return;
                _selectedForTare = value;
                OnPropertyChanged("SelectedForTare");
            }
        }

        public double Tare
        {
            get { return _tare; }
            set
            {
                // object.Equals on boxed doubles treats NaN as equal to NaN, so setting NaN twice
                // raises only one notification.
                if (Equals(_tare, value))
                    return;
                _tare = value;
                OnPropertyChanged("Tare");
            }
        }

        /// <summary>
        /// Handed to both serialization helpers together with Version to identify this type's data.
        /// </summary>
        private short ObjectTypeId
        {
            get { return 13648; }
        }

        private byte Version
        {
            get { return 1; }
        }

        #endregion

        #region FastSerialization

        public override void FastWrite(BinaryWriter writer, object o)
        {
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
            helper.PreWrite();
            // Content is written between PreWrite and PostWrite so the helper frames it.
            FastWriteContent(writer, o);
            helper.PostWrite();
        }

        private void FastWriteContent(BinaryWriter writer, object o)
        {
            // Order is base pan, selection flag, state as Int32, then tare as double;
            // FastReadContent reads in exactly this order, so any change must be made in both.
            base.FastWrite(writer, o);
            writer.Write(SelectedForTare);
            writer.Write((int)TareState);
            writer.Write(Tare);
        }

        public override bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisObjectVersion;
            int objectLength;
            // PreRead yields the stored version and length; when it returns false, the content and
            // PostRead are skipped.
            bool bRead = helper.PreRead(out thisObjectVersion, out objectLength);
            if (bRead)
            {
                FastReadContent(reader, log, thisObjectVersion, o);
                helper.PostRead();
            }
            return bRead;
        }

        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            base.FastRead(reader, log, o);
            // Assigned through the fields, so reading raises no property-change notifications.
            _selectedForTare = reader.ReadBoolean();
            _tareState = (MercuryTareState)reader.ReadInt32();
            _tare = reader.ReadDouble();
        }

        #endregion

        #region IDeepCopyable<TestTarePan> Members

        /// <summary>
        /// Deep-copy clone.
        /// </summary>
        /// <returns>A new instance</returns>
        public override object Clone()
        {
            lock (Key)
            {
                // The parameterless constructor leaves every field at its default; CopyFrom fills
                // the base and tare data.
                TareablePan result = new TareablePan();
                result.CopyFrom(this);
                return result;
            }
        }

        /// <summary>
        /// Deep-copy clone.
        /// </summary>
        /// <param name="o">Source object to be copied from</param>
        public override void CopyFrom(object o)
        {
            lock (Key)
            {
                // Base data is copied before the null and type checks run.
                base.CopyFrom(o);

                CheckParameter.ForNull(o);
                TareablePan obj = o as TareablePan;
                CheckParameter.ForAsFailure(obj);

                // Going through the setters raises a notification for each field whose value
                // differs.
                SelectedForTare = obj.SelectedForTare;
                TareState = obj.TareState;
                Tare = obj.Tare;
            }
        }

        #endregion

        #region String Conversions

        /// <summary>
        /// String conversion method.
        /// </summary>
        /// <returns>String with formatted contents, useful for testing.</returns>
        public override string ToString()
        {
            // Appends the tare fields to the base pan's text.
            return string.Format("{0} Tare State: {1} SelectForTare: {2} Tare: {3}", base.ToString(), TareState, SelectedForTare, Tare);
        }

        #endregion
    }
}
