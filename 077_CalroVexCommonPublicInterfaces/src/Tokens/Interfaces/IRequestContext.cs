namespace CalroVex.Common.PublicInterfaces.Tokens.Interfaces
{
    /// <summary>
    /// Request context menu display and removal of the object
    /// </summary>
    /// <typeparam name="T">Removal argument</typeparam>
    public interface IRequestContext<T>
    {
        /// <summary>
        /// Requests if the item can be removed or its context menu can be displayed.
        /// </summary>
        /// <param name="id">Identifier of requester.</param>
        /// <returns>True if the context menu should be displayed, otherwise false.</returns>
        bool RequestContextMenu(T id);

        /// <summary>
        /// Requests the removal of the item.
        /// </summary>
        /// <param name="id">Identifier of requester. This identifier need not have necessarily support the validity yet, could be just request to set relevant variables.</param>
        void RequestRemove(T id);
    }
}
