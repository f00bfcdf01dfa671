using System;
using System.Collections.Generic;
using System.ComponentModel;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Holds an instrument's control scalars in one bucket of a ScalarPool, identified by bucketId.
    /// </summary>
    public class InstrControlBase : IInstrControlBase
    {
        protected ScalarPool _scalars = null;
        protected ScalarBucket scalarBucket = null;

        protected Guid bucketId;
        protected IInstrument instr = null;

        protected CalroVex.Utils.IPreferences prefs = null;

        /// <summary>
        /// Constructor for IInstrControlBase.
        /// </summary>
        /// <param name="bucketId">Bucket ID of the specified instrument.</param>		
        public InstrControlBase( Guid bucketId)
        {
            this.bucketId = bucketId;
            // This constructor builds its own pool and sets no instrument, so later calls that use
            // instr (InstrType, initScalars when no pool exists) need one set elsewhere.
            this.Scalars = new ScalarPool( bucketId );
        }

        /// <summary>
        /// Constructor for IInstrControlBase.
        /// </summary>
        /// <param name="bucketId">Bucket ID of the specified instrument.</param>
        /// <param name="instr">Instrument object for this IInstrControlBase.</param>
        public InstrControlBase(IInstrument instr, Guid bucketId)
        {
            this.instr = instr;
            // The instrument is cast to IInstrumentScalars here; an instrument that does not
            // implement it makes the cast yield null and this line fail.
            this.Scalars = (instr as IInstrumentScalars).ControlScalars;
            this.bucketId = bucketId;
        }

        /// <summary>
        /// Bucket stays null until this runs, and the bucket methods below dereference it.
        /// </summary>
        protected virtual void initScalars()
        {
			if (Scalars == null)
				Scalars = (instr as IInstrumentScalars).ControlScalars;

            if(Scalars != null)
                scalarBucket = Scalars.AddBucket(bucketId);
        }

        protected virtual void killScalars()
        {
            if(Scalars != null)
                Scalars.RemoveBucket(Bucket);
        }

        public virtual bool InitForTest()
        {
            return true;
        }

        public virtual void RefreshOnline()
        {
        }

        public virtual System.Collections.Generic.List<System.Guid> OptionScalarSet
        {
            get
            {
                return new List<Guid>();
            }
        }

        public void MergeOptions(ScalarBucket destBucket)
        {
            // The option set is read once, because an override may build a new list on every
            // access.
            var optionIds = OptionScalarSet;
            // The copies run inside a transaction on the destination bucket, so they are applied
            // together.
            using (Transaction.On(destBucket))
            {
                foreach (var s in this.Bucket)
                {
                    if (optionIds.Contains(s.Id))
                        destBucket.Set(s);
                }
            }
        }

        public bool IsOptionScalar( Guid id )
        {
            return this.OptionScalarSet.Contains( id );
        }

        public bool AddBucket(Guid g)
        {
            // Returns false on a duplicate ID and leaves the existing scalar alone.
            if(!Bucket.Contains(g))
            {
                Bucket.Add(g);
                return true;
            }
            return false;
        }

        public bool AddBucket(Guid g, double d)
        {
            // only if does not currently exist
            if(AddBucket(g))
            {
                // A value is written only when the scalar was newly added, so an existing value is
                // never overwritten.
                Bucket[g].SetValue(d);
                return true;
            }
            return false;
        }

        public bool AddBucket(Guid g, int iv)
        {
            // only if does not currently exist
            if(AddBucket(g))
            {
                Bucket[g].SetValue(iv);
                return true;
            }
            return false;
        }

        public bool AddBucket(Guid g, string s)
        {
            // only if does not currently exist
            if(AddBucket(g))
            {
                Bucket[g].SetValue(s);
                return true;
            }
            return false;
        }

        public bool AppendScalar([Localizable( false )] string scalarName, Guid g, ValueStorageType vst)
        {
            return AppendScalar(scalarName, g, vst, Guid.Empty);
        }

        /// <summary>
        /// A numeric scalar: stored as a double.
        /// </summary>
        public bool AppendScalar([Localizable( false )] string scalarName, Guid g)
        {
            return AppendScalar(scalarName, g, ValueStorageType.Double, Guid.Empty);
        }

        /// <summary>
        /// Returns false, with nothing registered, when ScalarManager2 already knows the ID;
        /// otherwise it registers a Variable first and then the scalar that refers to its Id.
        /// </summary>
        public bool AppendScalar(string scalarName, Guid g, ValueStorageType vst, Guid unitId)
        {

            // check ScalarManager2 for existing definition
            if(ScalarManager2.Instance.Contains(g))
                return false;

            // Every Scalar is basically a variable, so we have to declare a Variable and add it to the VariablesManager.
            Variable var = new Variable( VariableType.Scalar )
            {
                ShortName = scalarName + "Scalar",
                SymbolicName = scalarName,
                Name = scalarName

            };

            // An empty unit ID leaves the variable without a unit type.
            if ( unitId != Guid.Empty )
            {
                UnitType unitType = VariablesManager.Instance.FindUnitType( unitId );
                var.UnitType = unitType;
            }

            VariablesManager.Instance.AddVariable( var );

            // create the Scalar to go with it
            ScalarManager2.Instance.Append( scalarName, g, vst, var.Id );

            return true;
        }
        public ScalarPool Scalars
        {
            get { return _scalars; }
            private set { _scalars = value; }
        }

        public ScalarBucket Bucket
        {
            get { return scalarBucket; }
        }

        public Guid BucketID
        {
            get { return bucketId; }
        }

        public virtual System.Collections.Generic.List<System.Guid> SaveScalarSet
        {
            get
            {
                return new List<Guid>();
            }
        }

        public IInstrument Instr
        {
            get { return instr; }
        }
        
        public CalroVex.Utils.IPreferences Prefs
        {
            get { return prefs; }
        }

        /// <summary>
        /// This method is responsible for merging control scalars with internal scalars when a test
        /// starts or transitions to a particular method passed over the wire. This method should only
        /// collect control scalars from the internal scalar bucket only. The method passed over the 
        /// wire is responsible for supplying all other requisite scalar inputs for the test, errors 
        /// are generated when these scalars are not available in the request.
        /// </summary>
        /// <param name="s">The new set of scalars to be merged into the test or method</param>
        /// <returns>true if the scalar pool contains a bucket with the internal instrument ID, otherwise false.</returns>
        public bool MergeBucket(ScalarPool s)
        {
            // Only the child bucket with this instrument's ID is merged; other buckets in the pool
            // are ignored.
            ScalarBucket sb = s.GetChildBucket(this.BucketID);
            
            if (sb != null)
            {
                this.Bucket.Merge(sb);
                
                return true;
            }
            
            return false;
        }

        public InstrumentType InstrType
        {
            // Throws when no instrument is set, for example after ClearInstrument or through the
            // bucket-only constructor.
            get { return instr.InstrumentType; }
        }

        /// <summary>
        /// Clear any instrument references when the closing the app.
        /// </summary>
        protected void ClearInstrument()
        {
            instr = null;
        }
    }
}
