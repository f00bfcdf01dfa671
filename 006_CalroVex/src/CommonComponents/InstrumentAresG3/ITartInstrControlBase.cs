using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// General purrpose wrapper to help insolate instrument communications from rest of software system 
    /// </summary>
    public interface ITartInstrControlBase:IInstrControlBase
    {
        /// <summary>
        /// InstrType here is InstrumentType. ITartInstrument.InstrType is a different enum,
        /// TartInstrType, so the two do not convert directly.
        /// </summary>
        ISuperTartDB Tart { get; }
        TartValueScalarDictionary TartScalarDic { get; }
        InstrumentType InstrType { get; }
        /// <summary>
        /// MergeOptions writes option scalars into destBucket. IsOptionScalar tells whether a given
        /// id belongs to that option set.
        /// </summary>
        void MergeOptions(ScalarBucket destBucket);
        bool IsOptionScalar(System.Guid id);
    }
}
