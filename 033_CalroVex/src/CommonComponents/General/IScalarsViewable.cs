/*
 * A transactionable source of scalars by location, with a list of visible locations and an events
 * manager.
 */
using System.Collections.Generic;

namespace CalroVex.CommonComponents.General;

public interface IScalarsViewable : ITransactionable
{
    Scalar GetScalar(ScalarLocation location);

    List<ScalarLocation> VisibleScalars { get; }
    TransactedEventsManager Events { get; }
}
