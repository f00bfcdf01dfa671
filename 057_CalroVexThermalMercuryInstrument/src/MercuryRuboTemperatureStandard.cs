using Immutable2;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Temperature standard that carries a list of pressure steps, with factory defaults and a
    /// user-editable list.
    /// </summary>
    public class MercuryRuboTemperatureStandard : MercuryTemperatureKCellStandard
    {
        /// <summary>
        /// Shared by every factory standard below, so all six start with the same list instance.
        /// </summary>
        public static List<float> FactoryDefaultPressures = new List<float>(){ 2.0f, 10.0f, 20.0f, 30.0f, 40.0f, 50.0f, 60.0f, 70.0f, 80.0f };

        /// <summary>
        /// Factory standards, looked up by Standard when a binary record is read so a non-custom
        /// standard gets its factory defaults back.
        /// </summary>
        public static List<MercuryRuboTemperatureStandard> DefaultRuboTempCal = new List<MercuryRuboTemperatureStandard>()
        {
            new MercuryRuboTemperatureStandard(DefaultStandardsEnum.Alumel, Resources.Alumel, 152.6f, FactoryDefaultPressures),
            new MercuryRuboTemperatureStandard(DefaultStandardsEnum.Nickel, Resources.Nickel, 358.2f, FactoryDefaultPressures),
            new MercuryRuboTemperatureStandard(DefaultStandardsEnum.Ni83Co17, Resources.Ni83Co17, 554.4f, FactoryDefaultPressures),
            new MercuryRuboTemperatureStandard(DefaultStandardsEnum.Ni63Co37, Resources.Ni63Co37, 746.4f, FactoryDefaultPressures),
            new MercuryRuboTemperatureStandard(DefaultStandardsEnum.Ni37Co63, Resources.Ni37Co63, 930.8f, FactoryDefaultPressures),
            new MercuryRuboTemperatureStandard(DefaultStandardsEnum.Cobalt, Resources.Cobalt, 1116.0f, FactoryDefaultPressures)
        };

        public void Sort()
        {
            // Sorts the user list in place; while it is still the default list this also reorders
            // DefaultPressures and the shared factory list.
            UserPressures?.Sort();
        }

        #region Properties
        /// <summary>
        /// List of dynamic pressure in units of _t:torrmm for composition over temperature with respect to temperature step.
        /// </summary>
        public List<float> DefaultPressures { get; set; }

        /// <summary>
        /// List of user entered pressures in units of _t:torrmm for composition over temperature with respect to temperature step.
        /// </summary>
        public List<float> UserPressures { get; set; }
        
        /// <summary>
        /// Tracks whether or not the user list of pressures has been modified
        /// </summary>
        public bool HasUserModifiedPressures
        {
            // True as soon as UserPressures is a different list object, even with equal contents;
            // editing the shared default list in place does not set it.
            get { return !ReferenceEquals(DefaultPressures, UserPressures); }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// MercuryRuboTemperatureStandard Constructor
        /// </summary>
        public MercuryRuboTemperatureStandard(DefaultStandardsEnum standard, string userName, float defaultTemperature, List<float> defaultPressures)
            :base(standard, userName, defaultTemperature, true)
        {
            StandardType = MercuryStandardType.RuboTemperature;
            DefaultPressures = defaultPressures;
            // Both properties start as the same list, which is how HasUserModifiedPressures reads
            // as false.
            UserPressures = DefaultPressures;
        }

        /// <summary>
        /// MercuryRuboTemperatureStandard Constructor
        /// </summary>
        public MercuryRuboTemperatureStandard() {}
        #endregion

        #region IPersistPublicMethods
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            var entityId = writer.GetNextEntityId(entityIdToUse);
            
            base.Write(writer, context, entityId, null);
            // Legacy-only counter so the binary layout keeps the slot that ReadFromBinary
            // discards.
            writer.WriteLegacyFormatOnly(1);
            var userPressures = UserPressures;
            writer.WriteField(entityId, Fields.CountInt32, userPressures.Count);
            // Each save writes the pressures under a fresh random name, so repeated saves never
            // reuse an external data name.
            writer.WriteExternalDataField(entityId, Fields.UserPressures, Guid.NewGuid().ToString("n"), userPressures, (List<float> s, BinaryWriter w) =>
            {
                for (int i = 0, l = s.Count; i < l; i++)
                    w.Write(s[i]);
            });

            return entityId;
        }
        
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // OBS: This read must happen regardless of the version: before, this was a big endian counter, and we need it to swallow it
            reader.ReadInt32(); // Discard the legacy counter value!
            UserPressures = new List<float>();
            for (int i = 0, l = reader.ReadInt32(); i < l; i++)
                UserPressures.Add(reader.ReadSingle());

            // Custom standards, and standards missing from the factory table, treat the read list
            // as their defaults, so they read as unmodified.
            DefaultPressures = UserPressures;
            if(Standard != DefaultStandardsEnum.Custom)
            {
                var standard = DefaultRuboTempCal.FirstOrDefault(x => x.Standard == Standard);
                if (standard != null)
                {
                    DefaultPressures = standard.DefaultPressures;
                    if (UserPressures.SequenceEqual(DefaultPressures))
                        UserPressures = DefaultPressures;
                }
            }
        }
        #endregion

        #region ICloneable functions
        /// <summary>
        /// Clone this instance.
        /// </summary>
        public override object Clone()
        {
            lock (Key)
            {
                var clone = new MercuryRuboTemperatureStandard();
                clone.CopyFrom(this);
                return clone;
            }
        }
        
        public override void CopyFrom(object o)
        {
            lock (Key)
            {
                // The base copy runs before the type check, so a wrong type still has its base
                // fields copied before CheckParameter fails.
                base.CopyFrom(o);

                CheckParameter.ForNull(o);
                var entity = o as MercuryRuboTemperatureStandard;
                CheckParameter.ForAsFailure(entity);
                // Both lists are copied from the source, and the reference link between them
                // carries over.
                DefaultPressures = entity.DefaultPressures?.ToList();
                UserPressures = entity.HasUserModifiedPressures ? entity.UserPressures?.ToList() : DefaultPressures;
            }
        }
        #endregion
    }

}
