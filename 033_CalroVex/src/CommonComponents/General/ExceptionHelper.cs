/*
 * Maps file-system and stream exceptions to a localized message and a small error number, so
 * callers can report known I/O failures in a uniform way. The file check and the stream check each
 * test one exception against a fixed set of types and fill both out values; the two
 * IsKnownFileOrStreamException overloads try the file check first, then the stream check. One
 * overload only reports the match, while the other wraps it in a TriosFileException whose
 * notification code is a caller base plus the error number.
 */
using System;
using System.Security;
using CalroVex.CommonComponents.General.Properties;
using System.IO;

namespace CalroVex.CommonComponents.General
{
  public static class ExceptionHelper
  {
    /// <summary>
    /// Error numbers from 1 to 6, one per recognised exception type; they are added to a caller's
    /// base code, so their values must stay distinct.
    /// </summary>
    public const ushort SecurityExceptionErrorNumber = 1;
    public const ushort UnauthorizedAccessErrorNumber = 2;
    public const ushort DirectoryNotFoundErrorNumber = 3;
    public const ushort FileNotFoundErrorNumber = 4;
    public const ushort EndOfStreamErrorNumber = 5;
    public const ushort PathTooLongErrorNumber = 6;

    public static bool IsKnownFileOrStreamException(Exception e, out string errorMessage, out ushort errorNumber)
	  {
		  // If the file check fails, it has already set the out values to empty and zero; the
		  // stream check then overwrites them, so the reset below only repeats that state.
		  if (IsKnownFileException(e, out errorMessage, out errorNumber)
			    || IsKnownStreamException(e, out errorMessage, out errorNumber))
		    return true;

		  errorMessage = String.Empty;
		  errorNumber = 0;
		  return false;
	  }

    /// <summary>
    /// Returns null rather than throwing when the exception is not recognised, so callers must test
    /// the result before throwing it.
    /// </summary>
    public static TriosFileException IsKnownFileOrStreamException(Exception e, string fileName, string fullErrorMessage, ushort baseNotificationCode)
    {
      string errorMessage;
      ushort errorNumber;
      if (IsKnownFileException(e, out errorMessage, out errorNumber)
          || IsKnownStreamException(e, out errorMessage, out errorNumber))
        return new TriosFileException(string.Format(fullErrorMessage, errorMessage), (ushort)(baseNotificationCode + errorNumber), fileName, e);

      return null;
    }

    public static bool IsKnownFileException(Exception e, out string errorMessage, out ushort errorNumber)
    {
      // Each test uses "as", so derived exception types also match, and a null exception matches
      // nothing and falls through to false with an empty message and zero.
      var securityException = e as SecurityException;
      if (securityException != null)
      {
        errorMessage = ExceptionResources.ExceptionHelper_IsKnownFileException_A_security_exception_occurred;
        errorNumber = SecurityExceptionErrorNumber;
        return true;
      }

      var unauthorizedAccessException = e as UnauthorizedAccessException;
      if (unauthorizedAccessException != null)
      {
        errorMessage = ExceptionResources.ExceptionHelper_IsKnownFileException_This_file_cannot_be_accessed;
        errorNumber = UnauthorizedAccessErrorNumber;
        return true;
      }

      var directoryNotFoundException = e as DirectoryNotFoundException;
      if (directoryNotFoundException != null)
      {
        errorMessage = ExceptionResources.ExceptionHelper_IsKnownFileException_This_directory_was_not_found;
        errorNumber = DirectoryNotFoundErrorNumber;
        return true;
      }

      var pathTooLongException = e as PathTooLongException;
      if (pathTooLongException != null)
      {
        errorMessage = ExceptionResources.ExceptionHelper_IsKnownFileException_This_path_was_too_long;
        errorNumber = PathTooLongErrorNumber;
        return true;
      }

      var fileNotFoundException = e as FileNotFoundException;
      if (fileNotFoundException != null)
      {
        errorMessage = ExceptionResources.ExceptionHelper_IsKnownFileException_The_file_was_not_found;
        errorNumber = FileNotFoundErrorNumber;
        return true;
      }

      errorMessage = string.Empty;
      errorNumber = 0;
      return false;
    }

    public static bool IsKnownStreamException(Exception e, out string errorMessage, out ushort errorNumber)
    {
      // EndOfStreamException is the only stream case; its message tells the user the file is too
      // short.
      var endOfStreamException = e as EndOfStreamException;
      if (endOfStreamException != null)
      {
        errorMessage = ExceptionResources.ExceptionHelper_IsKnownStreamException_The_file_is_too_short;
        errorNumber = EndOfStreamErrorNumber;
        return true;
      }

      errorMessage = string.Empty;
      errorNumber = 0;
      return false;
    }
  }
}
