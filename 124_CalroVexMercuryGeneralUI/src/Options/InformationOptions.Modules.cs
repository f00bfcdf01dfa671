using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Mercury.GeneralUI.Options
{
    /// <summary>
    /// Holds critical instrument module information
    /// </summary>
    public class InstrumentModule
    {
        #region Public Class Members
        /// <summary>
        /// Represents instrument module name
        /// </summary>
        public string ModuleName;
        /// <summary>
        /// Represents instrument module version
        /// </summary>
        public string ModuleVersion;
        /// <summary>
        /// Represents instrument module bootloader version
        /// </summary>
        public string ModuleBootloaderVersion;

        /// <summary>
        /// Represents instrument module role
        /// </summary>
        public MercuryNodeRole Role;

        /// <summary>
        /// Instrument module node used to get role and name of hardware on Information screen
        /// </summary>
        public IMercuryNode Node;

        #region Constructor

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="moduleName">Module name</param>
        /// <param name="moduleVersion">Module version</param>
        public InstrumentModule(string moduleName, string moduleVersion)
        {
            // ModuleName and ModuleVersion are taken as given, including null or empty values.
            this.ModuleName = moduleName;
            this.ModuleVersion = moduleVersion;

            // A module built from a name and version has no node, so ModuleBootloaderVersion stays
            // null and Role keeps the enum's default value rather than a real role.
            this.Node = null;
        }

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="node">Instrument module node</param>
        public InstrumentModule(IMercuryNode node)
        {
            // Node is dereferenced right away for its version, bootloader version and role, so a
            // null node throws here; callers with only a name and version use the other
            // constructor.
            Node = node;
            // Versions are stored as text once, at construction; a later change on the node is not
            // reflected in this module.
            ModuleVersion = node.Version.ToString();
            ModuleBootloaderVersion = node.BootloaderVersion.ToString();
            Role = node.Role;

            // Roles with no case keep ModuleName null, so the screen gets no display name for
            // them; adding a new role means adding a case with its localized resource here.
            switch (Role)
            {
                default:
                    break;

                case MercuryNodeRole.AutoSampler:
                    ModuleName = Resources.AutoSampler;
                    break;

                case MercuryNodeRole.Cortex:
                    ModuleName = Resources.Instrument;
                    break;

                case MercuryNodeRole.FCM:
                    ModuleName = Resources.FCM;
                    break;

                case MercuryNodeRole.FEP:
                    ModuleName = Resources.FEP;
                    break;

                case MercuryNodeRole.GDM:
                    ModuleName = Resources.GDM;
                    break;

                case MercuryNodeRole.LNP:
                    ModuleName = Resources.LN2P;
                    break;

                case MercuryNodeRole.PCU:
                    ModuleName = Resources.PCU;
                    break;

                case MercuryNodeRole.Transducer:
                    ModuleName = Resources.Transducer;
                    break;
                case MercuryNodeRole.PCA:
                    ModuleName = Resources.PCA;
                    break;
                case MercuryNodeRole.BlendingGDM:
                    ModuleName = Resources.BlendingGDM;
                    break;
                case MercuryNodeRole.CMeasure:
                    ModuleName = Resources.CMeasure;
                    break;
                case MercuryNodeRole.CPS:
                    ModuleName = Resources.CPS;
                    break;
                case MercuryNodeRole.Curie:
                    ModuleName = Resources.Curie;
                    break;
                case MercuryNodeRole.TPVMFC:
                    ModuleName = Resources.TPVMFC;
                    break;
                case MercuryNodeRole.NanoCtrl:
                    ModuleName = Resources.NanoCtrl;
                    break;
                case MercuryNodeRole.HumidityChamber:
                    ModuleName = Resources.HumidityChamber;
                    break;
                case MercuryNodeRole.HumidityAccessory:
                    ModuleName = Resources.HumidityAccessory;
                    break;
            }
        }
        #endregion

        #endregion
    }

    /// <summary>
    /// Helper class to determine which nodes should be included in the software list
    /// </summary>
    public static class InformationOptionsNodeFilter
    {
        /// <summary>
        /// Determines if a node should be included in the software list
        /// </summary>
        /// <param name="role">The node role</param>
        /// <param name="instrumentType">The instrument type</param>
        /// <param name="model">The instrument model</param>
        /// <returns>True if the node should be included, false otherwise</returns>
        public static bool ShouldIncludeNodeInSoftwareList(
            MercuryNodeRole role,
            MercuryInstrumentTypes instrumentType,
            MercuryInstrumentModels model)
        {
            // Filter 1: Exclude AUS_LABDEVICE for this instrument type
            if (instrumentType == MercuryInstrumentTypes.TA_THERMOMETER && role == MercuryNodeRole.AutoSampler)
            {
                // This rule checks the instrument type, while the next one checks the model, so a
                // node can be excluded by either, independently.
                return false;
            }

            // Filter 2: Exclude LN2P, PCA, and AUS_LABDEVICE for SDT
            if (model == MercuryInstrumentModels.THERMOMETER_SDT)
            {
                // Only these three roles are dropped for this model; every other role falls
                // through to the default and is included.
                switch (role)
                {
                    case MercuryNodeRole.AutoSampler:
                    case MercuryNodeRole.LNP:
                    case MercuryNodeRole.PCA:
                        return false;
                }
            }

            // Default: include the node
            return true;
        }
    }
}
