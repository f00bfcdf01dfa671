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
        HumidityAccessory,
        Control = 17,
        Fcm = FCM,
        None = 18,
        UI = 19,
        FrontEndProcessor = 20,
        Environment = 21,
        Lnp = LNP,
        Pca = PCA,
        Sample = 22,
        Accessory = 23,
        Analysis = 24,
        BLENDING_GDM = BlendingGDM,
        BlendingGdm = BlendingGDM,
        CORTEX = Cortex,
        Custom0 = 25,
        Data = 26,
        FEP_TMA_Node = 27,
        GasDeliveryModule = 28,
        GdmDsc = 29,
        HEATING_AGENT = 30,
        HUMIDITY = 31,
        Humidity = HUMIDITY,
        MercuryTMAFCM = 32,
        NODEROLE_DEVELOPMENT = 33,
        NodeRole_Accessory = 34,
        PcaDsc = 35,
        SourcePrimary = 36,
        kFurnace = 37,
        kThermalControl = 38,
        DscPCA = 39,
        CellFurnace = 40,
        TGABlendingGDM = 41,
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
