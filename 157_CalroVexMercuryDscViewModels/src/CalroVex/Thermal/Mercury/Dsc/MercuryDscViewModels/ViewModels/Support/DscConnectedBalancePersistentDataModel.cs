using System.Collections.Generic;
using System.Xml.Serialization;
using CalroVex.MercuryDscViewModels;

namespace CalroVex.Thermal.Mercury.Dsc.MercuryDscViewModels.ViewModels.Support
{
   /// <summary>
   /// Data model that is serialized to and from disk to persist the state of the connected balance page
   /// </summary>
   [System.Serializable]
   public class DscConnectedBalancePersistentDataModel
   {
      /// <summary>
      /// XmlSerializer writes each row as a repeated element directly under the root, with no
      /// wrapper element. It needs a public setter and a public parameterless constructor.
      /// </summary>
      [XmlElement] public List<DscConnectedBalanceRowModel> Rows { get; set; } = new List<DscConnectedBalanceRowModel>();

      /// <summary>
      /// Default constructor used by serializer.  Do not use in code.
      /// </summary>
      public DscConnectedBalancePersistentDataModel() { }

      /// <summary>
      /// Initialize with an existing list of connected balance rows and make a copy.
      /// Needed to serialize the list
      /// </summary>
      /// <param name="rows"></param>
      public DscConnectedBalancePersistentDataModel(IEnumerable<DscConnectedBalanceRowModel> rows)
      {
         // A null rows argument throws here, because the property initializer runs first and Rows
         // is never null.
         foreach (DscConnectedBalanceRowModel row in rows)
         {
            // Only references are added. The new list is separate, but the rows are still the same
            // objects as the caller's.
            Rows.Add(row);
         }
      }
   }

   /// <summary>
   /// Data model for a row of the connected balance page
   /// </summary>
   [System.Serializable]
   public class DscConnectedBalanceRowModel
   {
      /// <summary>
      /// Every property needs a public getter and setter so XmlSerializer can round-trip it. A
      /// property without them is silently left out of the file.
      /// </summary>
      [XmlElement] public int RowId { get; set; } = 0;
      [XmlElement] public int PanNumber { get; set; }
      [XmlElement] public bool IsReferencePan { get; set; } = false;
      /// <summary>
      /// Enums are written by member name. If a member is renamed or removed, files saved earlier
      /// stop loading.
      /// </summary>
      [XmlElement] public InstrumentSupport.TrayAndPans.MercuryPanTypesEnum PanType { get; set; }
      /// <summary>
      /// A null SampleName is not written at all, and it reads back as null.
      /// </summary>
      [XmlElement] public string SampleName { get; set; }
      [XmlElement] public double SampleMass { get; set; } = 0.0;
      [XmlElement] public double PanMass { get; set; } = 0.0;
      [XmlElement] public bool IsRowComplete { get; set; } = false;
      [XmlElement] public DscConnectedBalanceRowMeasureState RowMeasureState { get; set; }

      /// <summary>
      /// Default constructor used by serializer.  Do not use in code.
      /// </summary>
      public DscConnectedBalanceRowModel() { }

      /// <summary>
      /// Initialize the model with given values
      /// </summary>
      /// <param name="rowId"></param>
      /// <param name="panNumber"></param>
      /// <param name="isReferencePan"></param>
      /// <param name="panType"></param>
      /// <param name="sampleName"></param>
      /// <param name="sampleMass"></param>
      /// <param name="panMass"></param>
      /// <param name="isRowComplete"></param>
      /// <param name="rowMeasureState"></param>
      public DscConnectedBalanceRowModel(int rowId,
                                         int panNumber,
                                         bool isReferencePan,
                                         InstrumentSupport.TrayAndPans.MercuryPanTypesEnum panType,
                                         string sampleName,
                                         double sampleMass,
                                         double panMass,
                                         bool isRowComplete,
                                         DscConnectedBalanceRowMeasureState rowMeasureState)
      {
         RowId = rowId;
         PanNumber = panNumber;
         IsReferencePan = isReferencePan;
         PanType = panType;
         SampleName = sampleName;
         SampleMass = sampleMass;
         PanMass = panMass;
         IsRowComplete = isRowComplete;
         RowMeasureState = rowMeasureState;
      }
   }
}
