namespace CalroVex.CommonComponents.PyThunk
{
   /// <summary>
   /// This class is an interface for handling exceptions within scripting.
   /// 
   /// </summary>
   public class ExceptionHdlr
   {
      /// <summary>
      /// The argument is ignored; construction has no effect.
      /// </summary>
      public ExceptionHdlr(
          object obj)
      {     
      }  
   }
}
