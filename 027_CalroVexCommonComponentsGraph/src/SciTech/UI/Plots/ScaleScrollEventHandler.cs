/*
 * Handler signature for scale-scroll events, receiving the sender and ScaleScrollEventArgs.
 */
namespace CalroVex.CommonComponents.Graph.SciTech.UI.Plots
{
    public delegate void ScaleScrollEventHandler(object sender, ScaleScrollEventArgs e);
}
