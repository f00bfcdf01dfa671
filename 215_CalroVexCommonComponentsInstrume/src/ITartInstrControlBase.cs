using System;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Tart instrument interface to control components base class
    /// </summary>
    public interface ITartInstrControlBase : IInstrControlBase
    {

        // expose tart

        ISuperTartDB Tart { get; }

        // for NewInstrControl constructor usage

        TartValueScalarDictionary TartScalarDic { get; }

        // consumer sometimes needs access to instr type to decide on def

        InstrumentType InstrType { get; }

        // allow to pull options into bag for persist

        void MergeOptions( ScalarBucket destBucket );

        /// <summary>
        /// Tells whether a scalar id belongs to the options MergeOptions gathers.
        /// </summary>
        bool IsOptionScalar( Guid id );

    };
 
}
