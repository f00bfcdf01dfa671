/*
 * Menu item wrapper that adds a Guid identifier.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;

namespace Trios.Bqr
{
  public interface IBqrMethodMenuItemWrapper : IMenuItemWrapper
  {
    Guid Id { get; }
  }
}
