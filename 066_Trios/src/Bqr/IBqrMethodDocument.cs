/*
 * Contract for a Bqr method document. It combines many application-document roles, such as
 * writing, transactions, undo, views, command handling, dirty tracking and disposal. On top of
 * these it adds its procedure, its method scalars, an enabled flag, a model save path and a hook
 * for moving to a new save location.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Utils;

namespace Trios.Bqr
{
  public interface IBqrMethodDocument : 
    IAppDoc,
    IAppDocMain,
    ITransactionable,
    ILegacyFormatReadable,
    IWritable,
    IAppDocEx,
    IViewableDoc,
    ICmdConsumer,
    IUndoableDoc,
    IDirty,
    IAppViewFactory,
    IDisposable
  {
   IProcedure Procedure { get;  }
   IEnumerable<Scalar> MethodScalars { get; }
   bool Enabled { get; }

    string GetMethodModelFileSavePath();
    void ToBeSavedToNewLocation(string newFileName, string newResultsDirectory, bool saveAsNewMethodFile);
  }
}
