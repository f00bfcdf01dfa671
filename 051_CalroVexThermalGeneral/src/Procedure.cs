/*
 * Models one procedure: its name, its pre-test, test, post-test and run methods, its state, sample
 * and test info, and its calibration IDs, serialized with id and type attributes. The parent
 * sequence is a back-reference that is not serialized, and Sequence sets it when it rebuilds its
 * registry. Setting InstOffline to true pushes the flag one level down into the objects this
 * procedure refers to.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using CalroVex.XmlRpc.Properties;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral
{
[Serializable]
public class Procedure : ExperimentBase
{

  public Procedure()
    : base()
  {
    type = "Procedure-NGTGA";
  }
  public Procedure(bool instOffline, Procedure source)
    : base(instOffline, source)
  {
    type = "Procedure-NGTGA";
    this.instOffline = instOffline;
  }
  #region Public Properties
  [XmlIgnore]
  public bool InstOffline
  {
    set
    {
      instOffline = value;
      if ( instOffline ) // Fill diffrent interface with offline if defined in the procedure even if not selected
      {
        // Only the public instance fields declared on Procedure itself are scanned, so the private
        // sequence back-reference is never changed.
        System.Reflection.FieldInfo[] procedureFields = this.GetType().GetFields( System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly );
        foreach ( System.Reflection.FieldInfo procedureFieldInfo in procedureFields )
        {
          object referenced = procedureFieldInfo.GetValue( this );
          if ( referenced != null )
          {
            // Objects that lack a public instOffline field, such as the id and type strings, are
            // skipped. The field is set directly, so the objects' own InstOffline setters do not
            // run and nothing deeper is reached.
            System.Reflection.FieldInfo instOfflineField = referenced.GetType().GetField( "instOffline", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance );
            if ( instOfflineField != null )   // fills procedure Pre/Test/Post object offline mode value
            {
              instOfflineField.SetValue( referenced, value );
            }
          }
        }
      }
    }
    get
    {
      return instOffline;
    }
  }
  [XmlAttribute(AttributeName = "id")]
  public string Id
  {
    set
    {
      this.id = value;
    }
    get
    {
      // An empty id gets a new GUID on first read, and that GUID then stays fixed.
      if (string.IsNullOrEmpty(this.id)) this.id = Guid.NewGuid().ToString();
      return this.id;
    }
  }
  [XmlIgnore]public string id;


  [XmlAttribute][Localizable(false)] public string type = "Procedure-NGTGA";
  #endregion
  #region Public Fields
  [XmlIgnore]
  public Sequence Sequence
  {
    set
    {
      this.sequence = value;
    }
    get
    {
      return this.sequence;
    }
  }
  [XmlIgnore]
  public string SequenceId
  {
    get
    {
      if ( Sequence != null )
        return Sequence.id;
      // Returns an empty string, not null, whenever no parent has been set, for example right
      // after deserialization.
      return "";
    }
  }
  public TAStringSet Name = new TAStringSet( Resources.Procedure_Name_Unassigned);
  private Sequence sequence;
  public Method PreTest; public Method Test; public Method PostTest; public Method Run;
  public TestState TestState;
  public SampleInfo SampleInfo;
  public TestInfo TestInfo;
  public TAStringSet Layout;
  public CalibrationSetIDs CalibrationSetIDs;
  #endregion
}
}
