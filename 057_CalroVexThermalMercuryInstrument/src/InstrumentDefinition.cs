/*
 * Holds the lookup lists for an instrument's status and command definitions, small coefficient
 * records that can copy themselves, and a static helper for TMA sample dimensions. Every command
 * lookup goes through one of the two Find overloads. The key overload sends a miss to
 * CheckParameter.ForNull. The sub-command overload returns null, and its callers check for that.
 * DeltaTCoefficients can also be read from a binary stream and written through an IWriter. Each
 * sample-dimension helper first asks IsParamVisible, so a hidden slot gives an empty string or
 * null everywhere. AppendShapeDimensionValues combines visibility and keys to fill a dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    #region Definition files

    /// <summary>
    /// A list of status definitions that can list its property keys and look up a definition by
    /// sub-command number, with an UnknownStatusDefinition returned instead of null.
    /// </summary>
    public class StatusDefinitions : List<StatusDefinition>
    {
        /// <summary>
        /// Collects the StatusKey of every definition flagged IsProperty, in list order. Duplicates
        /// are kept, and an empty list gives an empty result.
        /// </summary>
        public List<string> GetPropertyKeys()
        {
            var returnValue = new List<string>();

            foreach (var statusDefinition in new List<StatusDefinition>(this))
            {
                if (statusDefinition.IsProperty)
                {
                    returnValue.Add(statusDefinition.StatusKey);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Returns an UnknownStatusDefinition if not found
        /// </summary>
        public StatusDefinition Find(uint subCommandNumber)
        {
            StatusDefinition returnValue = null;
            // The loop never stops early. When several definitions match, the last one in the list
            // is the one returned.
            foreach (var status in this.ToList())
            {
                // This status is keyed off the SystemStatus- so it always has a SubCommandNumber value of uint.MaxValue
                if (status.SubCommandNumber == UInt32.MaxValue)
                {
                    // SystemStatus-keyed entries are matched on their item's Id instead. The
                    // explicit cast throws InvalidCastException if Item does not implement
                    // IInstrumentItem.
                    if (((IInstrumentItem)status.Item).Id == subCommandNumber)
                    {
                        returnValue = status;
                    }
                }
                else if (status.SubCommandNumber == subCommandNumber)
                {
                    returnValue = status;
                }
            }

            if (returnValue != null) return returnValue;

            // A miss becomes an UnknownStatusDefinition carrying the requested number, so callers
            // get an object for every lookup.
            return new UnknownStatusDefinition(subCommandNumber);
        }
    }

    /// <summary>
    /// Command definitions, each found by command type together with either a string key or a
    /// numeric sub-command id.
    /// </summary>
    public class CommandDefinitions : List<CommandDefinition>
    {
        /// <summary>
        /// Returns the keys of commands of the given type whose RequiredLevel the connection meets.
        /// The &gt;= compares the enums' underlying values, so a connection with a higher value
        /// also gets every command that needs a lower level.
        /// </summary>
        public List<string> GetCommandKeys(InstrumentCommandType commandType, ConnectAs connectedAs)
        {
            CheckParameterHelper.ForBadInstrumentCommandType(commandType);
            CheckParameterHelper.ForBadConnectAs(connectedAs);

            var returnValue = new List<string>();

            foreach (var command in this)
            {
                if (command.CommandType == commandType)
                {
                    if (connectedAs >= command.RequiredLevel)
                    {
                        returnValue.Add(command.CommandKey);
                    }
                }
            }

            return returnValue;
        }

        // Return a clone of the command parameters
        public IInstrumentItemBinaryWritable GetParameters(InstrumentCommandType commandType, string commandKey)
        {
            CheckParameterHelper.ForBadInstrumentCommandType(commandType);
            CheckParameter.ForNullOrEmpty(commandKey);

            // Find(type, key) passes its result to CheckParameter.ForNull with a message naming
            // the type and key, so an unknown pair is reported there.
            var foundCommand = Find(commandType, commandKey);
            // CommandParameters must implement ICloneable, and its clone must be an
            // IInstrumentItemBinaryWritable. If either is not true, an explicit cast throws
            // InvalidCastException. The caller gets the object Clone returns, not the stored one.
            return (IInstrumentItemBinaryWritable)((ICloneable)(foundCommand.CommandParameters)).Clone();
        }

        /// <summary>
        /// Returns a clone of the stored response, or null when the definition has none. The `as`
        /// cast also gives null if the clone is not an IInstrumentItem.
        /// </summary>
        public IInstrumentItem GetResponse(InstrumentCommandType commandType, string commandKey)
        {
            CheckParameterHelper.ForBadInstrumentCommandType(commandType);
            CheckParameter.ForNullOrEmpty(commandKey);

            var foundCommand = Find(commandType, commandKey);
            if (foundCommand.CommandResponse != null)
            {
                return ((ICloneable)(foundCommand.CommandResponse)).Clone() as IInstrumentItem;
            }
            
            return null;
        }

        /// <summary>
        /// Id-based counterpart of the key lookup. Find(type, id) can return null, so the result is
        /// checked first, with a message naming both the type and the id.
        /// </summary>
        public IInstrumentItemBinaryReadable GetResponse(InstrumentCommandType commandType, uint subCommandId)
        {
            CheckParameterHelper.ForBadInstrumentCommandType(commandType);

            var foundCommand = Find(commandType, subCommandId);
            CheckParameter.ForNull(foundCommand, string.Format("Unknown command type and sub-command {0} {1}", commandType, subCommandId));
            if (foundCommand.CommandResponse != null)
            {
                return ((ICloneable)(foundCommand.CommandResponse)).Clone() as IInstrumentItemBinaryReadable;
            }
            return null;
        }

        /// <summary>
        /// Maps a command key to its SubCommandId, which is the value the id-based overloads search
        /// on.
        /// </summary>
        public uint GetSubCommandNumber(InstrumentCommandType commandType, string commandKey)
        {
            CheckParameterHelper.ForBadInstrumentCommandType(commandType);
            CheckParameter.ForNullOrEmpty(commandKey);

            var foundCommand = Find(commandType, commandKey);
            return foundCommand.SubCommandId;
        }

        /// <summary>
        /// Returns the stored ResponseTimeout of the definition found by type and key, unchanged.
        /// </summary>
        public int GetResponseTimeout(InstrumentCommandType commandType, string commandKey)
        {
            CheckParameterHelper.ForBadInstrumentCommandType(commandType);
            CheckParameter.ForNullOrEmpty(commandKey);

            var foundCommand = Find(commandType, commandKey);
            return foundCommand.ResponseTimeout;
        }

        /// <summary>
        /// Same timeout lookup by sub-command id. The null check is needed because this Find
        /// overload does not reject a miss itself.
        /// </summary>
        public int GetResponseTimeout(InstrumentCommandType commandType, uint subCommandId)
        {
            CheckParameterHelper.ForBadInstrumentCommandType(commandType);

            var foundCommand = Find(commandType, subCommandId);
            CheckParameter.ForNull(foundCommand, string.Format("Unknown command type and sub-command {0} {1}", commandType, subCommandId));
            return foundCommand.ResponseTimeout;
        }

        /// <summary>
        /// Find via commandType and commandKey
        /// <param name="commandType"></param>
        /// <param name="commandKey"></param>
        /// </summary>
        public CommandDefinition Find(InstrumentCommandType commandType, string commandKey)
        {
            // List<T>.Find returns the first element that matches, so with duplicate type/key
            // pairs the earliest definition wins. The key test with == is ordinal and
            // case-sensitive.
            var foundCommand = Find(delegate(CommandDefinition a)
                                       {
                                           return ((a.CommandType == commandType) && (a.CommandKey == commandKey));


                                       });
            CheckParameter.ForNull(foundCommand, string.Format("Unknown command type and key {0} {1}", commandType, commandKey));
            return foundCommand;
        }

        /// <summary>
        /// Find via commandType and subCommandId
        /// <param name="commandType"></param>
        /// <param name="subCommandId"></param>
        /// </summary>
        public CommandDefinition Find(InstrumentCommandType commandType, uint subCommandId)
        {
            // Unlike the key lookup, this one returns null when nothing matches. Both callers
            // above check for that before using it.
            var foundCommand = Find(delegate(CommandDefinition a)
                                        {
                // The first definition with both this type and this SubCommandId is returned.
                // List<T>.Find returns null for this class type when none match.
                return ((a.CommandType == commandType) && (a.SubCommandId == subCommandId));
            });
            return foundCommand;
        }

    }

    /// <summary>
    /// Three float coefficients that can be deep-copied, cloned, written through an IWriter and
    /// read back from a binary stream.
    /// </summary>
    public class DeltaTCoefficients : ICloneable, IDeepCopyableFrom, IWritable
    {
        public float InitialTemp { get; set; }
        public float Offset { get; set;}
		public float Slope { get; set; }

		/// <summary>
		/// Copies all three values from another DeltaTCoefficients. A null or differently typed
		/// argument goes to CheckParameter before any property is changed.
		/// </summary>
		public void CopyFrom(object o)
		{
			CheckParameter.ForNull(o);
			var dtp = o as DeltaTCoefficients;
			CheckParameter.ForAsFailure(dtp);

			InitialTemp = dtp.InitialTemp;
			Offset = dtp.Offset;
			Slope = dtp.Slope;
		}
		/// <summary>
		/// Clone builds a fresh instance and fills it through CopyFrom, so the two stay in step
		/// when a property is added to CopyFrom.
		/// </summary>
		public object Clone()
		{
			var retVal = new DeltaTCoefficients();
			retVal.CopyFrom(this);
			return retVal;
		}

        /// <summary>
        /// Gets an entity id from writer.GetNextEntityId, passing entityIdToUse along. It then
        /// writes the three values as binary fields under that id and returns the id to the caller.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            writer.WriteField(entityId, Fields.InitialTemperature, InitialTemp, TargetFormatFlags.Binary);
            writer.WriteField(entityId, Fields.OffsetSingle, Offset, TargetFormatFlags.Binary);
            writer.WriteField(entityId, Fields.SlopeSingle, Slope, TargetFormatFlags.Binary);
            return entityId;
        }

        /// <summary>
        /// Reads three 4-byte little-endian floats, 12 bytes in all, in the order InitialTemp,
        /// Offset, Slope, which is the same order Write uses. The reader must be positioned at the
        /// first float, and a stream that ends early throws EndOfStreamException.
        /// </summary>
        public void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            InitialTemp = reader.ReadSingle();
            Offset = reader.ReadSingle();
            Slope = reader.ReadSingle();
        }
    }

    /// <summary>
    /// A set of nine float coefficients that uses the same CopyFrom and Clone pattern as
    /// DeltaTCoefficients.
    /// </summary>
    public class TZeroMultiCoefficients : ICloneable, IDeepCopyableFrom
    {
        public float Temp { get; set; } //Temp at which the cell constants were programmed.
        public float RrR { get; set; }
        public float RsA { get; set; }
        public float RsB { get; set; }
        public float RsC { get; set; }
        public float CrR { get; set; }
        public float CsA { get; set; }
        public float CsB { get; set; }
        public float GarvaNex { get; set; }

        /// <summary>
        /// Sets each of the nine properties exactly once from the source, after the null and type
        /// checks. The assignment order differs from the declaration order, which has no effect on
        /// the result.
        /// </summary>
        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            var t = o as TZeroMultiCoefficients;
            CheckParameter.ForAsFailure(t);
            Temp = t.Temp;
            CrR = t.CrR;
            RrR = t.RrR;
            CsA = t.CsA;
            RsA = t.RsA;
            CsB = t.CsB;
            RsB = t.RsB;
            GarvaNex = t.GarvaNex;
            RsC = t.RsC;
        }

        /// <summary>
        /// Builds a new instance and fills it through CopyFrom, so the clone carries all nine
        /// values.
        /// </summary>
        public object Clone()
        {
            var retVal = new TZeroMultiCoefficients();
            retVal.CopyFrom(this);
            return retVal;
        }
    }

    /// <summary>
    /// A five-value coefficient set with the same copy and clone pattern.
    /// </summary>
    public class TzeroCoefficients : ICloneable, IDeepCopyableFrom
    {
		public float Temp { get; set; } //Temp at which the cell constants were programmed.
        public float Rr { get; set; }
        public float Rs { get; set; }
        public float Cr { get; set; }
        public float Cs { get; set; }

		/// <summary>
		/// Copies Temp and the four other values after rejecting a null or differently typed
		/// argument.
		/// </summary>
		public void CopyFrom(object o)
		{
			CheckParameter.ForNull(o);
			var t = o as TzeroCoefficients;
			CheckParameter.ForAsFailure(t);
			Temp = t.Temp;
			Rr = t.Rr;
			Rs = t.Rs;
			Cr = t.Cr;
			Cs = t.Cs;
		}

		/// <summary>
		/// Builds a new instance and fills it through CopyFrom.
		/// </summary>
		public object Clone()
		{
			var retVal = new TzeroCoefficients();
			retVal.CopyFrom(this);
			return retVal;		
		}
    }

    #endregion Definition files

    /// <summary>
    /// Static rules for the up to three dimension inputs of a TMA sample: whether a slot shows for
    /// a shape, plus its label, unit and serialisation key.
    /// </summary>
    public static class TmaSampleDimensionLabels
    {
        /// <summary>
        /// This function does NOT test for TMA or apparatus type. It simply tests the slot/shape combination to determine visibility.
        /// </summary>
        /// <param name="sampleShapes"></param>
        /// <param name="slot"></param>
        /// <returns></returns>
        public static bool IsParamVisible(SampleShapesEnum sampleShapes, int slot)
        {
            // Only slots 1 to 3 exist. Any other number, including 0 and negative values, is
            // hidden for every shape.
            if ((slot < 1) || (slot > 3))
            {
                return false;
            }
            switch (slot)
            {
                // Slot 1 shows for every shape except Unknown.
                case 1:
                    switch (sampleShapes)
                    {
                        case SampleShapesEnum.kTmaSampleShapeUnknown:
                            {
                                return false;
                            }
                        default:
                            {
                                return true;
                            }
                    }
                    break;
                // Slot 2 shows only for these eight shapes. Unknown, and any shape not named here,
                // hides it.
                case 2:
                    switch (sampleShapes)
                    {
                        case SampleShapesEnum.kTmaSampleShapeCyclindrical:
                        case SampleShapesEnum.kTmaSampleShapeGeneric:
                        case SampleShapesEnum.kTmaSampleShapeFFGeneric:
                        case SampleShapesEnum.kTmaSampleShapeRectangular:
                        case SampleShapesEnum.kTmaSampleShapeRing:
                        case SampleShapesEnum.kTmaSampleShapeRoundDisk:
                        case SampleShapesEnum.kTmaSampleShapeSquareDisk:
                        case SampleShapesEnum.kTmaSampleShapeTubular:
                            {
                                return true;
                            }
                        default:
                            {
                                return false;
                            }
                    }
                    break;
                // Slot 3 shows only for the four shapes that take a third dimension: Ring,
                // Rectangular, Tubular and FFGeneric.
                case 3:
                    switch (sampleShapes)
                    {
                        case SampleShapesEnum.kTmaSampleShapeRing:
                        case SampleShapesEnum.kTmaSampleShapeRectangular:
                        case SampleShapesEnum.kTmaSampleShapeTubular:
                        case SampleShapesEnum.kTmaSampleShapeFFGeneric:
                            {
                                return true;
                            }
                        default:
                            {
                                return false;
                            }
                    }
                    break;
                default:
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// Returns a localized label for the slot, or an empty string when IsParamVisible hides it.
        /// For example, Ring gives Thickness, InnerDiameter and OuterDiameter for slots 1 to 3.
        /// </summary>
        public static string GetDisplayName(SampleShapesEnum sampleShapes, int slot)
        {
            if (!IsParamVisible(sampleShapes, slot))
            {
                return string.Empty;
            }

            switch (slot)
            {
                case 1:
                    // Rectangular, Tubular and FFGeneric label slot 1 as Length. Every other
                    // visible shape labels it Thickness.
                    switch (sampleShapes)
                    {
                        case SampleShapesEnum.kTmaSampleShapeRectangular:
                        case SampleShapesEnum.kTmaSampleShapeTubular:
                        case SampleShapesEnum.kTmaSampleShapeFFGeneric:
                            {
                                return CalroVex.ThermalResources.Properties.Resources.Length;
                            }
                        case SampleShapesEnum.kTmaSampleShapeUnknown:
                            {
                                return string.Empty;
                            }
                        default:
                            {
                                return CalroVex.ThermalResources.Properties.Resources.Thickness;
                            }
                    }
                    break;
                case 2:
                    // Slot 2 label by shape: RoundDisk and Cylindrical give Diameter, SquareDisk
                    // and Rectangular give Width, Ring and Tubular give InnerDiameter, Generic
                    // gives Area, and FFGeneric gives Moment.
                    switch (sampleShapes)
                    {
                        case SampleShapesEnum.kTmaSampleShapeRoundDisk:
                        case SampleShapesEnum.kTmaSampleShapeCyclindrical:
                            {
                                return CalroVex.ThermalResources.Properties.Resources.Diameter;
                            }
                        case SampleShapesEnum.kTmaSampleShapeSquareDisk:
                        case SampleShapesEnum.kTmaSampleShapeRectangular:
                            {
                                return CalroVex.ThermalResources.Properties.Resources.Width;
                            }
                        case SampleShapesEnum.kTmaSampleShapeRing:
                        case SampleShapesEnum.kTmaSampleShapeTubular:
                            {
                                return CalroVex.ThermalResources.Properties.Resources.InnerDiameter;
                            }
                        case SampleShapesEnum.kTmaSampleShapeGeneric:
                            {
                                return CalroVex.ThermalResources.Properties.Resources.Area;
                            }
                        case SampleShapesEnum.kTmaSampleShapeFFGeneric:
                            {
                                return CalroVex.ThermalResources.Properties.Resources.Moment;
                            }
                        default:
                            {
                                return String.Empty;
                            }
                    }
                    break;
                case 3:
                    // Rectangular uses slot 3 for Thickness because its slot 1 is Length. Ring and
                    // Tubular get OuterDiameter, and FFGeneric gets Area.
                    switch (sampleShapes)
                    {
                        case SampleShapesEnum.kTmaSampleShapeRectangular:
                            {
                                return CalroVex.ThermalResources.Properties.Resources.Thickness;
                            }
                        case SampleShapesEnum.kTmaSampleShapeRing:
                        case SampleShapesEnum.kTmaSampleShapeTubular:
                            {
                                return CalroVex.ThermalResources.Properties.Resources.OuterDiameter;
                            }
                        case SampleShapesEnum.kTmaSampleShapeFFGeneric:
                            {
                                return CalroVex.ThermalResources.Properties.Resources.Area;
                            }
                        default:
                            {
                                return string.Empty;
                            }
                    }
                    break;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns the unit for a slot, or an empty string when the slot is hidden. For example,
        /// FFGeneric gives mm, Nm and mm2 for slots 1 to 3.
        /// </summary>
        public static string GetUnits(SampleShapesEnum sampleShapes, int slot)
        {
            if (!IsParamVisible(sampleShapes, slot))
            {
                return string.Empty;
            }

            switch (slot)
            {
                case 1:
                    {
                        return sampleShapes == SampleShapesEnum.kTmaSampleShapeUnknown
                            ? string.Empty
                            : CalroVex.ThermalResources.Properties.Resources.mm;
                    }
                case 2:
                    // Generic's slot 2 is an area in mm2, and FFGeneric's is a moment in Nm. Every
                    // other visible shape measures slot 2 in mm.
                    switch (sampleShapes)
                    {
                        case SampleShapesEnum.kTmaSampleShapeUnknown:
                            {
                                return string.Empty;
                            }
                        case SampleShapesEnum.kTmaSampleShapeGeneric:
                            {
                                return CalroVex.ThermalResources.Properties.Resources.mm2;
                            }
                        case SampleShapesEnum.kTmaSampleShapeFFGeneric:
                            {
                                return CalroVex.ThermalResources.Properties.Resources.Nm;
                            }
                        default:
                            {
                                return CalroVex.ThermalResources.Properties.Resources.mm;
                            }
                    }
                    break;
                case 3:
                    // The slot 3 unit follows the label: Ring, Rectangular and Tubular outer
                    // dimensions or thickness are in mm, and FFGeneric's area is in mm2.
                    switch (sampleShapes)
                    {
                        case SampleShapesEnum.kTmaSampleShapeRing:
                        case SampleShapesEnum.kTmaSampleShapeRectangular:
                        case SampleShapesEnum.kTmaSampleShapeTubular:
                            {
                                return CalroVex.ThermalResources.Properties.Resources.mm;
                            }
                        case SampleShapesEnum.kTmaSampleShapeFFGeneric:
                            {
                                return CalroVex.ThermalResources.Properties.Resources.mm2;
                            }
                        default:
                            {
                                return string.Empty;
                            }
                    }
                    break;
                default:
                    {
                        return string.Empty;
                    }
            }
        }

        /// <summary>
        /// The key to use when this shape and slot is serialised. Returns null when the slot is hidden for this shape
        /// or has no key.
        /// </summary>
        public static string GetSemanticApiKey(SampleShapesEnum sampleShapes, int slot)
        {
            // A hidden slot returns null before the shape is even looked at.
            if (!IsParamVisible(sampleShapes, slot))
            {
                return null;
            }

            // For example, Tubular gives lengthMm, innerDiameterMm and outerDiameterMm for slots 1
            // to 3. A visible shape not named in this switch falls through to null.
            switch (sampleShapes)
            {
                case SampleShapesEnum.kTmaSampleShapeRectangular:
                    {
                        if (slot == 1) return "lengthMm";
                        if (slot == 2) return "widthMm";
                        if (slot == 3) return "thicknessMm";
                        break;
                    }
                case SampleShapesEnum.kTmaSampleShapeRoundDisk:
                case SampleShapesEnum.kTmaSampleShapeCyclindrical:
                    {
                        if (slot == 1) return "thicknessMm";
                        if (slot == 2) return "diameterMm";
                        break;
                    }
                case SampleShapesEnum.kTmaSampleShapeSquareDisk:
                    {
                        if (slot == 1) return "thicknessMm";
                        if (slot == 2) return "widthMm";
                        break;
                    }
                case SampleShapesEnum.kTmaSampleShapeRing:
                    {
                        if (slot == 1) return "thicknessMm";
                        if (slot == 2) return "innerDiameterMm";
                        if (slot == 3) return "outerDiameterMm";
                        break;
                    }
                case SampleShapesEnum.kTmaSampleShapeTubular:
                    {
                        if (slot == 1) return "lengthMm";
                        if (slot == 2) return "innerDiameterMm";
                        if (slot == 3) return "outerDiameterMm";
                        break;
                    }
                case SampleShapesEnum.kTmaSampleShapeGeneric:
                    {
                        if (slot == 1) return "thicknessMm";
                        if (slot == 2) return "areaMm2";
                        break;
                    }
                case SampleShapesEnum.kTmaSampleShapeFFGeneric:
                    {
                        if (slot == 1) return "lengthMm";
                        if (slot == 2) return "momentNm";
                        if (slot == 3) return "areaMm2";
                        break;
                    }
            }

            // Reached when a shape's case has no key for this slot, or when the shape has no case
            // at all.
            return null;
        }

        /// <summary>
        /// Adds one entry per visible slot that has a key, with p1, p2 and p3 going to slots 1, 2
        /// and 3, and a null target does nothing. For example, RoundDisk with p1=1.5, p2=6 and p3=9
        /// gives thicknessMm=1.5 and diameterMm=6. The value 9 is dropped because slot 3 is hidden
        /// for that shape.
        /// </summary>
        public static void AppendShapeDimensionValues(IDictionary<string, object> target, SampleShapesEnum shape, double p1, double p2, double p3)
        {
            if (target == null)
            {
                return;
            }

            for (int slot = 1; slot <= 3; slot++)
            {
                if (IsParamVisible(shape, slot))
                {
                    string key = GetSemanticApiKey(shape, slot);

                    // Skips a slot that is visible but has no key, such as slot 1 of a shape the
                    // key switch does not name.
                    if (key == null)
                    {
                        continue;
                    }

                    double value = slot == 1
                        ? p1
                        : (slot == 2
                            ? p2
                            : p3);

                    // The indexer adds the key or replaces its value, so an existing entry with
                    // the same key is overwritten instead of throwing as Add would.
                    target[key] = value;
                }
            }
        }
    }
}
