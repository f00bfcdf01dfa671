/*
 * Declares variable lists kept per axis, addressed by axis index and variable Guid.
 */
using System;

namespace CalroVex.Utils
{
  public interface IGraphAxisDefaultsCollection
  {
    int Count { get; }

    void AddVariable(int axisIndex, Guid variableId);

    void ClearVariables(int axisIndex);
  }
}
