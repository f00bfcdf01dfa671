namespace CalroVex.CommonComponents.TartUI.DMAProcedures
{
    /// <summary>
    ///     This is the dialog used to see and change post test values
    /// </summary>
    public partial class PostTestForm : ITestSettingsInitializeWithMaster
    {
    }
}
