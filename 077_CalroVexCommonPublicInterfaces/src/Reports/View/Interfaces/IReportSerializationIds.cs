using System;

namespace CalroVex.Common.PublicInterfaces.Reports.View.Interfaces
{
   /// <summary>
   /// Container of serialization ID used to serialize report object
   /// </summary>
   public interface IReportSerializationIds
   {
      /// <summary>
      /// define ID of ViewSettings of report object, since it is always serialized,
      /// which must be base class
      /// </summary>
      Int16 ReportViewSettings { get; }
      /// <summary>
      /// Short type ids written into the serialized report; changing one makes saved reports
      /// unreadable.
      /// </summary>
      Int16 ReportViewPresentationSettings { get; }
      Int16 ReportViewDataSettings { get; }
      Int16 ReportViewDataProcedureSettings { get; }
      Int16 ReportViewsAndTypes { get; }
      Int16 ReportBlockDefinition { get; }
      Int16 ReportBlockGraphDefinition { get; }
      Int16 ReportBlockTableDefinition { get; }
      Int16 ReportBlockFieldDefinition { get; }
      /// <summary>
      /// ReportBlockDefinitions is the container id and ReportBlockDefinition is a single block's
      /// id; they must stay distinct.
      /// </summary>
      Int16 ReportBlockDefinitions { get; }
      Int16 ReportBlockTableListDefinition { get; }
      Int16 ReportBlockImageDefinition { get; }
      Int16 ReportNamedBlockDefinition { get; }
      Int16 ReportIdentifiedBlockDefinition { get; }
   }
}
