using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

using CalroVex.Common.RenmeDor;


using Guid = System.Guid;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.InstrumentAres;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// Base class for stage control (such as axial force and gap)
    /// </summary>
    public class StageControlBase : InstrControlBase, IStageControl
    {
        #region fields

        /// <summary>
        /// contains the scalarIDs that are specific to the tension control
        /// </summary>
        protected static readonly Guid[] scalarIDS =
        new System.Guid[] {
            TartScalarIds.GapPanelStatus,
            TartScalarIds.GapPanelSubStatus,
            RheologyScalarIds.ControlCommandedGap,
            RheologyScalarIds.ControlAxialForce,
            RheologyScalarIds.ControlAxialSensitivity,
            RheologyScalarIds.ControlMaxForce,
            RheologyScalarIds.ControlGapMaxChangesUp,
            RheologyScalarIds.ControlGapMinChangesDown,
            TartScalarIds.ControlGapStart,
            TartScalarIds.ControlGapEnd,
            TartScalarIds.ControlGapRate,
            TartScalarIds.ControlGapForceCmd,
            TartScalarIds.ControlGapForceRate,
              TartScalarIds.ControlGapMaxRate,
              TartScalarIds.ControlGapMaxForce,
              TartScalarIds.ControlGapLoadTime,
              TartScalarIds.ControlGapTimeMaxForce,
              TartScalarIds.ControlGapMaxTime,
              TartScalarIds.ControlGapHenckyRate,
            TartScalarIds.ControlGapCloseDistance,
            TartScalarIds.ControlGapTrimDistance
        };

        /// <summary>
        /// These IDs are stored as integers, unlike scalarIDS, which are stored as doubles; an ID
        /// must sit in the list that matches its storage type.
        /// </summary>
        protected static readonly Guid[] scalarIntIDS =
        new System.Guid[] {
            RheologyScalarIds.ControlGapState,
            RheologyScalarIds.ControlGapMode,
            RheologyScalarIds.ControlGapSetInitial,   // 1 indicates gap is set initially to 1.0 mm
            RheologyScalarIds.ControlGapForce,
            RheologyScalarIds.ControlGapReturnState,
            TartScalarIds.ControlGapCloseMode
        };

        /// <summary>
        /// Persisted subset; status, state, start, end and gap values are left out, so they are not
        /// saved.
        /// </summary>
        protected static readonly Guid[] saveScalarIds =
        new System.Guid[] {
            RheologyScalarIds.ControlCommandedGap,
            RheologyScalarIds.ControlAxialForce,
            RheologyScalarIds.ControlAxialSensitivity,
            RheologyScalarIds.ControlMaxForce,
            RheologyScalarIds.ControlGapMaxChangesUp,
            RheologyScalarIds.ControlGapMinChangesDown,
            RheologyScalarIds.ControlGapMode,
            RheologyScalarIds.ControlGapSetInitial,   // 1 indicates gap is set initially to 1.0 mm
            RheologyScalarIds.ControlGapForce,
            RheologyScalarIds.ControlGapReturnState,
            TartScalarIds.ControlGapRate,
            TartScalarIds.ControlGapForceCmd,
            TartScalarIds.ControlGapForceRate,
              TartScalarIds.ControlGapMaxRate,
              TartScalarIds.ControlGapMaxForce,
              TartScalarIds.ControlGapLoadTime,
              TartScalarIds.ControlGapTimeMaxForce,
              TartScalarIds.ControlGapMaxTime,
              TartScalarIds.ControlGapCloseDistance,
              TartScalarIds.ControlGapTrimDistance,
              TartScalarIds.ControlGapHenckyRate,
              TartScalarIds.ControlGapCloseMode
        };
        /// <summary>
        /// Error bits
        /// </summary>
        protected uint stageErrorBits;
        /// <summary> 
        /// Command value
        /// </summary>
        protected StageCommand stageCmd;
        #endregion

        #region ctor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="instr"></param>
        public StageControlBase(IInstrument instr)
            : base(instr, StageBucketGuid)
        {


        }

        #endregion
        /// <summary>
        /// Identifies the data bucket passed to the base constructor; all scalars of this class
        /// live in that bucket.
        /// </summary>
        public static Guid StageBucketGuid =new Guid("315E301E-FA60-4828-BEBC-C786CE3DE2A6");
        /// <summary>
        /// Initializes control scalars from the ScalarManager
        /// in LocalDataBucket.  Called by constructor.
        /// </summary>
        protected override void initScalars()
        {
            // Each scalar ID is registered globally only once, then added to this bucket, so
            // several instances can share the registration.
            base.initScalars();
            // Initialize scalars for the physical properties
            foreach (Guid ScalarID in scalarIDS)
            {
                if (!(ScalarManager2.Instance.Contains(ScalarID)))
                    ScalarManager2.Instance.Append(ScalarID, ValueStorageType.Double);
                this.Bucket.Add(new Scalar(ScalarID));
                }
                foreach (Guid ScalarID in scalarIntIDS)
                {
                if (!(ScalarManager2.Instance.Contains(ScalarID)))
                    ScalarManager2.Instance.Append(ScalarID, ValueStorageType.Int);
                    this.Bucket.Add(new Scalar(ScalarID));
                }
            // since this won't be changed by Instrument Control, set it here
            this.DistMaxDn = this.DistMaxUp = 0.002;
            this.ForceWindowSet = 0.1;
            this.CommandGap = 0.002;
            this.GapForceDirection = GapForceDirType.Compression;
            ((SuperValue)this.Bucket[RheologyScalarIds.ControlGapSetInitial]).SetValue(true);
        }

        public override List<Guid> SaveScalarSet
        {
            get
            {
                // Extends the list returned by the base class with this class's persisted IDs.
                List<Guid> ret = base.SaveScalarSet;
                ret.AddRange(saveScalarIds);
                return ret;
            }
        }

         /// <summary>
        /// Tell the instrument (IS2) to do the specified command
        /// If StageCommand is polar and boolean parameter indicates
        /// what polarity command to send.  If false, the other polarity
        /// stage command to instrument
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public virtual bool DoCmd(StageCommand cmd)
        {
            // The base class sends no command and always reports failure; derived classes supply
            // the instrument call.
            return false;
        }

        /// <summary>
        /// Tell the instrument (IS2) to do the specified command
        /// If StageCommand is polar and boolean parameter indicates
        /// what polarity command to send.  If false, the other polarity
        /// stage command to instrument
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public virtual bool DoCmd(StageCommand cmd, bool bCmd)
        {
            return false;
        }

        #region subclass ICommandControl properties
        /// <summary>This is the ARES Gap Position Value of the Clamps, in m.</summary>
        /// <exception cref="System.ArgumentException"/>
        public double CurrentGap
        {
            get
            {
                return ((SuperValue)this.Bucket[RheologyScalarIds.ControlGap]).GetDouble();
            }
        }
        /// <summary>This is the the measured Axial Force of the clamps, in N.</summary>
        /// <exception cref="System.ArgumentException"/>
        public double CurrentForce
        {
            get
            {
                return ((SuperValue)this.Bucket[RheologyScalarIds.ControlForce]).GetDouble();
            }
        }

        /// <summary>This is the Clamps Control State. See also *.StageError.</summary>
        /// <exception cref="System.ArgumentException"/>
        public AutoTensionModeType AutoTensionMode
        {
            get
            {
                return (AutoTensionModeType)((SuperValue)this.Bucket[RheologyScalarIds.ControlGapMode]).GetInt();
            }
            set
            {
                ((SuperValue)this.Bucket[RheologyScalarIds.ControlGapMode]).SetValue((int)value);
            }
        }

        /// <summary>This is the Clamps Control State. See also *.StageError.</summary>
        /// <exception cref="System.ArgumentException"/>
        public StageCommand GapState
        {
            get
            {
                return (StageCommand)((SuperValue)this.Bucket[RheologyScalarIds.ControlGapState]).GetInt();
            }
            set
            {
                ((SuperValue)this.Bucket[RheologyScalarIds.ControlGapState]).SetValue((int)value);
            }
        }

        /// <summary>Axial force set, in N</summary>
        /// <exception cref="System.ArgumentException"/>
        public double CommandForceSet
        {
            get
            {
                return ((SuperValue)this.Bucket[RheologyScalarIds.ControlAxialForce]).GetDouble();
            }

            set
            {
                ((SuperValue)this.Bucket[RheologyScalarIds.ControlAxialForce]).SetNumericValue(value);
            }
        }

        /// <summary>Force deadband, in N</summary>
        /// <exception cref="System.ArgumentException"/>
        public double ForceWindowSet
        {
            get
            {
                return ((SuperValue)this.Bucket[RheologyScalarIds.ControlAxialSensitivity]).GetDouble();
            }

            set
            {
                ((SuperValue)this.Bucket[RheologyScalarIds.ControlAxialSensitivity]).SetNumericValue(value);
            }
        }

        /// <summary>This is the Gap Position to which the Clamps "will go". in m.</summary>
        /// <exception cref="System.ArgumentException"/>
        public double CommandGap
        {
            get
            {
                return ((SuperValue)this.Bucket[RheologyScalarIds.ControlCommandedGap]).GetDouble();
            }
            set
            {
                ((SuperValue)this.Bucket[RheologyScalarIds.ControlCommandedGap]).SetNumericValue(value);
            }
        }

        /// <summary>This is the Gap Position change cap in UP direction, in m.</summary>
        /// <exception cref="System.ArgumentException"/>
        public double DistMaxUp
        {
            get
            {
                return ((SuperValue)this.Bucket[RheologyScalarIds.ControlGapMaxChangesUp]).GetDouble();
            }
            set
            {
                ((SuperValue)this.Bucket[RheologyScalarIds.ControlGapMaxChangesUp]).SetNumericValue(value);
            }
        }

        /// <summary>This is the Gap Position change cap in DOWN direction, in m.</summary>
        /// <exception cref="System.ArgumentException"/>
        public double DistMaxDn
        {
            get
            {
                return ((SuperValue)this.Bucket[RheologyScalarIds.ControlGapMinChangesDown]).GetDouble();
            }
            set
            {
                ((SuperValue)this.Bucket[RheologyScalarIds.ControlGapMinChangesDown]).SetNumericValue(value);
            }
        }

        /// <summary>This is the direction for the "Background Force application" in NoFlexOrAngleChange Mode.</summary>
        /// <exception cref="System.ArgumentException"/>
        public GapForceDirType GapForceDirection
        {
            get
            {
                return (GapForceDirType)((SuperValue)this.Bucket[RheologyScalarIds.ControlGapForce]).GetInt();
            }
            set
            {
                ((SuperValue)this.Bucket[RheologyScalarIds.ControlGapForce]).SetValue((int)value);
            }
        }

        /// <summary>This is the Background Force the ARES Clamps Control applies on the sample, in N!</summary>
        /// <exception cref="System.ArgumentException"/>
        public double GapForceCmd
        {
            // Set through SetValue, unlike most of the numeric setters here, which use
            // SetNumericValue.
            get
            {
                return ((SuperValue)this.Bucket[TartScalarIds.ControlGapForceCmd]).GetDouble();
            }
            set
            {
                ((SuperValue)this.Bucket[TartScalarIds.ControlGapForceCmd]).SetValue(value);
            }
        }
        /// <summary>This is the force load rate for the background force applied on sample in N/s .</summary>
        /// <exception cref="System.ArgumentException"/>
        public double GapForceRate
        {
            get
            {
                return ((SuperValue)this.Bucket[TartScalarIds.ControlGapForceRate]).GetDouble();
            }
            set
            {
                ((SuperValue)this.Bucket[TartScalarIds.ControlGapForceRate]).SetValue(value);
            }
        }

        /// <summary>This is the start Gap (not actually used for execution).</summary>
        /// <exception cref="System.ArgumentException"/>
        public double GapStart
        {
            get
            {
                return ((SuperValue)this.Bucket[TartScalarIds.ControlGapStart]).GetDouble();
            }
            set
            {
                ((SuperValue)this.Bucket[TartScalarIds.ControlGapStart]).SetNumericValue(value);
            }
        }
        /// <summary>This is the end Gap (not actually used for execution).</summary>
        /// <exception cref="System.ArgumentException"/>
        public double GapEnd
        {
            get
            {
                return ((SuperValue)this.Bucket[TartScalarIds.ControlGapEnd]).GetDouble();
            }
            set
            {
                ((SuperValue)this.Bucket[TartScalarIds.ControlGapEnd]).SetNumericValue(value);
            }
        }

        /// <summary>See the Error enum and ICommandControl.State for Details</summary>
        /// <exception cref="System.ArgumentException"/>
        public uint StageError
        {
            get
            {
                return this.stageErrorBits;
            }
        }

        /// <summary> sets the error bit for the axial </summary>
        public void SetError(StageErrorBits e)
        {
            // Bits accumulate with OR; nothing in this class clears them.
            this.stageErrorBits |= (uint)e;
        }
        /// <summary> the type of gap close of the axial </summary>
        public GapCloseMode CloseMode
        {
            get
            {
                return (GapCloseMode)((SuperValue)this.Bucket[TartScalarIds.ControlGapCloseMode]).GetInt();
            }
            set
            {
                ((SuperValue)this.Bucket[TartScalarIds.ControlGapCloseMode]).SetValue((int)value);
            }
        }

        private void dumpClosure()
        {
            // Converts to display units: metres times 1000 gives mm, and newtons times 101.9716213
            // gives gram-force (2 N gives about 203.9 g). The values are computed but not kept.
            double ClosDist = ((SuperValue)this.Bucket[TartScalarIds.ControlGapCloseDistance]).GetDouble() * 1000.0;
            double MaxChangeRate = ((SuperValue)this.Bucket[TartScalarIds.ControlGapRate]).GetDouble() * 1000.0;
            double LoadForceRate = ((SuperValue)this.Bucket[TartScalarIds.ControlGapForceRate]).GetDouble() * 1000.0;
            double ForceCmd = ((SuperValue)this.Bucket[TartScalarIds.ControlGapForceCmd]).GetDouble() * 101.9716213;
            double LoadTime = ((SuperValue)this.Bucket[TartScalarIds.ControlGapLoadTime]).GetDouble();
            double MaxCloseRate = ((SuperValue)this.Bucket[TartScalarIds.ControlGapMaxRate]).GetDouble() * 1000.0;
            double MaxForce = ((SuperValue)this.Bucket[TartScalarIds.ControlGapMaxForce]).GetDouble() * 101.9716213;
            double MaxTime = ((SuperValue)this.Bucket[TartScalarIds.ControlGapMaxTime]).GetDouble();
            double MaxHenckyRate = 0.0;
            double InitCloseDist = ((SuperValue)this.Bucket[TartScalarIds.ControlGapCloseDistance]).GetDouble() * 1000.0;
            double CmdGap = this.CommandGap; CmdGap = CmdGap * 1000.0;
            double CurGap = this.CurrentGap * 1000.0;
            double GapStart = this.GapStart * 1000.0;
            double GapEnd = this.GapEnd * 1000.0;
        }


        /// <summary> sets the start and end gap of the closure from the commanded gap </summary>
        public void SetClosure()
        {
            // Closure starts above the commanded gap by the close distance: a 1 mm gap with 0.5 mm
            // distance gives end 0.001 m and start 0.0015 m.
            double deltaDist = ((SuperValue)this.Bucket[TartScalarIds.ControlGapCloseDistance]).GetDouble();
            double gap = this.CommandGap;
            this.GapEnd = (gap + 0.0);
            this.GapStart = (this.GapEnd + deltaDist);
            this.dumpClosure();
        }

        /// <summary> handler to synchronize gap closure parameters with the instrument </summary>
        public virtual void SetInstrumentClosure(IGeometry geom)
        {
            //do nothing here
        }

        /// <summary> returns instruments specific gap offset for auto close to account for instrument compliance </summary>
        public double TrimGapOffset
        {
            get
            {
                // A nonzero offset is only ever returned for parallel plate and cone and plate
                // geometries.
                if (this.HasTrimGap)
                {

                    // HasTrimGap has already confirmed the instrument is an IInstrumentGeometry
                    // with a selected geometry.
                    IGeometry geom = ((IInstrumentGeometry)this.Instr).GeometryManager.SelectedGeometry;
                    if (geom is CalroVex.CommonComponents.RheologyGeneral.Geometries.ParallelPlate) return ((CalroVex.CommonComponents.RheologyGeneral.Geometries.ParallelPlate)geom).TrimGap;
                    if (geom is CalroVex.CommonComponents.RheologyGeneral.Geometries.ConeAndPlate) return ((CalroVex.CommonComponents.RheologyGeneral.Geometries.ConeAndPlate)geom).TrimGap;
                }
                return 0.0;
            }
        }

        public bool HasTrimGap
        {
            get
            {
                if (this.Instr is IInstrumentGeometry)
                {
                    IGeometry selectedGeom = ((IInstrumentGeometry)this.Instr).GeometryManager.SelectedGeometry;
                    if (selectedGeom != null)
                    {
                        if (selectedGeom is CalroVex.CommonComponents.RheologyGeneral.Geometries.ParallelPlate) return true;
                        if (selectedGeom is CalroVex.CommonComponents.RheologyGeneral.Geometries.ConeAndPlate) return true;
                    }
                }
                return false;
            }
        }


        /// <summary> Check to see if a geom (from the IGeomStorage Db)has been selected </summary>
        public bool HasGap
        {
            get
            {
                if (this.Instr is IInstrumentGeometry)
                {
                    RheologyGeometry selectedGeom = ((IInstrumentGeometry)this.Instr).GeometryManager.SelectedGeometry as RheologyGeometry;
                    // A gap exists only when the selected geometry is a RheologyGeometry whose gap
                    // dimension ID is not Guid.Empty.
                    if (selectedGeom != null) return selectedGeom.GapDimensionId != Guid.Empty;
                }
                return false;
            }
        }
        #endregion

    }
}
