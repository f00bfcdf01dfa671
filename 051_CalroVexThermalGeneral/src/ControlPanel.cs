/*
 * Serializable node grouping pan numbers, tare offset and pre-weigh value lists, a command type, a
 * layout string and an embedded Method test, all as typed experiment fields.
 */
using System;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Tare specific configuration for the instrument
    /// </summary>
    [Serializable]
    public class ControlPanel : ExperimentBase
    {
        public TAStringSet Layout;
        public TAListSet<string> CommandType;
        public TAListSet<int> PanNumbers;
        public TAListSet<double> TareOffsetValues;
        public TAListSet<double> PreWeighValues;
        public Method Test;
    }
}
