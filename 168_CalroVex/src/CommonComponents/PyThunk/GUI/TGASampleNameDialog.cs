namespace CalroVex.CommonComponents.PyThunk.GUI
{
    /// <summary>
    /// Sample information dialog of the TGA instruments; the same query as the DSC one, set on the
    /// current test.
    /// </summary>
    public class TGASampleNameDialog : DSCSampleNameDialog
    {
    }
}
