namespace CalroVex.Common.PyThunk
{
   /// <summary>
   /// Enum to describe allowed sound types
   /// </summary>
   public enum SoundType
   {
      /// <summary>
      /// Asterisk sound type
      /// </summary>
      Asterisk = 0,

      /// <summary>
      /// Beep sound type
      /// </summary>
      Beep = 1,

      /// <summary>
      /// Exclaimation sound type
      /// </summary>
      Exclamation = 2,

      /// <summary>
      /// Hand sound type
      /// </summary>
      Hand = 3,

      /// <summary>
      /// Question sound type
      /// </summary>
      Question = 4,

      /// <summary>
      /// General sound type
      /// </summary>
      Default = Asterisk
   }
}
