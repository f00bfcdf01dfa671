using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.GeneralUI;
using CalroVex.Utils.PyThunk.Units;
using PublicInterfaces;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Interface to connect an instrument class with the experiment IAppDoc object that it runs.
    /// Initially created to separate the proxy classes from an IAppDoc implementation (GeneralInstrumentDoc).
    /// </summary>
    public interface IInstrControlProxy
    {
        /// <summary>
        /// Proxies through which the instrument issues run commands, reads status, calibrates and
        /// checks limits.
        /// </summary>
        IInstrRunProxy command_proxy { get; }
        IInstrStatusProxy status_proxy { get; }
        ICalibrationProxyBase calibration_proxy { get; }
        IInstrControlLimits limits_proxy { get; }
    }

    /// <summary>
    /// Run commands reached through the proxy.
    /// </summary>
    public interface IInstrRunProxy
    {
        /// <summary>
        /// Resets the instrument; returns whether it succeeded.
        /// </summary>
        bool Reset();
        /// <summary>
        /// True while the instrument is communicating with its hardware.
        /// </summary>
        bool IsOnline { get; }
        bool Equilibrate(double waitTime); //Seconds
        /// <summary>
        /// Same as the overload taking seconds, but with explicit time units.
        /// </summary>
        bool Equilibrate(double waitTime, TimeUnits timeUnits);
        /// <summary>
        /// Sets the isothermal temperature in the given units.
        /// </summary>
        bool SetIsoTemp(double tempCmd, TemperatureUnits tempUnits);
        bool SaveInstrumentSettings(string fileName);
        bool LoadInstrumentSettings(string fileName);
        object GetCalibrationForm(string calFormName);
        /// <summary>
        /// Names of the signals the instrument provides.
        /// </summary>
        List<string> SignalSet { get; }

        IInstrControlLimits limits_proxy { get; }
    }

    /// <summary>
    /// Whether calibration is possible now.
    /// </summary>
    public interface ICalibrationProxyBase
    {
        bool CanCalibrate { get; }
    }

    /// <summary>
    /// Status reached through the proxy.
    /// </summary>
    public interface IInstrStatusProxy
    {
        bool IsOnline { get; }
    }

    public interface IInstrControlLimits
    {
        /// <summary>
        /// Returns true if GeometryLimits has a limit of the given type.
        /// </summary>
        /// <param name="limitType">Limit to verify if it's defined.</param>
        /// <returns>True if a limit is defined.</returns>
        bool HasLimit(LimitType limitType);

        /// <summary>
        /// Returns the max value of the geometry limit for the given limit type.
        /// </summary>
        /// <param name="limitType">The desired limit to get a value.</param>
        /// <returns>The max desired limit.</returns>
        double GetMaxValue(LimitType limitType);

        /// <summary>
        /// Returns the min value of the geometry limit for the given limit type.
        /// </summary>
        /// <param name="limitType">The desired limit to get a value.</param>
        /// <returns>The min desired limit.</returns>
        double GetMinValue(LimitType limitType);

        /// <summary>
        /// Returns whether x lies within the limit of the given type.
        /// </summary>
        bool InRange(double x, LimitType limitType);

        ILimitsPool Limits { get; }
    }
}
