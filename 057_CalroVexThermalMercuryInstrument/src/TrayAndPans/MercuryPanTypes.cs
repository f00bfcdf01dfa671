/*
 * Supplies pan-type data for the UI. MercuryPanType wraps one MercuryPanTypesEnum value with a
 * fixed description and an enabled flag that notifies bindings whenever it is set.
 * PanTypeLimitsNames maps a pan type to a maximum limit, a minimum limit and a localized display
 * string. In the limit lookups, float.MaxValue and float.MinValue stand for no limit, and they are
 * also the fallback for any type without its own case.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans
{
    /// <summary>
    /// Intended to be used by data bindings in the UI to provide a user friendly
    /// way to identify pan types
    /// </summary>
    public class MercuryPanType : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for IsPanTypeEnabled. Writing it through the property is what raises
        /// PropertyChanged.
        /// </summary>
        private bool _isPanTypeEnabled;

        /// <summary>
        /// PanType and UserDescription have private setters and are assigned only in the
        /// constructors. IsPanTypeEnabled is the only value that changes afterwards and notifies
        /// bindings.
        /// </summary>
        public MercuryPanTypesEnum PanType { get; private set; }
        public string UserDescription { get; private set; }
        public bool IsPanTypeEnabled
        {
            get
            {
                return _isPanTypeEnabled;
            }
            set
            {
                // The setter raises PropertyChanged on every assignment, even when the new value
                // equals the old one.
                _isPanTypeEnabled = value;
                RaisePropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Uses the caller's description as given and starts the pan type enabled.
        /// </summary>
        public MercuryPanType(MercuryPanTypesEnum panType, string userDescription)
        {
            PanType = panType;
            UserDescription = userDescription;
            // The setter raises PropertyChanged here, but no handler can be attached yet during
            // construction, so the ?. in RaisePropertyChanged skips the call.
            IsPanTypeEnabled = true;
        }

        /// <summary>
        /// Takes the description from MercuryPanTypes.GetName for the given type.
        /// </summary>
        public MercuryPanType(MercuryPanTypesEnum panType)
        {
            PanType = panType;
            UserDescription = MercuryPanTypes.GetName(panType);
            IsPanTypeEnabled = true;
        }

        /// <summary>
        /// Copies the type and description from another instance, but always starts enabled,
        /// whatever the source's IsPanTypeEnabled is. A null argument throws
        /// NullReferenceException.
        /// </summary>
        public MercuryPanType(MercuryPanType panType)
        {
            PanType = panType.PanType;
            UserDescription = panType.UserDescription;
            IsPanTypeEnabled = true;
        }

        /// <summary>
        /// CallerMemberName supplies the calling member's name, so the IsPanTypeEnabled setter
        /// raises the event with "IsPanTypeEnabled" without passing it.
        /// </summary>
        private void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The ?. operator reads the delegate once and does nothing when there are no
            // subscribers.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }


    /// <summary>
    /// Static lookups from a pan type to its upper and lower limits and its localized display name.
    /// </summary>
    public static class PanTypeLimitsNames
    {
        /// <summary>
        /// Maximum temperature limit for the pan type
        /// </summary>
        /// <param name="panType"></param>
        /// <returns></returns>
        public static float GetMaxLimit(MercuryPanTypesEnum panType)
        {
            // Groups the types by limit. For example, AlodAluminumHermetic gives 200, HighVolume
            // 250, PressureCapsule 300, HTPressureCapsule 550, the aluminum family 600, and the
            // platinum, gold and copper group 1000.
            switch (panType)
            {
                // None has no upper limit.
                case MercuryPanTypesEnum.None:
                    return float.MaxValue;

                case MercuryPanTypesEnum.Aluminum:
                case MercuryPanTypesEnum.AluminumHermetic:
                case MercuryPanTypesEnum.AluminumPinHoleHermetic:
                case MercuryPanTypesEnum.TzeroAlum:
                case MercuryPanTypesEnum.TzeroAlumHermetic:
                case MercuryPanTypesEnum.TzeroAlumPinHoleHermetic:
                case MercuryPanTypesEnum.SfiAluminum:
                case MercuryPanTypesEnum.SealedAluminum:
                case MercuryPanTypesEnum.TZeroAluminumLowMass:
                    return 600.0f;

                case MercuryPanTypesEnum.AlodAluminumHermetic:
                case MercuryPanTypesEnum.TzeroAlodAlumHermetic:
                    return 200.0f;

                case MercuryPanTypesEnum.PressureCapsule:
                    return 300.0f;
                    
                case MercuryPanTypesEnum.HighVolume:
                    return 250.0f;

                case MercuryPanTypesEnum.Platinum:
                case MercuryPanTypesEnum.Platinum100ul:
                case MercuryPanTypesEnum.Platinum50ul:
                case MercuryPanTypesEnum.PlatinumHT:
                case MercuryPanTypesEnum.Gold:
                case MercuryPanTypesEnum.GoldHermetic:
                case MercuryPanTypesEnum.MetalizedQuartz:
                case MercuryPanTypesEnum.Copper:
                case MercuryPanTypesEnum.Graphite:
                case MercuryPanTypesEnum.Glass:
                case MercuryPanTypesEnum.SealedCopper:
                    return 1000.0f;

                // These platinum and alumina volume types, and Other, also get no upper limit.
                case MercuryPanTypesEnum.Platinum110ul:
                case MercuryPanTypesEnum.Platinum40ul:
                case MercuryPanTypesEnum.Alumina90ul:
                case MercuryPanTypesEnum.Alumina100ul:
                case MercuryPanTypesEnum.Alumina250ul:
                case MercuryPanTypesEnum.Alumina40ul:
                    return float.MaxValue;


                case MercuryPanTypesEnum.Other:
                    return float.MaxValue;
            
                case MercuryPanTypesEnum.HTPressureCapsule:
                    return 550.0f;

                case MercuryPanTypesEnum.Inert:
                case MercuryPanTypesEnum.ClassicAluminum20mm:
                case MercuryPanTypesEnum.CyclingCapsule:
                case MercuryPanTypesEnum.StandardCapsule:
                    return 600.0f;

                // not defined
                default:
                    // Any type without a case, such as Sapphire or GlassCapillary, lands here and
                    // gets no upper limit.
                    return float.MaxValue;
            }
        }

        /// <summary>
        /// Minimum temperature limit for the pan type
        /// </summary>
        /// <param name="panType"></param>
        /// <returns></returns>
        public static float GetMinLimit(MercuryPanTypesEnum panType)
        {
            // Only HTPressureCapsule has a lower bound, which gives it a range of 20 to 550. Every
            // other type runs from float.MinValue up to its maximum.
            switch (panType)
            {
                case MercuryPanTypesEnum.HTPressureCapsule:
                    return 20.0f;

                // not defined
                default:
                    return float.MinValue;
            }
        }

        /// <summary>
        /// Maps a pan type to its localized resource string. AluminumPinHoleHermetic uses the
        /// PinHoleHermetic entry.
        /// </summary>
        public static string PanTypeEnumToUserString(MercuryPanTypesEnum value)
        {
            switch (value)
            {
                case MercuryPanTypesEnum.AlodAluminumHermetic:
                    return CalroVex.ThermalResources.Properties.Resources.AlodAluminumHermetic;
                case MercuryPanTypesEnum.Aluminum:
                    return CalroVex.ThermalResources.Properties.Resources.Aluminum;
                case MercuryPanTypesEnum.AluminumHermetic:
                    return CalroVex.ThermalResources.Properties.Resources.AluminumHermetic;
                case MercuryPanTypesEnum.AluminumPinHoleHermetic:
                    return CalroVex.ThermalResources.Properties.Resources.PinHoleHermetic;
                case MercuryPanTypesEnum.Copper:
                    return CalroVex.ThermalResources.Properties.Resources.Copper;
                case MercuryPanTypesEnum.GlassCapillary:
                    return CalroVex.ThermalResources.Properties.Resources.GlassCapillary;
                case MercuryPanTypesEnum.Gold:
                    return CalroVex.ThermalResources.Properties.Resources.Gold;
                case MercuryPanTypesEnum.GoldHermetic:
                    return CalroVex.ThermalResources.Properties.Resources.GoldHermetic;
                case MercuryPanTypesEnum.Graphite:
                    return CalroVex.ThermalResources.Properties.Resources.Graphite;
                case MercuryPanTypesEnum.HighVolume:
                    return CalroVex.ThermalResources.Properties.Resources.HighVolume;
                case MercuryPanTypesEnum.None:
                    return CalroVex.ThermalResources.Properties.Resources.None;
                case MercuryPanTypesEnum.Other:
                    return CalroVex.ThermalResources.Properties.Resources.Other;
                case MercuryPanTypesEnum.Platinum:
                    return CalroVex.ThermalResources.Properties.Resources.Platinum;
                case MercuryPanTypesEnum.PressureCapsule:
                    return CalroVex.ThermalResources.Properties.Resources.PressureCapsule;
                case MercuryPanTypesEnum.SfiAluminum:
                    return CalroVex.ThermalResources.Properties.Resources.SFIAluminum;
                case MercuryPanTypesEnum.TzeroAlodAlumHermetic:
                    return CalroVex.ThermalResources.Properties.Resources.TzeroAlodAluminumHermetic;
                case MercuryPanTypesEnum.TzeroAlum:
                    return CalroVex.ThermalResources.Properties.Resources.TzeroAluminum;
                case MercuryPanTypesEnum.TzeroAlumHermetic:
                    return CalroVex.ThermalResources.Properties.Resources.TzeroAluminumHermetic;
                case MercuryPanTypesEnum.Platinum110ul:
                    return CalroVex.ThermalResources.Properties.Resources.Platinum110ul;
                case MercuryPanTypesEnum.Platinum50ul:
                    return CalroVex.ThermalResources.Properties.Resources.Platinum50uL;
                case MercuryPanTypesEnum.Platinum40ul:
                    return CalroVex.ThermalResources.Properties.Resources.Platinum40uL;
                case MercuryPanTypesEnum.Alumina90ul:
                    return CalroVex.ThermalResources.Properties.Resources.Alumina90ul;
                case MercuryPanTypesEnum.Alumina40ul:
                    return CalroVex.ThermalResources.Properties.Resources.Alumina40ul;
                case MercuryPanTypesEnum.TZeroAluminumLowMass:
                    return CalroVex.ThermalResources.Properties.Resources.TZeroAluminumLowMass;
                case MercuryPanTypesEnum.Sapphire:
                    return CalroVex.ThermalResources.Properties.Resources.Sapphire;
                case MercuryPanTypesEnum.SealedCopper:
                    return CalroVex.ThermalResources.Properties.Resources.SealedCopper;
                case MercuryPanTypesEnum.ClassicAluminum20mm:
                    return CalroVex.ThermalResources.Properties.Resources.ClassicAluminum20mm;
                case MercuryPanTypesEnum.CyclingCapsule:
                    return CalroVex.ThermalResources.Properties.Resources.CyclingCapsule;
                case MercuryPanTypesEnum.StandardCapsule:
                    return CalroVex.ThermalResources.Properties.Resources.StandardCapsule;
                default:
                    // Types without their own case, such as Platinum100ul, PlatinumHT,
                    // Alumina100ul or TzeroAlumPinHoleHermetic, get the Unknown string.
                    return CalroVex.ThermalResources.Properties.Resources.Unknown;
            }
        }
    }
}
