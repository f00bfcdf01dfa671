namespace RequestCenter {
    
    /// <summary>
    /// Marks the request centre; the shared manager is reached through RequestCenter.Manager.
    /// </summary>
    public interface IRequestCenter {
    }
}
