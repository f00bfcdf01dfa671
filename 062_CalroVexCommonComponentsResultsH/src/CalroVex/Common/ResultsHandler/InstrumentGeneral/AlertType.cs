using System;

namespace CalroVex.Common.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Indicates what type of instrument alert to display.
    /// </summary>
    public enum AlertType { Generic, Input, Action, SampleInfoInput, ActionRequired, InputForm, SampleInfo }
}
