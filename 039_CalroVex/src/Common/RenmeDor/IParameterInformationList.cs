/*
 * Describes a read-only list of ParameterInformation that also has its own mutation methods and an
 * export mode value. Add and ReplaceAt return bool and AddRange returns an int, so callers can
 * learn whether, or how many, entries were taken. UpdateAll takes a function that maps an item and
 * an int to a new item.
 */
using System;
using System.Collections.Generic;
using CalroVex.Utils;

namespace CalroVex.Common.RenmeDor
{
    public interface IParameterInformationList : IReadOnlyList<ParameterInformation>
    {
        ParameterInformationExportMode ExportModes { get; }
        bool Add(ParameterInformation parameterInformation);
        int AddRange(IEnumerable<ParameterInformation> parameterInformation);
        void RemoveAt(int index);
        bool ReplaceAt(int index, ParameterInformation parameterInformation);
        int FindIndex(Predicate<ParameterInformation> predicate);
        void RemoveAll(Predicate<ParameterInformation> predicate);
        void UpdateAll(Func<ParameterInformation, int, ParameterInformation> updateParameterInformation);
    }
}
