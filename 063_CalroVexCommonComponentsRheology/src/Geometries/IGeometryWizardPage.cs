/*
 * A wizard page reports finish-skipping and Next/Back availability, and handles cancel.
 */
namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    public interface IGeometryWizardPage
    {
        bool SkipToFinishPage { get; }
        bool NextButtonEnabled { get; }
        bool BackButtonEnabled { get; }

        void OnCancel();
    }
}
