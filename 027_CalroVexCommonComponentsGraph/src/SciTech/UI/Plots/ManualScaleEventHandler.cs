/*
 * Handler signature for manual-scale events, receiving the sender and ManualScaleEventArgs.
 */
namespace CalroVex.CommonComponents.Graph.SciTech.UI.Plots
{
    public delegate void ManualScaleEventHandler(object sender, ManualScaleEventArgs e);
}
