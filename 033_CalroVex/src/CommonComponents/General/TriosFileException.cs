/*
 * A general exception that also carries the file name and adds it to the message text.
 */
using CalroVex.CommonComponents.General.Properties;
using System;

namespace CalroVex.CommonComponents.General
{
  public class TriosFileException : TriosGeneralException
  {
    public TriosFileException(string message, ushort notificationNumber, string fileName)
      : base(message, notificationNumber)
    {
      FileName = fileName;
    }

    public TriosFileException(string message, ushort notificationNumber, string fileName, Exception innerException)
      : base(message, notificationNumber, innerException)
    {
      FileName = fileName;
    }

    /// <summary>
    /// Puts the base message and the file name, or a localized placeholder when the name is null,
    /// into a localized format string.
    /// </summary>
    public override string Message
    {
      get
      {
        string baseMessage = Resources.TriosFileException_Message_;
        return String.Format(baseMessage, base.Message, FileName ?? Resources.TriosFileException_Message__null);
      }
    }

    public string FileName { get; private set; }
  }
}
