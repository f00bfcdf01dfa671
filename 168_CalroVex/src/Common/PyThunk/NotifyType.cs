namespace CalroVex.Common.PyThunk
{
   /// <summary>
   /// Enum to describe Nitify Tpe
   /// </summary>
   public enum NotifyType
   {
      /// <summary>
      /// None
      /// </summary>
      None = 0x0,

      /// <summary>
      /// Debug
      /// </summary>
      Debug = 0x1,

      /// <summary>
      /// Info
      /// </summary>
      Info = 0x2,

      /// <summary>
      /// Warning
      /// </summary>
      Warning = 0x4,

      /// <summary>
      /// Error
      /// </summary>
      Error = 0x8 | 0x1
   }
}
