using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.PyThunk
{
   /// <summary>
   /// Script-side analysis document: analysis results of script models are added to it. The
   /// document itself is built by the application's analysis document factory.
   /// </summary>
   public class AnalysisDocument
   {
      private readonly IAnalysisDocWrapper wrapper;
      private string fileName;

      /// <summary>
      /// A new document from the default template.
      /// </summary>
      public AnalysisDocument()
      {
         IAnalysisDocFactory factory = DocHelper;
         if (factory != null)
            wrapper = factory.Create();
      }

      /// <summary>
      /// Opens the file, or makes a new document saved under that name.
      /// </summary>
      public AnalysisDocument(string fileName)
      {
         this.fileName = fileName;
         IAnalysisDocFactory factory = DocHelper;
         if (factory != null)
            wrapper = factory.Load(fileName);
      }

      public bool IsValid
      {
         get { return wrapper != null && wrapper.Doc != null; }
      }

      public string FileName
      {
         get { return IsValid ? wrapper.FileName : fileName; }
         set
         {
            fileName = value;
            if (IsValid)
               wrapper.FileName = value;
         }
      }

      public bool AddAnalysis(IScriptModelInterface model)
      {
         if (!IsValid || model == null)
            return false;
         return wrapper.AddAnalysis(model);
      }

      private static IAnalysisDocFactory DocHelper
      {
         get
         {
            return ((IHasPyThunkInterfaceFactory)MainApp.App).PyThunkInterfaceFactory.AnalysisDocHandler as IAnalysisDocFactory;
         }
      }
   }
}
