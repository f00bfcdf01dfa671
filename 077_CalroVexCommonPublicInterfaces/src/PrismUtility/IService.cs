namespace CalroVex.Common.PublicInterfaces.PrismUtility
{
    /// <summary>
    /// Marks a class as one of the application's services (test, calibration, scheduling, ...),
    /// the objects the view models take as their model.
    /// </summary>
    public interface IService
    {
    }
}
