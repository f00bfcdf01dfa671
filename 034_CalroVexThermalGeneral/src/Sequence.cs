using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.XmlRpc.Properties;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Properties related to the Sequence section of the experiment (XSD = sequence.xsd).
    /// </summary>
    [Serializable()]
    [XmlInclude(typeof(ScheduleTime))]
    public class Sequence : ExperimentBase, IDisposable
    {
        #region Externally Managed Properties

        /// <summary>
        /// The setting for inst offline control
        /// </summary>
        [XmlIgnore]
        public bool InstOffline
        {
            // Shares the base instOffline field, so this is the same flag the constructors set.
            get { return base.instOffline; }
            set
            {
                base.instOffline = value;

                /* Need for sequence inst offline */
                if (value && (Procedures != null) && (null != Procedures) && Procedures.Count > 0)
                {
                    foreach (Procedure proc in Procedures)
                    {
                        proc.InstOffline = value;
                    }
                }
            }
        }

        [XmlAttribute(AttributeName = "id")]
        public string Id
        {
            get
            {
                // The id is created lazily, so the first read, including by serialization, fixes a
                // new GUID for a sequence that had none.
                if (String.IsNullOrEmpty(id))
                {
                    id = Guid.NewGuid().ToString();
                }

                return id;
            }
            set
            { id = value; }
        }
        /// <summary>
        /// The constructors assign this value again, overriding any value set before construction.
        /// </summary>
        [XmlAttribute]
        [System.ComponentModel.Localizable(false)]
        public string type = "Sequence-NGDSC";

        [XmlIgnore]
        public string ScheduledProcedureGuid
        {
            get { return scheduledProcedureGuid; }
            set { scheduledProcedureGuid = value; }
        }

        [XmlIgnore]
        public string[] procedureGUIDs
        {
            // The cache is compared by count and by the procedure at each position, and rebuilt
            // when they differ.
            get
            {
                #region Synchronize the dictionary with the LIST
                // Ensure the list is correct
                if (internalProcedures.Count != Procedures.Count || ProcedureCacheIsStale())
                {
                    // Rebuild the HASH Dictionary
                    internalProcedures.Clear();

                    // Step through the list of Procedures
                    foreach (Procedure item in Procedures)
                    {
                        item.Sequence = this;
                        // Add throws or misbehaves on a duplicate or null id, so procedure ids
                        // must be unique and non-null.
                        internalProcedures.Add(item.id, item);
                    } 
                }
                #endregion
                return internalProcedures.AllKeys;

            }
            set
            {
                // Offline, the value passed in is ignored and the order is rebuilt from
                // Procedures.
                if (InstOffline)
                {
                    internalProcedures.Clear();
                    foreach (Procedure item in Procedures)
                    {
                        item.Sequence = this;
                        internalProcedures.Add(item.id, item);
                    }
                }
                else
                {
                    if (internalProcedures.Count == 0)
                    {
                        foreach (Procedure item in this.Procedures)
                        {
                            internalProcedures[item.id] = item;
                        }
                    }
                    TANameObjectCollection<Procedure> procedures = new TANameObjectCollection<Procedure>();
                    // The keys given set the new order; a key not in the cache adds a null
                    // procedure instead of failing, as long as the collection indexer returns null
                    // for a missing key.
                    foreach (string key in value)
			        {
                        procedures.Add(key, internalProcedures[key]);
                        if (internalProcedures[key] != null)
                            internalProcedures[key].Sequence = this;
			        }
                    internalProcedures = procedures;

                    // Clear fires ContentChanged before the list is replaced by the collection's
                    // values; the handler then moves to the new list.
                    Procedures.Clear();
                    Procedures.ContentChanged -= new TAList<Procedure>.ListChangedEventHandler(ProceduresContentChanged);
                    Procedures = internalProcedures.AllValues;
                    Procedures.ContentChanged += new TAList<Procedure>.ListChangedEventHandler(ProceduresContentChanged);
                }
            }
        }
        [XmlIgnore]
        public string SelectedProcedureGuid
        {
            get { return selectedProcedureGuid; }
            set { selectedProcedureGuid = value; }
        }
        #endregion
        #region Local Data Fields

        /// <summary>
        /// Empty by default, while the scheduled GUID starts as null.
        /// </summary>
        private string selectedProcedureGuid = "";

        private string scheduledProcedureGuid;

        /// <summary>
        /// Schedule
        /// </summary>
        public ScheduleTime Schedule;

        /// <summary>
        /// Procedures
        /// </summary>
        public TAList<Procedure> Procedures = new TAList<Procedure>();
        /// <summary>
        /// Sequence Description
        /// </summary>
        public TAStringSet Description;

        /// <summary>
        /// Comments
        /// </summary>
        public TAStringSet Comments;

        [XmlIgnore]
        public string id;


        /// <summary>
        /// Name
        /// </summary>
        public TAStringSet Name;
        /// <summary>
        /// Sample Seqencing
        /// </summary>
        public TABoolSet SampleSequencingEnable;

        /// <summary>
        /// A lookup by id that mirrors Procedures; it is kept in sync lazily by the getters above.
        /// </summary>
        private TANameObjectCollection<Procedure> internalProcedures = new TANameObjectCollection<Procedure>();
        #endregion
        #region Constructors

        /// <summary>
        /// Data initiation function.
        /// </summary>
        public Sequence()
        {
            this.type = "Sequence-NGDSC";
            // Both constructors must subscribe; Dispose unsubscribes with a new delegate of the
            // same target and method, which removes it.
            Procedures.ContentChanged += new TAList<Procedure>.ListChangedEventHandler(ProceduresContentChanged);
        }

        /// <summary>
        /// User level serialized data constructor object.
        /// The actual data must be retrieved from the Instrument.
        /// </summary>
        /// <param name="instOffline">Is the Instrument Offline</param>
        /// <param name="source">The Source TO Initiate The Object.
        /// Use NULL for an empty TO being loaded from an external source (e.g. XmlRpcData.Get()).</param>
        public Sequence(bool instOffline, Sequence source)
            : base(instOffline, source)
        {
            this.instOffline = instOffline;
            this.type = "Sequence-NGDSC";

            Procedures.ContentChanged += new TAList<Procedure>.ListChangedEventHandler(ProceduresContentChanged);
        }
        #endregion
        #region Public Functions

        /// <summary>
        /// Clears both the list and the cache so that they never disagree afterwards.
        /// </summary>
        public void ClearProcdureCache()
        {
            Procedures.Clear();
            internalProcedures.Clear();
        }

        /// <summary>
        /// Retrieve the specified procedure.
        /// </summary>
        /// <param name="procedureGUID">The procedure GUID.</param>
        /// <returns>A Procedure.</returns>
        public Procedure GetRegisteredProcedure(string procedureGUID)
        {
            Procedure proc = null;
            #region Synchronize the dictionary with the LIST
            // Ensure the list is correct
            if (!internalProcedures.ContainsKey(procedureGUID))
            {
                // Rebuild the HASH Dictionary
                internalProcedures.Clear();

                // Since the ID field is optional, remove the null ones.
                for (int i = Procedures.Count - 1; i >= 0; i-- )
                {
                    // Null entries are removed backwards so that removing one does not shift
                    // indexes still to be visited.
                    if (Procedures[i] == null)
                        Procedures.RemoveAt(i);
                }

                // Step through the list of Procedures
                foreach (Procedure item in Procedures)
                {
                    item.Sequence = this;
                    internalProcedures.Add(item.id, item);
                }
            } 
            #endregion

            // An unknown id returns null after the rebuild instead of throwing.
            if (internalProcedures.ContainsKey(procedureGUID))
                proc = internalProcedures[procedureGUID];

            return proc;
        }

        /// <summary>
        /// Adds or replaces the entry and then replaces the whole list, so a new procedure goes
        /// wherever the collection orders it.
        /// </summary>
        public void SetRegisteredProcedure(string procedureGUID, Procedure procedure)
        {
            internalProcedures[procedureGUID] = procedure;
            Procedures.ContentChanged -= new TAList<Procedure>.ListChangedEventHandler(ProceduresContentChanged);
            Procedures = internalProcedures.AllValues;
            Procedures.ContentChanged += new TAList<Procedure>.ListChangedEventHandler(ProceduresContentChanged);
        }

        private bool ProcedureCacheIsStale()
        {
            TAList<Procedure> cached = internalProcedures.AllValues;
            for (int i = 0; i < Procedures.Count; i++)
            {
                if (!ReferenceEquals(cached[i], Procedures[i]))
                    return true;
            }
            return false;
        }
        #endregion
        // Sequence Change Notification Event Handler

        private void ProceduresContentChanged(object sender, TAList<Procedure>.TAListChangedEventArgs e)
        {
            // Only these five change kinds are expected; any other kind throws.
            switch (e.Triggered)
            {
                case changTypes.SetValue:
                case changTypes.RemoveAt:
                case changTypes.Insert:
                case changTypes.Remove:
                case changTypes.Clear:
                RefreshObjecTree(e.Triggered);
                   break;
                default:
                    throw new NotImplementedException(Resources.Sequence_ProceduresContentChanged_The_trigger_event_has_not_been_implemented);
            }
        }

        /// <summary>
        /// The override is empty, so list changes do not refresh anything yet.
        /// </summary>
        public override void RefreshObjecTree(changTypes changeType)
        {
        }

        #region IDisposable Members
        /// <summary>
        /// Dispose of the item.
        /// </summary>
        public void Dispose()
        {
            Procedures.ContentChanged -= new TAList<Procedure>.ListChangedEventHandler(ProceduresContentChanged);
        }

        #endregion
    }
}
