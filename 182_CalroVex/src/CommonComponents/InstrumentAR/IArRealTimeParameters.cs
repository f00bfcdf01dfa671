/*
 * Manages the last-point text and its change event, and adds registration of visible scalars, a
 * gap validity flag and panel display and close calls.
 */
using System;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public interface IArRealTimeParameters
    {
        event EventHandler LastPointTextChanged;

        bool DoShowLastPointText { get; }
        string LastPointText { get; }
        void SetShowLastPointText(bool doShowText, string textToShow);
        void AddVisibleRealTimeScalar(Guid scalarId);

        bool IsGapValid { get; }

        void OnPanelDisplayed();
        void OnPanelClosed();
    }
}
