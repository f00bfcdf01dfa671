namespace CalroVex.Rheology.EvmeLio.Ls1ClientComms {

   /// <summary>
   /// Event IDs passed to ILog; values run 50000 to 50010 with no gaps, so a new code should take
   /// the next free number and never reuse one, and each must fit in a ushort (max 65535).
   /// </summary>
   public class Ls1NotificationCodes {
      // 50000 - Warning - Internal Server Error
      public const ushort WarningInternalServerError = 50000;

      // 50001 - Warning - Request failed
      public const ushort WarningRequestFailed = 50001;

      // 50002 - Warning - Request timed out
      public const ushort WarningRequestTimedOut = 50002;

      // 50003 - Error - Unexpected response from server
      public const ushort ErrorUnexpectedResponse = 50003;

      // 50004 - Info - No experiment data available
      public const ushort InfoNoDataAvailable = 50004;

      // 50005 - Error - Malformed Partial Content Response header : 'Content-Range' is missing
      public const ushort ErrorMalformedPartialContentResponseHeader = 50005;

      // 50006 - Error - Malformed Partial Content Response header : 'Content-Range' is malformed
      public const ushort ErrorMalformedPartialContentResponseRange = 50006;

      // 50007 - Warning - Unexpected partial Content data length
      public const ushort WarningUnexpectedPartialContentDataLength = 50007;

      // 50008 - Error - Error - requested range not satisfiable as no experiment is active on the instrument
      public const ushort ErrorRangeNotSatisfiableHeaders = 50008;

      // 50009 - Warning - Aborted data transfer
      public const ushort WarningDataTransferFailed = 50009;

      // 50010 - Warning - Experiment is missing, one or more data points were not received
      public const ushort WarningExperimentMissing = 50010;
   }
}
