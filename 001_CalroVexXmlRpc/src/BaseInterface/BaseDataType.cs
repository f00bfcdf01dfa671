namespace CalroVex.XmlRpc.BaseInterface
{
    /// <summary>
    /// Handler for list change notifications.
    /// </summary>
    public delegate void ListChangedHandler(object sender, TAListChangedArgs e);
}
