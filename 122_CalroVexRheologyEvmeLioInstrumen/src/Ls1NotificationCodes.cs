/*
 * Defines the LS1 notification codes as ushort constants numbered without gaps from 50000 to
 * 50022, one value per name, each name beginning with its level: Info, Warning or Error.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
  /// <summary>
  /// Because these are const, each value is compiled into the code that uses it, so renumbering an
  /// existing code means rebuilding those callers.
  /// </summary>
  public class Ls1NotificationCodes
  {
    public const ushort WarningInternalServerError                = 50000;
    public const ushort WarningRequestFailed                      = 50001;
    public const ushort WarningRequestTimedOut                    = 50002;
    public const ushort ErrorUnexpectedResponse                   = 50003;
    public const ushort InfoNoDataAvailable                       = 50004;
    public const ushort ErrorMalformedPartialContentResponseHeader= 50005;
    public const ushort ErrorMalformedPartialContentResponseRange = 50006;
    public const ushort ErrorMalformedPartialContentDataLength    = 50007;
    public const ushort ErrorRangeNotSatisfiableHeaders           = 50008;
    public const ushort ErrorSomethingWentWrong                   = 50009;
    public const ushort InfoFinishedDataLogMovedFile              = 50010;
    public const ushort InfoReceivedDataFilePathMovedFile         = 50011;
    public const ushort ErrorFinishedDataLogMoveFailed            = 50012;
    public const ushort ErrorReceivedDataFilePathMoveFailed       = 50013;
    public const ushort ErrorFailedToUseGivenFilePath             = 50014;
    public const ushort InfoFinishedPeakValleyMoveFile            = 50015;
    public const ushort ErrorFinishedPeakValleyMoveFailed         = 50016;
    public const ushort ErrorFailedToProcessData                  = 50017;
    public const ushort ErrorCannotFindAssociatedTdfFile          = 50018;
    public const ushort ErrorDataReductionAndCsvExportFailed      = 50019;
    public const ushort WarningDataWindowLimitExceeded            = 50020;
    public const ushort WarningPeakValleyDetectionStopped         = 50021;
    /// <summary>
    /// Highest code in use, so 50023 is the next free value. The numbers are not grouped by level;
    /// the name prefix is the only sign of severity.
    /// </summary>
    public const ushort WarningUnsupportedPartialRange            = 50022;
  }
}
