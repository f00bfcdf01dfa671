/*
 * Handler signature for range-change events, receiving the sender and RangeChangeEventArgs.
 */
namespace CalroVex.CommonComponents.Graph.SciTech.UI.Plots
{
    public delegate void RangeChangeEventHandler(object sender, RangeChangeEventArgs e);
}
