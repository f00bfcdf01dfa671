/*
 * Models a sequence of procedures: a serialized public list plus a GUID-keyed registry that is
 * rebuilt from the list when a lookup misses or the counts differ. During those rebuilds, each
 * procedure gets a back-reference to this sequence. Registering a procedure or setting the GUID
 * array swaps in a new list and moves the change handler to it. When offline, the flag is pushed
 * down to the procedures and the GUID array is ignored in favour of the list.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.XmlRpc.Properties;
using System.Xml.Serialization;

namespace CalroVex.ThermalGeneral
{
[Serializable]
[XmlInclude(typeof(ScheduleTime))]
public class Sequence:ExperimentBase, IDisposable // NGTGA_TestType
{

  public Sequence()
    : base()
  {
    type = "Sequence-NGTGA";
    Procedures.ContentChanged += ProceduresContentChanged;
  }
  public Sequence(bool instOffline, Sequence source)
    : base(instOffline, source)
    {
      this.instOffline = instOffline;
      type = "Sequence-NGTGA";
      Procedures.ContentChanged += ProceduresContentChanged;
    }
  #region Public Fields
  [XmlAttribute(AttributeName = "id")]
  public string Id
  {
    set
    {
      this.id = value;
    }
    get
    {
      if (string.IsNullOrEmpty(this.id)) this.id = Guid.NewGuid().ToString();
      return this.id;
    }
  }

  [XmlAttribute][Localizable(false)] public string type = "Sequence-NGTGA";
  [XmlIgnore]
  public bool InstOffline
  {
    set
    {
      instOffline = value;
      if (instOffline) // offline always works with cashe
      {
        // Only a true value is pushed down, and each procedure then forwards it to its own fields.
        if ( Procedures != null && Procedures.Count > 0 )
        {
          foreach ( Procedure singleProc in Procedures )
          {
            singleProc.InstOffline = instOffline;
          }
        }
      }
    }
    get
    {
      return instOffline;
    }
  }
  public ScheduleTime Schedule;
  public TAStringSet Description;
  public TAStringSet Comments;
  public TAStringSet Name;
  [XmlIgnore]public string id;           // Attribute of Sequence
  public TAList<Procedure> Procedures = new TAList<Procedure>();
  public TABoolSet SampleSequencingEnable;
  #endregion
  #region Private Fields
  string selectedProcedureGuid = "";
  string scheduledProcedureGuid;
  private TANameObjectCollection<Procedure> internalProcedures = new TANameObjectCollection<Procedure>();
  #endregion
  [XmlIgnore]
  public string ScheduledProcedureGuid
  {
    set {
      this.scheduledProcedureGuid = value;
    }
    get {
      return this.scheduledProcedureGuid;
    }
  }

  #region Boolean Class
  void ProceduresContentChanged(object sender, TAList<Procedure>.TAListChangedEventArgs e)
  {
    // On a structural change this calls RefreshObjecTree, which is empty in this class; any other
    // change type throws NotImplementedException.
    switch (e.Triggered)
    {
      case changTypes.Added:
      case changTypes.Deleted:
      case changTypes.Cut:
      case changTypes.Paste:
      case changTypes.Reordered:
        RefreshObjecTree(e.Triggered);
        break;
      default:
        throw new NotImplementedException(Resources.Sequence_ProceduresContentChanged_The_trigger_event_has_not_been_implemented);
    }
  }
  #endregion
  #region Interface
  public void ClearProcdureCache()
  {
    // Empties both the list and the registry, so lookups find nothing until procedures are added
    // again.
    Procedures.Clear();
    internalProcedures.Clear();
  }
  public Procedure GetRegisteredProcedure(string procedureGUID)
  {
    Procedure ret = null;
    // A miss triggers a full rebuild rather than a single insert, so a procedure added straight to
    // the list is found on its first lookup.
    if (!internalProcedures.ContainsKey(procedureGUID))
    {
      internalProcedures.Clear();
      // Walking backwards keeps RemoveAt from shifting entries not yet visited. For example, with
      // [A, null, B], index 1 is removed, then A and B are registered.
      for (int i = Procedures.Count - 1; i >= 0; i--)
      {
        if (Procedures[i] == null) Procedures.RemoveAt(i);
      }
      foreach (Procedure p in Procedures)
      {
        p.Sequence = this;
        // Keys come from the id field, not from the Id property, so no GUID is generated at this
        // point.
        internalProcedures.Add(p.id, p);
      }
    }
    // A GUID that is still missing after the rebuild returns null.
    if (internalProcedures.ContainsKey(procedureGUID))
    {
      ret = internalProcedures[procedureGUID];
    }
    return ret;
  }
  public void SetRegisteredProcedure(string procedureGUID, Procedure procedure)
  {
    // Unlike SetRegisteredSequence in Experiment, this sets neither the procedure's id nor its
    // Sequence back-reference.
    internalProcedures[procedureGUID] = procedure;
    Procedures.ContentChanged -= ProceduresContentChanged;
    Procedures = internalProcedures.AllValues;
    Procedures.ContentChanged += ProceduresContentChanged;
  }
  #endregion
  [XmlIgnore]
  public string[] procedureGUIDs
  {
    set
    {
      // When offline, the array is ignored, and the registry is rebuilt from the list with
      // back-references set.
      if (InstOffline)
      {
        internalProcedures.Clear();
        foreach (Procedure p in Procedures)
        {
          p.Sequence = this;
          internalProcedures.Add(p.id, p);
        }
        return;
      }
      else
      {
        // An empty registry is first seeded from the list, so the GUID lookups below can find
        // procedures that already exist.
        if (internalProcedures.Count == 0)
          foreach (Procedure p in Procedures)
          {
            internalProcedures[p.id] = p;
          }

        TANameObjectCollection<Procedure> newInternalProcedures = new TANameObjectCollection<Procedure>();
        // The new registry follows the order of value, so ["b","a"] keeps b before a; GUIDs not in
        // value are dropped.
        foreach (string guid in value)
        {
          newInternalProcedures.Add(guid, internalProcedures[guid]);
          if (internalProcedures[guid] != null)
            internalProcedures[guid].Sequence = this;
        }
        internalProcedures = newInternalProcedures;
        Procedures.Clear();
        Procedures.ContentChanged -= ProceduresContentChanged;
        Procedures = internalProcedures.AllValues;
        Procedures.ContentChanged += ProceduresContentChanged;
      }
    }
    get {
      // The rebuild is skipped whenever the counts match, even if the list and the registry hold
      // different procedures.
      if (internalProcedures.Count != Procedures.Count)
      {
        internalProcedures.Clear();
        foreach (Procedure p in Procedures)
        {
          p.Sequence = this;
          internalProcedures.Add(p.id, p);
        }
      }
      return internalProcedures.AllKeys;
    }
  }
  [XmlIgnore]
  public string SelectedProcedureGuid
  {
    set {
      this.selectedProcedureGuid = value;
    }
    get {
      return this.selectedProcedureGuid;
    }
  }
  public void Dispose()
  {
    Procedures.ContentChanged -= ProceduresContentChanged;
  }
  public override void RefreshObjecTree (changTypes changeType )
  {
  }

}

}
