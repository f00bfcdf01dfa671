/*
 * Five-part firmware version with its own comparisons. Equals here is an overload taking
 * IMercuryNodeVersion, separate from object.Equals, and is chosen when the argument has this
 * interface type.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Firmware version numbers
    /// </summary>
    public interface IMercuryNodeVersion
    {
        #region Public Properties
        int Major { get; }
        int Minor { get; }
        int Patch { get; }
        int Build { get; }
        int Debug { get; }
        bool GreaterThan(IMercuryNodeVersion right);
        bool LessThan(IMercuryNodeVersion right);
        bool Equals(IMercuryNodeVersion right);
        #endregion
    }
}
