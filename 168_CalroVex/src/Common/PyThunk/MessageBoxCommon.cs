namespace CalroVex.Common.PyThunk
{
   /// <summary>
   /// Same as MessageBoxIcon in System.Windows.Forms
   /// </summary>
   public enum MessageBoxIconType
   {
      /// <summary>
      /// None
      /// </summary>
      None = 0,

      /// <summary>
      /// Hand
      /// </summary>
      Hand = 0x10,

      /// <summary>
      /// Stop
      /// </summary>
      Stop = 0x10,

      /// <summary>
      /// Error
      /// </summary>
      Error = 0x10,

      /// <summary>
      /// Question
      /// </summary>
      Question = 0x20,

      /// <summary>
      /// Exclamation
      /// </summary>
      Exclamation = 0x30,

      /// <summary>
      /// Warning
      /// </summary>
      Warning = 0x30,

      /// <summary>
      /// Asterisk
      /// </summary>
      Asterisk = 0x40,

      /// <summary>
      /// Information
      /// </summary>
      Information = 0x40
   }






   /// <summary>
   /// Same as MessageBoxButton in System.Windows.Forms
   /// </summary>
   public enum MessageBoxButtonType
   {
      /// <summary>
      /// OK
      /// </summary>
      OK = 0,

      /// <summary>
      /// OkCancel
      /// </summary>
      OKCancel = 1,

      /// <summary>
      /// AbortRetryIgnore
      /// </summary>
      AbortRetryIgnore = 2,

      /// <summary>
      /// YesNoCancel
      /// </summary>
      YesNoCancel = 3,

      /// <summary>
      /// YesNo
      /// </summary>
      YesNo = 4,

      /// <summary>
      /// Retry Cancel
      /// </summary>
      RetryCancel = 5
   }






   /// <summary>
   /// Same as MessageBoxResult in System.Windows.Forms
   /// </summary>
   public enum MessageBoxResults
   {
      /// <summary>
      /// None
      /// </summary>
      None = 0,
      /// <summary>
      /// OK
      /// </summary>
      OK = 1,

      /// <summary>
      /// Cancel
      /// </summary>
      Cancel = 2,

      /// <summary>
      /// Abort
      /// </summary>
      Abort = 3,

      /// <summary>
      /// Retry
      /// </summary>
      Retry = 4,

      /// <summary>
      /// Ignore
      /// </summary>
      Ignore = 5,

      /// <summary>
      /// Yes
      /// </summary>
      Yes = 6,

      /// <summary>
      /// No
      /// </summary>
      No = 7
   }
}
