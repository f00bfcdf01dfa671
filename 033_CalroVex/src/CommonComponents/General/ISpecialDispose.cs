namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// Objects that are multi thread accessible may require a special means of disposal. Those requirements will vary, but they all boil down
    /// to some means of setting a flag indicating that the object is in the process of being disposed, and this flag will get set in all threads.
    /// Workers on multiple threads receive the flag an gracefully exit after this flag has been set.
    /// This type supplies an interface into the methods performing this disposal.
    /// </summary>
    public interface ISpecialDispose
    {
        /// <summary>
        /// Call this instead of Dispose (not instead of destruct) when dealing with collections.
        /// </summary>
        /// <param name="disposing">
        /// This is the disposing parameter in the normal Dispose method in a class and its ancestor classes.
        /// This parameter plus some other state is used in the code to evaluate if unmanaged objects need
        /// destruction treatment also.
        /// </param>
        void SpecialDispose(bool disposing);
    }
}
