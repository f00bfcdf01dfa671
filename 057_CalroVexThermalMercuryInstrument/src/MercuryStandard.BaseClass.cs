using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    ///     Base class for Mercury standards. (calibration materials)
    /// </summary>
    public class MercuryStandard : InstrumentItemBase, IInstrumentItemWritable, INotifyPropertyChanged
    {
        /// <summary>
        /// Lock object for Clone and CopyFrom. It is per instance, so it serializes only calls made
        /// on this same object.
        /// </summary>
        protected object Key = new object();
        /// <summary>
        ///     Gets or sets the type of the standard.
        /// </summary>
        public MercuryStandardType StandardType { get; set; }

        /// <summary>
        ///     Gets the standard's enum value.
        /// </summary>
        public DefaultStandardsEnum Standard { get; set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="MercuryStandard" /> class.
        /// </summary>
        public MercuryStandard() : base(0)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="MercuryStandard" /> class.
        /// </summary>
        /// <param name="standard">The standard.</param>
        /// <param name="userName">Name of the user.</param>
        public MercuryStandard(DefaultStandardsEnum standard, string userName) : base(0)
        {
            Standard = standard;
            // UserName is inherited; this constructor is the only place here that sets it together
            // with Standard.
            UserName = userName;
        }

        #region IWritable Members

        /// <summary>
        ///     Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="context">The context.</param>
        /// <param name="entityIdToUse">The entity identifier to use.</param>
        /// <param name="elementKeyword">The element keyword.</param>
        /// <returns></returns>
        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            Write((IInstrumentItemWritable)this, writer, entityId);

            // Each enum is written with both its own type and its legacy type, so the integer
            // value must mean the same thing in both enums.
            writer.WriteEnumField(entityId, Fields.MercuryStandardType,typeof(MercuryStandardType),typeof(CalroVex.Common.LegacyTriFileFormat.MercuryStandardType), (int)StandardType, TargetFormatFlags.TxtSummary | TargetFormatFlags.Tri);
            writer.WriteEnumField(entityId, Fields.MercuryDefaultStandard, typeof(DefaultStandardsEnum), typeof(CalroVex.Common.LegacyTriFileFormat.StandardMaterialType),(int)Standard, TargetFormatFlags.TxtSummary | TargetFormatFlags.Tri);
            // A null UserName is replaced with an empty string before writing, so writing changes
            // the object's own state.
            if (UserName == null)
            {
                UserName = "";
            }
            writer.WriteField(entityId, Fields.UserName, UserName, TargetFormatFlags.TxtSummary | TargetFormatFlags.Tri);
            return entityId;
        }

        #endregion

        #region IInstrumentItem Members
        /// <summary>
        ///     Writes to binary.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="instrumentVersion"></param>
        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            WriteToBinaryUsingIWriter((IInstrumentItemWritable)this, writer, instrumentVersion);
        }

        /// <summary>
        ///     Reads from binary.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="instrumentVersion"></param>
        public virtual void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The order of the reads must match the binary layout: base fields, then standard
            // type, then standard, then user name, each enum as an Int32.
            ReadFromBinary((IMercuryVersionable)this, reader);

            StandardType = (MercuryStandardType)reader.ReadInt32();
            Standard = (DefaultStandardsEnum)reader.ReadInt32();
            // BinaryReader.ReadString expects a length-prefixed string.
            UserName = reader.ReadString();
        }

        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the property changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Reads the handler once, so an unsubscribe on another thread between the check and
            // the call cannot cause a null call. No setter in this class raises this event.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        /// <summary>
        /// Copies from input standard to the propriety standard
        /// </summary>
        /// <param name="inputStandard">The input standard.</param>
        public virtual void CopySelectedProperties(MercuryStandard inputStandard)
        {

        }
        #region ICloneable Members

        /// <summary>
        ///     Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        ///     A new object that is a copy of this instance.
        /// </returns>
        public override object Clone()
        {
            lock (Key)
            {
                // A derived instance is cloned as a plain MercuryStandard, so derived state is
                // dropped.
                var clone = new MercuryStandard();

                clone.CopyFrom(this);

                return clone;
            }
        }
        #endregion ICloneable Members

        #region IDeepCopyableFrom Members

        /// <summary>
        ///     Copies from.
        /// </summary>
        /// <param name="o">The o.</param>
        public override void CopyFrom(object o)
        {
            lock (Key)
            {
                // The base copy runs before the null and type checks, so base fields may already
                // be copied when the argument is rejected.
                base.CopyFrom(o);

                CheckParameter.ForNull(o);

                var standard = o as MercuryStandard;

                CheckParameter.ForAsFailure(standard);

                // UserName is not set here; it is copied only if the base CopyFrom copies it.
                StandardType = standard.StandardType;
                Standard = standard.Standard;
            }
        }
        #endregion IDeepCopyableFrom Members
    }
}
