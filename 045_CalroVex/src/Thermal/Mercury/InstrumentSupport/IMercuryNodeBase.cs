namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    using System.ComponentModel;

    /// <summary>
    /// Mercury node role enumeration
    /// These roles are applicable to all mercury instruments
    /// </summary>
    public enum MercuryNodeRole
    {
        /// <summary>
        /// Member names are used to name node image files unless the manifest gives a filename, so
        /// renaming a member changes the expected file name.
        /// </summary>
        Cortex,
        AutoSampler,
        GDM,
        FCM,
        FEP,
        LNP,
        PCU,
        Transducer,
        PCA,
        BlendingGDM,
        CMeasure,
        CPS,
        Curie,
        TPVMFC,
        NanoCtrl,
        HumidityChamber,
        HumidityAccessory
    }

    /// <summary>
    /// Raises PropertyChanged, so listeners can react to changes such as IsOnline.
    /// </summary>
    public interface IMercuryNodeBase : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// The roll that this node plays in the NIST device network hierarchy. 
        /// </summary>
        MercuryNodeRole Role { get; }

        /// <summary>
        /// Fully qualified firmware version number
        /// </summary>
        IMercuryNodeVersion Version { get; }

        /// <summary>
        /// Bootloader version on node
        /// </summary>
        IMercuryNodeVersion BootloaderVersion { get; }

        bool IsOnline { get; }
        /// <summary>
        /// A node can be online before it is initialized; check both before use.
        /// </summary>
        bool NodeInitialized { get;  }

        #endregion
    }
}
