using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.CommonComponents.Variables;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonSignalsService
{
    /// <summary>
    /// The signals service: the instrument's signals and the variables made from them.
    /// Each instrument type keeps its own map from the signal id the instrument reports to the
    /// variable shown for it.
    /// </summary>
    public interface ISignalsService : IService, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Maps a signal id of an instrument type to the variable <paramref name="variableId"/>,
        /// with an optional unit string and display label.
        /// </summary>
        void Add(MercuryInstrumentTypes instrumentType, int signalId, IVariablesHandler variablesHandler, Guid variableId,
                 string units = "", string description = "");

        /// <summary>
        /// As the other Add, with the instrument's associations for the signal kept as the
        /// variable's metadata.
        /// </summary>
        void Add(MercuryInstrumentTypes instrumentType, int signalId, IVariablesHandler variablesHandler, Guid variableId,
                 string units, object metaData);

        /// <summary>
        /// As the other Add, with no unit string.
        /// </summary>
        void Add(MercuryInstrumentTypes instrumentType, int signalId, IVariablesHandler variablesHandler, Guid variableId,
                 object metaData);

        /// <summary>
        /// The variable mapped to the signal id of the instrument type, or null when there is none.
        /// </summary>
        IMercuryVariable Find(MercuryInstrumentTypes instrumentType, int signalId);

        /// <summary>
        /// True when the signal id of the instrument type is mapped.
        /// </summary>
        bool ContainsKey(MercuryInstrumentTypes instrumentType, int signalId);

        /// <summary>
        /// The mapped signal ids of the instrument type.
        /// </summary>
        ICollection<int> Keys(MercuryInstrumentTypes instrumentType);

        /// <summary>
        /// The signal ids of the instrument type with their variables.
        /// </summary>
        IEnumerable<KeyValuePair<int, IMercuryVariable>> GetEnumerator(MercuryInstrumentTypes instrumentType);

        /// <summary>
        /// Makes variables that are not mapped to a signal.
        /// </summary>
        IMercuryVariableFactory Factory { get; }

        /// <summary>
        /// Formats a signal value for display.
        /// </summary>
        IMercuryVariableFormatter Formatter { get; }

        /// <summary>
        /// Converts signal values between the instrument's units and the display units.
        /// </summary>
        IMercuryVariableConverter Converter { get; }
    }
}
