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
        // Other names the nodes are made with or looked up by: each stands for the role it names
        // (the cortex, front end processor, thermal control, PCA, gas delivery, autosampler).
        Control = 17,
        Fcm = FCM,
        None = 18,
        UI = 19,
        FrontEndProcessor = FEP,
        Environment = 21,
        Lnp = LNP,
        Pca = PCA,
        Sample = 22,
        Accessory = 23,
        Analysis = 24,
        BLENDING_GDM = BlendingGDM,
        BlendingGdm = BlendingGDM,
        CORTEX = Cortex,
        Custom0 = PCA,
        Data = FEP,
        FEP_TMA_Node = FEP,
        GasDeliveryModule = BlendingGDM,
        GdmDsc = GDM,
        HEATING_AGENT = 30,
        HUMIDITY = 31,
        Humidity = HUMIDITY,
        MercuryTMAFCM = FCM,
        NODEROLE_DEVELOPMENT = Cortex,
        NodeRole_Accessory = 34,
        PcaDsc = PCA,
        SourcePrimary = AutoSampler,
        kFurnace = FEP,
        kThermalControl = FCM,
        DscPCA = PCA,
        CellFurnace = FEP,
        TGABlendingGDM = BlendingGDM,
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
