/*
 * Decodes a service status record made of a sequence number followed by four motor position
 * entries, and copies or clones it as a MercuryStatus. ReadFromBinary builds the motor list,
 * CopyFrom takes over another instance's values, and Clone creates a new instance and fills it
 * through CopyFrom.
 */
using System;
using System.Collections.Generic;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Statuses
{
    public class DscASamplerServiceStatus : MercuryStatus
    {
        #region Properties
        public UInt32 SequenceNumber { get; set; }
        /// <summary>
        /// Starts as an empty list, so readers see no motors rather than null before the first
        /// ReadFromBinary or CopyFrom.
        /// </summary>
        public List<MotorPositionStatus> MotorPositions { get; set; } = new List<MotorPositionStatus>();
        #endregion

        #region Constructors

        /// <summary>
        /// Hands the MercuryStatus base a fixed numeric identifier and this type's name.
        /// </summary>
        public DscASamplerServiceStatus() : base( 0x01022002u, "DscASamplerServiceStatus" ) { }
        #endregion

        #region MercuryStatus Implementation

        /// <summary>
        /// Each MotorPositionStatus reads its own fields from the reader, so the motors must be
        /// read in this fixed order: Y, X, Grip, Z.
        /// </summary>
        public override void ReadFromBinary( BinaryReader reader, Int32 instrumentVersion )
        {
            this.SequenceNumber = reader.ReadUInt32();
            // Entries go into a local list that replaces MotorPositions only after all four are
            // read, so a read that throws part way leaves the previous list in place, though
            // SequenceNumber has already changed.
            List<MotorPositionStatus> motorPositions = new List<MotorPositionStatus>();
            motorPositions.Add( new MotorPositionStatus( MotorSelection.Y, reader ) );
            motorPositions.Add( new MotorPositionStatus( MotorSelection.X, reader ) );
            motorPositions.Add( new MotorPositionStatus( MotorSelection.Grip, reader ) );
            motorPositions.Add( new MotorPositionStatus( MotorSelection.Z, reader ) );

            this.MotorPositions = motorPositions;
        }

        public override string ToString()
        {
            // Returns only the type name; neither the sequence number nor the motor positions
            // appear.
            return "DscASamplerServiceStatus";
        }

        public override void CopyFrom( object o )
        {
            base.CopyFrom( o );
            CheckParameter.ForNull( o );
            DscASamplerServiceStatus rhs = o as DscASamplerServiceStatus;
            CheckParameter.ForAsFailure( rhs );
            // Builds a new list holding the same MotorPositionStatus objects, so the two statuses
            // share those items; SequenceNumber is copied by value.
            this.SequenceNumber = rhs.SequenceNumber;
            this.MotorPositions = new List<MotorPositionStatus>( rhs.MotorPositions );
        }

        public override object Clone()
        {
            DscASamplerServiceStatus copy = new DscASamplerServiceStatus();
            // Through CopyFrom the clone gets its own list, but its entries are the same
            // MotorPositionStatus objects as this instance's.
            copy.CopyFrom( this );
            return copy;
        }
        #endregion
    }
}
