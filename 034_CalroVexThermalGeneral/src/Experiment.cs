using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// large container for a class that will describe the instrument, it's configuration and peripherals.
    /// </summary>
    [Serializable]
    [XmlRoot("Instrument")]
    public class Experiment : ExperimentBase, IDisposable
    {
        /// <summary>
        /// get or set if experiment is offline, used for status control
        /// </summary>
        [XmlIgnore()]
        public bool InstOffline
        {
            get { return instOffline; }
            set { instOffline = value; }
        }

        /// <summary>
        /// get or set the selected sequence, used for status control
        /// </summary>
        [XmlIgnore()]
        public string SelectedSequenceGuid
        {
            get { return selectedSequenceGuid; }
            set { selectedSequenceGuid = value; }
        }

        /// <summary>
        /// get or set the scheudled sequence, used for status control
        /// </summary>
        [XmlIgnore()]
        public string ScheduledSequenceGuid
        {
            get { return scheduledSequenceGuid; }
            set { scheduledSequenceGuid = value; }
        }

        /// <summary>
        /// get or set the sequence guids
        /// </summary>
        [XmlIgnore()]
        public string[] sequenceGUIDs
        {
            get { return internalSequences.AllKeys; }
            set
            {
                // While offline the assigned value is ignored, and the registry is rebuilt from
                // the current Sequences list, keyed by each sequence's own id.
                if (instOffline)
                {
                    internalSequences.Clear();
                    foreach (Sequence seq in Sequences)
                    {
                        internalSequences.Add(seq.id, seq);
                    }
                }

                else
                {
                    // While connected the registry is rebuilt in the order of the given guids, so
                    // this assignment both reorders the sequences and drops any guid not listed;
                    // each listed guid is looked up in the current registry.
                    TANameObjectCollection<Sequence> tmpColl = new TANameObjectCollection<Sequence>();
                    foreach (string guid in value)
                    {
                        tmpColl.Add(guid, internalSequences[guid]);
                    }
                    internalSequences = tmpColl;
                    // Sequences is then replaced with the registry's values so both collections
                    // hold the same sequences in the same order.
                    Sequences.Clear();
                    Sequences.ContentChanged -= new TAList<Sequence>.ListChangedEventHandler(SequencesContentChanged);
                    Sequences = internalSequences.AllValues;
                    AddSequencesEvent();
                }
            }
        }
        /// <summary>
        /// Creates a new experment
        /// </summary>
        public Experiment() : base()
        {
            AddSequencesEvent();
        }

        /// <summary>
        /// copy constructor for a new Experiment from an existing
        /// </summary>
        /// <param name="instOffline">is the instrument a simulation</param>
        /// <param name="source">the Experment to copy</param>
        public Experiment(bool instOffline, Experiment source)
            : base(instOffline, (object)source)
        {
            this.instOffline = instOffline;
            AddSequencesEvent();
        }

        /// <summary>
        /// clears the cache of previous procedures registered by guid/id
        /// </summary>
        public void ClearSequenceCache()
        {
            /// clear the list
            internalSequences.Clear();

            // loop through the sequences in the class list and clear there cache
            foreach (Sequence seq in Sequences)
            {
                // Null entries are skipped because the list may hold null sequences, the same as
                // in the tree refresh.
                if (seq != null) seq.ClearProcdureCache();
            }

            internalSequences.Clear();
        }
        /// <summary>
        /// Add Event Handelers to the lists
        /// </summary>
        public void AddSequencesEvent()
        {
            // Both constructors call this, so each new Experiment keeps its tree in step with the
            // Sequences list.
            Sequences.ContentChanged += new TAList<Sequence>.ListChangedEventHandler(SequencesContentChanged);
        }

        /// <summary>
        /// gets a registered sequence based on the guid/id
        /// </summary>
        /// <param name="sequenceGUID">the reigstered sequence guid</param>
        /// <returns>Sequence if found</returns>
        public Sequence GetRegisteredSequence(string sequenceGUID)
        {
            Sequence sequence = internalSequences[sequenceGUID];

            return sequence;
        }

        /// <summary>
        /// registers a sequence against a guid
        /// </summary>
        /// <param name="sequenceGUID">the guid/id</param>
        /// <param name="sequence">the sequence to register</param>
        public void SetRegisteredSequence(String sequenceGUID, Sequence sequence)
        {

            // A guid that is already registered is overwritten, so the last sequence set for a
            // guid wins.
            if (!internalSequences.ContainsKey(sequenceGUID))
            {
                internalSequences.Add(sequenceGUID, sequence);
            }
            else
            {
                internalSequences[sequenceGUID] = sequence;
            }

            // Stamps the key onto the sequence so its id always matches the guid it is registered
            // under.
            sequence.id = sequenceGUID;
            // Sequences is rebuilt from the registry after every registration, so its order
            // follows the registry rather than call order.
            Sequences.ContentChanged -= new TAList<Sequence>.ListChangedEventHandler(SequencesContentChanged);
            Sequences = internalSequences.AllValues;
            AddSequencesEvent();

        }

        /// <summary>
        /// refresh the object tree, for full genealogy look up changTypes for the level you wish to refresh
        /// see Description for more detail
        /// </summary>
        /// <param name="changeType">this dramtically effects the performance off the refresh</param>
        public override void RefreshObjecTree(changTypes changeType)
        {
            // The tree and keyChain are rebuilt from scratch on every call, so whatever changeType
            // is passed, nothing from an earlier refresh survives.
            GuidTree = new TreeNode();
            GuidTree.Nodes.Clear();
            keyChain.Clear();

            /// add root node
            TreeNode root = GuidTree.Nodes[GuidTree.Nodes.Add(this.createOjbectNode("Root", "Root"))];

            // keyChain maps each node name to its parent's name; the root is the only entry whose
            // parent is the empty string.
            keyChain.Add(root.Name, "");

            /// loop the sequences, add guid
            for (int s = 0, slen = Sequences.Count; s < slen; s++)
            {
                Sequence seq = Sequences[s];

                // A null sequence still gets a node named "null-" plus its index, for example
                // "null-2" for the third slot, so every list position appears in the tree.
                TreeNode sequenceNode = root.Nodes[root.Nodes.Add(createOjbectNode((seq == null ? typeof(Sequence) : seq.GetType()).Name, seq == null ? string.Format("null-{0}", s) : seq.Id))];

                // add to keychain
                keyChain.Add(sequenceNode.Name, sequenceNode.Parent.Name);

                if (seq != null && seq.Procedures != null)
                {
                    /// add procedures
                    for (int p = 0, plen = seq.Procedures.Count; p < plen; p++)
                    {
                        Procedure procedure = seq.Procedures[p];
                        if (procedure != null)
                        {
                            TreeNode procedureNode = createOjbectNode(procedure.GetType().Name, procedure.Id);
                            TreeNode createTreeNode = (TreeNode)(sequenceNode.Nodes[sequenceNode.Nodes.Add(procedureNode)]);

                            // Procedure ids can repeat across sequences; the later entry then
                            // replaces the earlier one, so keyChain records only the last parent
                            // seen.
                            if (!keyChain.ContainsKey(createTreeNode.Name))
                            {
                                keyChain.Add(createTreeNode.Name, createTreeNode.Parent.Name);
                            }
                            else
                            {
                                keyChain[createTreeNode.Name] = createTreeNode.Parent.Name;
                            }

                            /// Adds Methods
                            Method method = procedure.Test;


                            // Procedures without a Test get no method node, and their branch ends
                            // at the procedure.
                            if (method != null)
                            {
                                TreeNode methodNode = createTreeNode.Nodes[createTreeNode.Nodes.Add(createOjbectNode(method.GetType().Name, method.Id))];

                                // adds segments
                                if (method.Segments != null)
                                {
                                    for (int o = 0, slen1 = method.Segments.Count; o < slen1; o++)
                                    {

                                        Segment segment = method.Segments[o];

                                        if (segment != null)
                                        {
                                            TreeNode segmentNode = methodNode.Nodes[methodNode.Nodes.Add(createOjbectNode(segment.GetType().Name, segment.Id))];

                                            // add to keychain
                                            if (!keyChain.ContainsKey(segmentNode.Name))
                                            {
                                                keyChain.Add(segmentNode.Name, methodNode.Parent.Name);
                                            }
                                            else
                                            {
                                                keyChain[segmentNode.Name] = methodNode.Parent.Name;
                                            }

                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// inernal handling of Sequences being affected
        /// </summary>
        /// <param name="sender">internal</param>
        /// <param name="e">internal</param>
        private void SequencesContentChanged(object sender, TAList<Sequence>.TAListChangedEventArgs e)
        {
            // Every handled change type triggers a full rebuild of the tree.
            switch (e.Triggered)
            {

                case changTypes.Add:
                case changTypes.Changed:
                case changTypes.Remove:
                case changTypes.Dirty:
                case changTypes.Select:
                    RefreshObjecTree(e.Triggered);
                    break;
                default:
                    // Any other change type throws, so a new changTypes value has to be added to
                    // this switch before the list raises it.
                    throw new NotImplementedException(CalroVex.XmlRpc.Properties.Resources.Sequence_ProceduresContentChanged_The_trigger_event_has_not_been_implemented);
            }
        }

        #region IDisposable Members

        /// <summary>
        /// proper disposal
        /// </summary>
        public void Dispose()
        {
            // Removal matches the handler added in AddSequencesEvent because delegates compare
            // equal on the same target and method.
            Sequences.ContentChanged -= new TAList<Sequence>.ListChangedEventHandler(SequencesContentChanged);
        }

        #endregion

        private TANameObjectCollection<Sequence> internalSequences = new TANameObjectCollection<Sequence>();
        public TAList<Sequence> Sequences = new TAList<Sequence>();

        /// <summary>
        /// Only the Id property is serialized as the "id" attribute; this backing field is excluded
        /// to avoid writing it twice.
        /// </summary>
        [XmlIgnore()]
        public string id = null;

        public Preferences Preferences;
        public GDM GDM;
        public CustomDataObjects CustomDataObjs;
        public ControlPanel instControlPanel = null;
        private string selectedSequenceGuid;
        private string scheduledSequenceGuid;

        /// <summary>
        /// get or set the coded Id AKA a guid
        /// </summary>
        [XmlAttribute(AttributeName = "id")]
        public string Id
        {
            // A guid is generated on first read and stored in id, so later reads and serialization
            // return the same value.
            get { if (string.IsNullOrEmpty(id)) { id = System.Guid.NewGuid().ToString(); } return id; }
            set { id = value; }
        }

    }
}
