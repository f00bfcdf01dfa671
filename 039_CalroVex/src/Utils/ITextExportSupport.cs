/*
 * Declares only a read-only Guid zone identifier.
 */
using System;

namespace CalroVex.Utils
{
  public interface ITextExportSupport
  {
    Guid ZoneId { get; }
  }
}
