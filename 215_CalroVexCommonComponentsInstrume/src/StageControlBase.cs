/*
 * Keeps the gap and axial-force settings of a rheometer stage as scalars in a bucket keyed by
 * GUID. Every property reads or writes through a SuperValue looked up by its ID. initScalars
 * registers each ID with the shared ScalarManager2, as a double or an int, and adds one Scalar per
 * ID before it sets any defaults. DoCmd only returns false here, so the actual command sending is
 * left to derived classes. The geometry queries ask the instrument's selected geometry whether
 * trim and gap values apply.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using RheologyGeometries = CalroVex.CommonComponents.RheologyGeneral.Geometries;

namespace CalroVex.CommonComponents.InstrumentAresG2
{

    public class StageControlBase : InstrControlBase, IStageControl
    {
        #region Implementation of bucket
        public static Guid StageBucketGuid = new Guid("315E301E-FA60-4828-BEBC-C786CE3DE2A6");

        /// <summary>
        /// Registered with double storage. The order in this array has no effect.
        /// </summary>
        protected static readonly Guid[] scalarIDS = { TartScalarIds.GapPanelStatus, TartScalarIds.GapPanelSubStatus,
            RheologyScalarIds.ControlCommandedGap, RheologyScalarIds.ControlAxialForce,  RheologyScalarIds.ControlAxialSensitivity, 
            RheologyScalarIds.ControlMaxForce, RheologyScalarIds.ControlGapMaxChangesUp, 
            RheologyScalarIds.ControlGapMinChangesDown, TartScalarIds.ControlGapStart, TartScalarIds.ControlGapEnd,
			TartScalarIds.ControlGapRate, TartScalarIds.ControlGapForceCmd, TartScalarIds.ControlGapMaxRate,
			TartScalarIds.ControlGapMaxForce, TartScalarIds.ControlGapLoadTime, TartScalarIds.ControlGapTimeMaxForce,
			TartScalarIds.ControlGapMaxTime, TartScalarIds.ControlGapHenckyRate,
            TartScalarIds.ControlGapCloseDistance, TartScalarIds.ControlGapTrimDistance 
			};
        /// <summary>
        /// Registered with int storage, because these scalars hold enum values or flags that the
        /// properties cast to and from int.
        /// </summary>
        protected static readonly Guid[] scalarIntIDS =
        {
            RheologyScalarIds.ControlGapState, RheologyScalarIds.ControlGapMode,  RheologyScalarIds.ControlGapSetInitial,
            RheologyScalarIds.ControlGapForce, RheologyScalarIds.ControlGapReturnState, TartScalarIds.ControlGapCloseMode
        };

        /// <summary>
        /// This is the subset returned by SaveScalarSet. It leaves out the panel status values,
        /// GapStart, GapEnd and ControlGapState, so those are not part of the saved set.
        /// </summary>
        protected static readonly Guid[] saveScalarIds =
        {
            RheologyScalarIds.ControlCommandedGap,      RheologyScalarIds.ControlAxialForce, RheologyScalarIds.ControlAxialSensitivity, 
            RheologyScalarIds.ControlMaxForce,          RheologyScalarIds.ControlGapMaxChangesUp, 
            RheologyScalarIds.ControlGapMinChangesDown, RheologyScalarIds.ControlGapMode,  
            RheologyScalarIds.ControlGapSetInitial,     RheologyScalarIds.ControlGapForce,  
            RheologyScalarIds.ControlGapReturnState, TartScalarIds.ControlGapRate,         
            TartScalarIds.ControlGapForceCmd,           TartScalarIds.ControlGapMaxRate,   
            TartScalarIds.ControlGapMaxForce,           TartScalarIds.ControlGapLoadTime,  
            TartScalarIds.ControlGapTimeMaxForce,       TartScalarIds.ControlGapMaxTime,
            TartScalarIds.ControlGapCloseDistance,      TartScalarIds.ControlGapTrimDistance,
            TartScalarIds.ControlGapHenckyRate,         TartScalarIds.ControlGapCloseMode
        };

        protected override void initScalars()
        {
            base.initScalars();

            foreach (var id in scalarIDS)
            {
                // Checking Contains first means an ID is registered only once in the shared
                // manager, even when several stage controls initialise.
                if (!ScalarManager2.Instance.Contains(id))
                    ScalarManager2.Instance.Append(id, ValueStorageType.Double);
                // Each ID gets a Scalar in this bucket whether or not it was newly registered.
                Bucket.Add(new Scalar(id));
            }

            foreach (var id in scalarIntIDS)
            {
                if (!ScalarManager2.Instance.Contains(id))
                    ScalarManager2.Instance.Append(id, ValueStorageType.Int);
                Bucket.Add(new Scalar(id));
            }
            
            // The defaults must come after the scalars are added, because every setter indexes
            // Bucket by ID and would fail on a missing entry.
            DistMaxDn = DistMaxUp = .002;
            ForceWindowSet = .1;
            CommandGap = .002;
            GapForceDirection = GapForceDirType.Compressive;
            ((SuperValue)Bucket[RheologyScalarIds.ControlGapSetInitial]).SetValue(true);   //force the setinitial
        }
        public override List<Guid> SaveScalarSet
        {
            get
            {
                // Adds this class's IDs to the list the base returns, so a derived override can
                // extend the set again in the same way.
                var ls = base.SaveScalarSet;
                ls.AddRange(saveScalarIds);
                return ls;
            }
        }
        #endregion

        #region Implementation of IStageControl

        public StageControlBase(IInstrument instr)
            : base(instr, StageBucketGuid)
        {
        }

        /// <summary>
        /// Default behavior to send a stage command. Instrument derived objects SHOULD override this method
        /// in this case, it does nothing and returns false
        /// </summary>
        /// <param name="cmd">StageCommand to send</param>
        /// <returns>success or not</returns>
        public virtual bool DoCmd(StageCommand cmd)
        {
            return false;
        }

        /// <summary>
        /// Default behavior to send a stage command. Instrument derived objects SHOULD override this method
        /// in this case, it does nothing and returns false
        /// </summary>
        /// <param name="cmd">StageCommand to send</param>
        /// <returns>success or not</returns>
        public virtual bool DoCmd(StageCommand cmd, bool bCmd)
        {
            return false;
        }
        /// <summary>Current gap setting in meters.</summary>
        public double CurrentGap
        {
            // This is a read-only view of the ControlGap scalar, which this class never writes.
            get { return ((SuperValue)Bucket[RheologyScalarIds.ControlGap]).GetDouble(); }
        }

        /// <summary>Current axial force</summary>
        public double CurrentForce
        {
            get { return ((SuperValue)Bucket[RheologyScalarIds.ControlForce]).GetDouble(); }
        }

        /// <summary>Auto tension mode for Stub detection before startup</summary>
        public AutoTensionModeType AutoTensionMode
        {
            get { return (AutoTensionModeType)((SuperValue)Bucket[RheologyScalarIds.ControlGapMode]).GetInt(); }
            // The enum value is stored as an int in a scalar registered with int storage.
            set { ((SuperValue)Bucket[RheologyScalarIds.ControlGapMode]).SetValue((int)value);  }
        }

        /// <summary>Current stage state</summary>
        public StageCommand GapState
        {
            get { return (StageCommand)((SuperValue)Bucket[RheologyScalarIds.ControlGapState]).GetInt(); }
            set { ((SuperValue)Bucket[RheologyScalarIds.ControlGapState]).SetValue((int)value); }
        }

        /// <summary>Commanded axial force.</summary>
        public double CommandForceSet
        {
            get { return ((SuperValue)Bucket[RheologyScalarIds.ControlAxialForce]).GetDouble(); }
            set { ((SuperValue)Bucket[RheologyScalarIds.ControlAxialForce]).SetNumericValue(value); }
        }

        /// <summary>Max force window</summary>
        public double ForceWindowSet
        {
            get { return ((SuperValue)Bucket[RheologyScalarIds.ControlAxialSensitivity]).GetDouble(); }
            set { ((SuperValue)Bucket[RheologyScalarIds.ControlAxialSensitivity]).SetNumericValue(value); }
        }

        /// <summary>Current gap command setting in meters.</summary>
        public double CommandGap
        {
            get { return ((SuperValue)Bucket[RheologyScalarIds.ControlCommandedGap]).GetDouble(); }
            set { ((SuperValue)Bucket[RheologyScalarIds.ControlCommandedGap]).SetNumericValue(value); }
        }

        /// <summary>Incremental distance done on each feedback cycle when gap is increasing.</summary>
        public double DistMaxUp
        {
            get { return ((SuperValue)Bucket[RheologyScalarIds.ControlGapMaxChangesUp]).GetDouble(); }
            set { ((SuperValue)Bucket[RheologyScalarIds.ControlGapMaxChangesUp]).SetNumericValue(value); }
        }

        /// <summary>Incremental distance done on each feedback cycle when gap is decreasing.</summary>
        public double DistMaxDn
        {
            get { return ((SuperValue)Bucket[RheologyScalarIds.ControlGapMinChangesDown]).GetDouble(); }
            set { ((SuperValue)Bucket[RheologyScalarIds.ControlGapMinChangesDown]).SetNumericValue(value); }
        }

        /// <summary>Gap motor force control direction</summary>
        public GapForceDirType GapForceDirection
        {
            get {return (GapForceDirType)((SuperValue)Bucket[RheologyScalarIds.ControlGapForce]).GetInt();}
            set {((SuperValue)Bucket[RheologyScalarIds.ControlGapForce]).SetValue((int)value);}
        }

        /// <summary>Gap motor force command level</summary>
        public double GapForceCmd
        {
            get {return ((SuperValue)Bucket[TartScalarIds.ControlGapForceCmd]).GetDouble();}
            set {((SuperValue)Bucket[TartScalarIds.ControlGapForceCmd]).SetValue(value);}
        }
        /// <summary>Starting gap for gap setting parameter.</summary>
        public double GapStart
        {
            get { return ((SuperValue)Bucket[TartScalarIds.ControlGapStart]).GetDouble(); }
            set { ((SuperValue)Bucket[TartScalarIds.ControlGapStart]).SetNumericValue(value); }
        }

        /// <summary>Ending gap for gap setting parameter.</summary>
        public double GapEnd
        {
            get { return ((SuperValue)Bucket[TartScalarIds.ControlGapEnd]).GetDouble(); }
            set { ((SuperValue)Bucket[TartScalarIds.ControlGapEnd]).SetNumericValue(value); }
        }
        /// <summary>
        /// This is a bit mask of stage errors. SetError only ORs new bits into it, and nothing in
        /// this class clears it.
        /// </summary>
        protected uint stageErrorBits = 0;

        public uint StageError 
        {
            get { return stageErrorBits; } 
        }

        public void SetError(StageErrorBits e)
        {
            // OR-ing means that repeated or duplicate errors leave the mask unchanged, and errors
            // that differ accumulate.
            stageErrorBits |= (uint)e;
        }

        public GapCloseMode CloseMode
        {
            get { return (GapCloseMode)((SuperValue)Bucket[TartScalarIds.ControlGapCloseMode]).GetInt();}
            set { ((SuperValue)Bucket[TartScalarIds.ControlGapCloseMode]).SetValue((int)value);}
        }

        protected StageCommand stageCmd;

        /// <summary>
        /// Sets the closing move from CommandGap down to it over a distance given by the
        /// ControlGapCloseDistance scalar. For example, with CommandGap 0.002 and a close distance
        /// of 0.001, GapEnd becomes 0.002 and GapStart becomes 0.003. GapEnd is assigned first
        /// because GapStart is computed from it.
        /// </summary>
        public void SetClosure()
        {
            var delta = ((SuperValue)Bucket[TartScalarIds.ControlGapCloseDistance]).GetDouble();
            GapEnd = CommandGap; 
            GapStart = GapEnd + delta;
        }
        /// <summary>
        /// This is an empty hook, so the base class does nothing with the geometry.
        /// </summary>
        public virtual void SetInstrumentClosure( IGeometry geom)
        {

        }
        public double  TrimGapOffset
        {
            get
            {
                // The HasTrimGap check comes first, and it confirms that Instr is an
                // IInstrumentGeometry with a parallel-plate or cone-and-plate geometry before the
                // direct cast below.
                if (HasTrimGap)
                {
                    var geom = ((IInstrumentGeometry)Instr).GeometryManager.SelectedGeometry;
                    if (geom is RheologyGeometries.ParallelPlate)
                        return (geom as RheologyGeometries.ParallelPlate).TrimGap;
                    else if (geom is RheologyGeometries.ConeAndPlate)
                        return (geom as RheologyGeometries.ConeAndPlate).TrimGap;
                }
                // Any other geometry, or no geometry at all, gives an offset of 0.
                return 0;
            }
        }
        public bool HasTrimGap
        {
            get
            {
                // Returns true only when the selected geometry is a ParallelPlate or a
                // ConeAndPlate. This matches the two types that TrimGapOffset reads TrimGap from.
                if (Instr is IInstrumentGeometry)
                {
                    var geom = (Instr as IInstrumentGeometry).GeometryManager.SelectedGeometry;
                    if (geom != null)
                    {
                        if (geom is RheologyGeometries.ParallelPlate)
                            return true;
                        else if (geom is RheologyGeometries.ConeAndPlate)
                            return true;
                    }
                }
                return false ; //none of the types required
            }
        }
        public bool HasGap
        {
            get
            {
                if (Instr is IInstrumentGeometry)
                {
                    var geomg = (Instr as IInstrumentGeometry).GeometryManager.SelectedGeometry;
                    // Returns true only for a RheologyGeometry whose GapDimensionId is not the
                    // empty GUID. A null geometry, or one of another type, gives false.
                    if (geomg is RheologyGeometries.RheologyGeometry)
                    {
                        var geom = geomg as RheologyGeometries.RheologyGeometry;
                        if (geom != null)
                        {
                            return geom.GapDimensionId != Guid.Empty;
                        }
                    }
                }
                return false; //none of the types required
            }
        }
        #endregion
    }
}
