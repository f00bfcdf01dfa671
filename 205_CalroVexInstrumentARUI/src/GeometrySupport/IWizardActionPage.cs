namespace CalroVex.InstrumentARUI.GeometrySupport
{
    /// <summary>
    /// A page of an <see cref="ActionWizardForm"/>. It decides the state of the wizard buttons, and
    /// each of the Clicked/BeforePageDisplay members returns true to cancel the move.
    /// </summary>
    public interface IWizardActionPage
    {
        bool NextButtonEnabled { get; }

        bool BackButtonEnabled { get; }

        void OnCancel();

        bool NextButtonClicked();

        bool BackButtonClicked();

        bool BeforePageDisplayOnNext();

        bool BeforePageDisplayOnBack();
    }
}
