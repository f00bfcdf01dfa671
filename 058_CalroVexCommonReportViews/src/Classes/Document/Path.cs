/*
 * Holds a settable string value behind the IAccessor<string> interface.
 */
#nullable enable
using CalroVex.Common.PublicInterfaces.Core.Interfaces;

namespace CalroVex.Common.ReportViews.Classes.Document {
  internal class Path : IAccessor<string> {
    public string Value { get; set; } = default!;
  }
}
