namespace CalroVex.Common.PyThunk
{
   /// <summary>
   /// Video play modes
   /// </summary>
   public enum VideoPlayMode
   {
      /// <summary>
      /// Close
      /// </summary>
      Close = 0,

      /// <summary>
      /// Loop
      /// </summary>
      Loop = 1,

      /// <summary>
      /// Once
      /// </summary>
      Once = 2
   }
}
