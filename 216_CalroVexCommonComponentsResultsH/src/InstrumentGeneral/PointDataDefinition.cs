/*
 * Describes how point data of one type is shown: ordered graph definitions, ordered table
 * definitions and alternative variables, plus flags for table display and delayed update.
 * Definitions can only be appended and read by index, never removed or reordered, so an index
 * stays valid once handed out.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public class PointDataDefinition
    {
        private readonly List<PointDataGraphDefinition> _graphDefinitions = new List<PointDataGraphDefinition>();
        private readonly List<PointDataTableDefinition> _tableDefinitions = new List<PointDataTableDefinition>();
        /// <summary>
        /// Not readonly, unlike the two definition lists: the setter replaces it, and it starts
        /// empty so lookups work before anything is assigned.
        /// </summary>
        private AlternativeVariableDefinitions _alternativeVariables = new AlternativeVariableDefinitions();

        public int GraphDefinitionCount
        {
            get
            {
                return _graphDefinitions.Count;
            }
        }

        public int TableDefinitionCount
        {
            get
            {
                return _tableDefinitions.Count;
            }
        }

        public AlternativeVariableDefinitions AlternativeVariables
        {
            get
            {
                return _alternativeVariables;
            }
            set
            {
                _alternativeVariables = value;
            }
        }

        public bool AllowShowTable { get; set; }

        public Guid PointDataType { get; set; }

        public bool UseDelayedUpdate { get; set; }

        public void AddGraphDefinition(PointDataGraphDefinition graphDefinition)
        {
            CheckParameter.ForNull(graphDefinition, null);
            _graphDefinitions.Add(graphDefinition);
        }

        public PointDataGraphDefinition GetGraphDefinition(int index)
        {
            // The valid range is 0 to Count - 1; with no graph definitions that is 0 to -1, so
            // every index fails the check.
            CheckParameter.ForOutOfRange(index, 0, (_graphDefinitions.Count - 1), null);
            return _graphDefinitions[index];
        }

        public void AddTableDefinition(PointDataTableDefinition tableDefinition)
        {
            CheckParameter.ForNull(tableDefinition, null);
            _tableDefinitions.Add(tableDefinition);
        }

        public PointDataTableDefinition GetTableDefinition(int index)
        {
            CheckParameter.ForOutOfRange(index, 0, (_tableDefinitions.Count - 1), null);
            return _tableDefinitions[index];
        }

        /// <summary>
        /// Unlike GetGraphDefinition, an index at or past the end gives false instead of failing a
        /// check; for example, with two graph definitions IsWaveform(2) returns false.
        /// </summary>
        public bool IsWaveform(int index)
        {
            return (_graphDefinitions.Count > index) ? _graphDefinitions[index].IsWaveform : false;
        }
    }
}
