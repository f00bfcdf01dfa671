/*
 * Models the instrument, which is the XML root, and keeps its sequences twice: in a public list
 * that is serialized and in a GUID-keyed registry. When the list reports a structural change, a
 * tree of node names is rebuilt: root, then sequences, procedures, test methods and segments.
 * Registering a sequence or setting the GUID array replaces the list with the registry's values,
 * so the change handler is moved to the new list each time. When offline, the GUID array is
 * ignored and the registry is rebuilt from the list. When live, the array decides which registered
 * sequences remain.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.XmlRpc.Properties;
using System.Windows.Forms;

namespace CalroVex.ThermalGeneral
{
[XmlRoot("Instrument")]
[Serializable]public class Experiment:ExperimentBase, IDisposable
{
  [XmlAttribute("id")]public string Id
  {
    set {
      this.id = value;
    }
    get {
      // On the first read of an empty id, a new GUID is generated and stored, so later reads and
      // serialization all return that same value.
      if ( string.IsNullOrEmpty ( this.id ) ) this.id = Guid.NewGuid ( ).ToString ( );
      return this.id;
    }
  }
  [XmlIgnore]
  public bool InstOffline {
    set {
      instOffline = value;
    }
    get {
      return instOffline;
    }
  }
  #region Public Parameters
  [XmlIgnore]
  public string SelectedSequenceGuid
  {
    set {
      this.selectedSequenceGuid = value;
    }
    get {
      return this.selectedSequenceGuid;
    }
  }
  [XmlIgnore]
  public string ScheduledSequenceGuid
  {
    set {
      this.scheduledSequenceGuid = value;
    }
    get {
      return this.scheduledSequenceGuid;
    }
  }
  #endregion
  #region Public Containers
  [XmlIgnore]
  public string[] sequenceGUIDs {
    set {
      // When offline, the incoming array is ignored; the registry is rebuilt from the current
      // list, keyed by each sequence's id field.
      if ( InstOffline ) // For InstOffline only
      {
        internalSequences.Clear ( );
        foreach ( Sequence sequence in Sequences ) {
          internalSequences.Add ( sequence.id,sequence );
        }
        return;
      }
      // When live, the new registry holds only the GUIDs in value, in that order, each one looked
      // up in the existing registry.
      TANameObjectCollection<Sequence> newInternalSequences = new TANameObjectCollection<Sequence>();
      foreach ( string guid in value )
        newInternalSequences.Add( guid,internalSequences[ guid ] ); // Live Instrument Only
      internalSequences = newInternalSequences;
      Sequences.Clear();
      // The handler is detached from the old list before the list is replaced, so the old list no
      // longer calls this object; AddSequencesEvent then attaches the handler to the new list.
      Sequences.ContentChanged -= SequencesContentChanged;
      Sequences = internalSequences.AllValues;
      AddSequencesEvent ( );
    }
    get {
      return internalSequences.AllKeys;
    }
  }
  #endregion
  #region Public Fields
  public Preferences Preferences;
  public GDM GDM;
  public CustomDataObjects CustomDataObjs;
  public ControlPanel instControlPanel = null;
  [XmlIgnore]public string id;           // Attribute of Instrument
  #endregion
  #region Private Fields
  TANameObjectCollection<Sequence> internalSequences = new TANameObjectCollection<Sequence> ( );
  string selectedSequenceGuid;
  string scheduledSequenceGuid;
  #endregion
  #region Public List
  public TAList<Sequence> Sequences = new TAList<Sequence> ( );
  #endregion
  #region Interface Members
  public Sequence GetRegisteredSequence ( string sequenceGUID ) {
    // This is a plain indexer lookup; it does not fall back to searching the public list.
    Sequence ret = internalSequences[sequenceGUID];
    return ret;
  }

  public void SetRegisteredSequence ( string sequenceGUID,Sequence sequence ) {
    // Adds a new GUID, or replaces the sequence already stored under that GUID.
    if ( !internalSequences.ContainsKey ( sequenceGUID ) ) internalSequences.Add ( sequenceGUID,sequence ); else

      internalSequences[sequenceGUID] = sequence;
    // The sequence's id is overwritten with the registry key, so its tree node and its registry
    // entry use the same identifier.
    sequence.id = sequenceGUID;
    Sequences.ContentChanged -= SequencesContentChanged;
    // The list object itself is replaced, so any reference to Sequences taken before this call no
    // longer shows its contents.
    Sequences = internalSequences.AllValues;
    AddSequencesEvent ( );
  }
  #endregion
  /// <summary>
  /// Rebuilds GuidTree and keyChain from scratch; keyChain maps each node name to its parent node's
  /// name, and the root maps to an empty string. Of each procedure, only its Test method and that
  /// method's segments are added; PreTest, PostTest and Run do not appear in the tree.
  /// </summary>
  public override void RefreshObjecTree (changTypes changeType ) {
    GuidTree    = new TreeNode ( );
    GuidTree.Nodes.Clear ( );
    keyChain.Clear ( );
    const string objectName = "Root";

    TreeNode root           = GuidTree.Nodes[GuidTree.Nodes.Add ( createOjbectNode ( objectName,objectName ) )];
    keyChain.Add ( root.Name,"" );
    int sequencesCount      = Sequences.Count;
    for ( int sequenceLoc = 0;sequenceLoc < sequencesCount;sequenceLoc++ ) {
      Sequence currentSequence = Sequences[sequenceLoc];
      // A null sequence still gets a node, built from the Sequence type name and an id made from
      // its position (index 2 gives "null-2"), so the positions of the remaining entries stay
      // visible.
      TreeNode sequence      = root.Nodes[root.Nodes.Add ( createOjbectNode ( currentSequence == null ? typeof ( Sequence ).Name : currentSequence.GetType().Name,currentSequence == null ? string.Format ( "null-{0}",sequenceLoc ) : currentSequence.Id ) )];
      keyChain.Add ( sequence.Name,sequence.Parent.Name );
      if ( currentSequence != null && currentSequence.Procedures != null ) {
        int proceduresCount = currentSequence.Procedures.Count;
        for ( int procedureLoc = 0;procedureLoc < proceduresCount;procedureLoc++ ) {
          Procedure currentProcedure = currentSequence.Procedures[procedureLoc];
          if ( currentProcedure != null ) {
            TreeNode procedure    = createOjbectNode ( currentProcedure.GetType().Name,currentProcedure.Id );
            TreeNode procedureTn  = sequence.Nodes[sequence.Nodes.Add ( procedure )];
            // This check lets a repeated procedure node name update its parent entry instead of
            // being added a second time.
            if ( !keyChain.ContainsKey ( procedureTn.Name ) ) keyChain.Add ( procedureTn.Name,procedureTn.Parent.Name ); else

              keyChain[procedureTn.Name] = procedureTn.Parent.Name;
            Method        currentMethod = currentProcedure.Test;
            if ( currentMethod != null ) {
              TreeNode methodTn  = procedureTn.Nodes[procedureTn.Nodes.Add ( createOjbectNode ( currentMethod.GetType().Name,currentMethod.Id ) )];
              if ( currentMethod.Segments != null ) {
                int segmentsCount = currentMethod.Segments.Count;
                for ( int segmentLoc = 0;segmentLoc < segmentsCount;segmentLoc++ ) {
                  Segment currentSegment  = currentMethod.Segments[segmentLoc];
                  if ( currentSegment != null ) {
                    TreeNode segmentTn    = methodTn.Nodes[methodTn.Nodes.Add ( createOjbectNode ( currentSegment.GetType().Name,currentSegment.Id ) )];
                    if ( !keyChain.ContainsKey ( segmentTn.Name ) ) keyChain.Add ( segmentTn.Name,methodTn.Parent.Name ); else

                      keyChain[segmentTn.Name] = methodTn.Parent.Name;
                  }
                }
              }
            }
          }
        }
      }
    }
  }
  #region Implement Dispose
  public void Dispose ( ) {
    // Once the handler is detached, later list changes no longer rebuild this object's tree.
    Sequences.ContentChanged -= SequencesContentChanged;
  }

  public void AddSequencesEvent ( ) {
    // Each call adds one more subscription, so calling it twice without a detach makes every
    // change rebuild the tree twice.
    Sequences.ContentChanged += SequencesContentChanged;
  }

  #endregion
  private void SequencesContentChanged ( object sender,TAList<Sequence>.TAListChangedEventArgs e ) {
    // Structural changes rebuild the tree; any other change type throws NotImplementedException.
    switch ( e.Triggered ) {
      case changTypes.Added:
      case changTypes.Deleted:
      case changTypes.Cut:
      case changTypes.Paste:
      case changTypes.Reordered:
        RefreshObjecTree ( e.Triggered );
        break;
      default:
        throw new NotImplementedException ( Resources.Sequence_ProceduresContentChanged_The_trigger_event_has_not_been_implemented );
    }
  }
  public Experiment ( ) {

    AddSequencesEvent ( );
  }

  public Experiment ( bool instOffline,Experiment source )
    : base ( instOffline,source ) {
    this.instOffline = instOffline;
    AddSequencesEvent ( );
  }
  public void ClearSequenceCache ( ) {
    // Empties the registry and the procedure list and cache of each non-null sequence; the
    // Sequences list itself is kept.
    internalSequences.Clear();
    foreach ( Sequence currect in Sequences ) {
      if ( currect != null ) currect.ClearProcdureCache();
    }
    internalSequences.Clear();
  }
}
}
