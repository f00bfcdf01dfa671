namespace CalroVex.CommonComponents.PyThunk.Instrument
{
   /// <summary>
   /// Dialog to allow one to query the sample information (sample name, operator
   /// name, note and project).
   /// </summary>
   public interface ISampleNameDialog
   {
      /// <summary>
      /// Query the sample information (sample name, operator name, notes, project)
      /// </summary>
      /// <param name="sampleName"></param>
      /// <param name="operatorName"></param>
      /// <param name="notes"></param>
      /// <param name="project"></param>
      /// <returns></returns>
      bool QuerySampleNameEx(ref string sampleName, ref string operatorName, ref string notes, ref string project);
   }
}
