/*
 * Holds one ushort notification number as a compile-time constant.
 */
namespace CalroVex.InstrumentGeneralUI.Properties
{
  public class NotificationNumber
  {
    public const ushort NotifyPointGraphControlIdleFailed = 14300;
  }
  }
