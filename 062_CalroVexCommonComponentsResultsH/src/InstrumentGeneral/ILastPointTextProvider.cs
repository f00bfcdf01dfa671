/*
 * Exposes the last-point text, whether to show it, and a change event.
 */
using System;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface ILastPointTextProvider
    {
        event EventHandler LastPointTextChanged;
        string LastPointText { get; }
        bool DoShowLastPointText { get; }
    }
}
