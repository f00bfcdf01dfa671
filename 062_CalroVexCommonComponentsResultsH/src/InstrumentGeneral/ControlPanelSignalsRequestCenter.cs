namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    #region Using

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.Variables;
    using RequestCenter;

    #endregion

    /// <summary>
    /// RequestCenter extension that provides the "CONTROL_PANEL_SIGNALS"
    /// facility: a snapshot of the current real-time signals.
    /// </summary>
    public static class ControlPanelSignalsRequestCenter
    {
        public const string Facility = "CONTROL_PANEL_SIGNALS";
        public const string CommandGetSignals = "GET_SIGNALS";

        /// <summary>
        /// Build and attach a Signals snapshot to the request.
        /// Each non-list scalar of the real-time provider comes back with
        /// its Name, Unit and Value.
        /// </summary>
        /// <param name="request">Request whose InfoEx will receive
        /// Signals.</param>
        /// <param name="realTimeProvider">The active procedure's
        /// real-time provider; may be null.</param>
        /// <param name="variablePreferences">Live preferences used to
        /// resolve the variable's display units; pass null to fall back to
        /// the variable's base units.</param>
        public static void Populate(
            IRequest request,
            IRealTimeProvider realTimeProvider,
            IVariablePreferences variablePreferences = null)
        {
            if (request == null)
                return;

            // Signals is always written, even when there is no provider, so consumers get an empty
            // list rather than no key.
            if (request.InfoEx == null)
                request.InfoEx = new Dictionary<string, object>();

            List<Dictionary<string, object>> signals = new List<Dictionary<string, object>>();

            IScalarViewProvider rtsProvider = realTimeProvider != null
                ? realTimeProvider.RealTimeScalars
                : null;

            ScalarBucket bucket = rtsProvider != null ? rtsProvider.Scalars : null;
            if (bucket == null)
            {
                ((Dictionary<string, object>)request.InfoEx)["Signals"] = signals;
                return;
            }

            // Ids come from the provider order, but each is rechecked because the bucket may
            // change between steps.
            List<Guid> orderedIds = BuildOrderedScalarIds(rtsProvider, bucket);

            foreach (Guid id in orderedIds)
            {
                if (!bucket.Contains(id))
                    continue;

                Scalar scalarValue = bucket[id];
                // List scalars are skipped since they have no single value.
                if (scalarValue == null || scalarValue.IsList)
                    continue;

                string displayName = ResolveDisplayName(scalarValue);
                string displayUnit = ResolveDisplayUnits(scalarValue, variablePreferences);
                object scalarVal = TryGetNumericScalarValue(scalarValue);

                // Case-insensitive keys let consumers read "name" or "Name" alike.
                Dictionary<string, object> signal = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    { "Name", displayName },
                    { "Unit", displayUnit },
                    { "Value", scalarVal }
                };

                signals.Add(signal);
            }

            ((Dictionary<string, object>)request.InfoEx)["Signals"] = signals;
        }

        /// <summary>
        /// Prefer the provider's available scalars, then its visible
        /// scalars, keeping only those held by the bucket.  Fall back to
        /// the bucket's enumeration order when the provider publishes
        /// neither.
        /// </summary>
        private static List<Guid> BuildOrderedScalarIds(IScalarViewProvider svp, ScalarBucket bucket)
        {
            List<Guid> ordered = new List<Guid>();

            ReadOnlyCollection<Guid> available = svp != null ? svp.AvailableScalars : null;
            // Available scalars take priority; an empty collection counts the same as none, so
            // visible scalars are used next.
            if (available != null && available.Count > 0)
            {
                foreach (Guid id in available)
                {
                    if (bucket.Contains(id))
                        ordered.Add(id);
                }
                return ordered;
            }

            ReadOnlyCollection<Guid> visible = svp != null ? svp.VisibleScalars : null;
            if (visible != null && visible.Count > 0)
            {
                foreach (Guid id in visible)
                {
                    if (bucket.Contains(id))
                        ordered.Add(id);
                }
                return ordered;
            }

            foreach (Scalar sc in bucket)
            {
                ordered.Add(sc.Id);
            }

            return ordered;
        }

        /// <summary>
        /// Resolve the human-facing name for a scalar: the displayable
        /// name, then the scalar definition, then the variable's current
        /// name, and finally the scalar id.
        /// </summary>
        private static string ResolveDisplayName(Scalar sc)
        {
            if (sc == null)
                return string.Empty;

            // A displayable scalar returns its own name, even if empty, without trying the later
            // sources.
            if (sc.IsDisplayable)
                return sc.DisplayableName ?? string.Empty;

            ScalarDefinition scalarDef = ScalarManager2.Instance.GetScalarDefinition(sc.Id);
            if (scalarDef != null && !string.IsNullOrEmpty(scalarDef.DisplayableName))
                return scalarDef.DisplayableName;

            if (sc.HasVariable)
            {
                try
                {
                    Variable variable = VariablesManager.Instance.FindVariable(sc.VariableId);
                    if (variable != null)
                    {
                        string resolved = variable.GetCurrentName(null, null, null);
                        if (!string.IsNullOrEmpty(resolved))
                            return resolved;
                    }
                }
                catch
                {
                    // A failed lookup must not abort the snapshot.
                }
            }

            // Final fallback is the GUID text, so every signal has a non-empty name.
            return sc.Id.ToString();
        }

        /// <summary>
        /// Resolve the units string for a scalar: the displayable units,
        /// then the scalar definition, then the variable's units.  When a
        /// live preferences service is supplied we use it; otherwise we
        /// fall through to UnitType.GetBaseUnits.
        /// </summary>
        private static string ResolveDisplayUnits(
            Scalar sc,
            IVariablePreferences variablePreferences)
        {
            if (sc == null)
                return string.Empty;

            if (sc.IsDisplayable)
                return sc.DisplayableUnits ?? string.Empty;

            ScalarDefinition scalarDef = ScalarManager2.Instance.GetScalarDefinition(sc.Id);
            if (scalarDef != null && !string.IsNullOrEmpty(scalarDef.DisplayableUnits))
                return scalarDef.DisplayableUnits;

            if (sc.HasVariable)
            {
                try
                {
                    Variable variable = VariablesManager.Instance.FindVariable(sc.VariableId);
                    if (variable != null)
                    {
                        // With preferences, units follow the user's chosen display units; without
                        // them, base units in the current UI culture.
                        string resolved = variablePreferences != null
                            ? variable.GetCurrentUnits(variablePreferences, null)
                            : (variable.UnitType != null
                                ? variable.UnitType.GetBaseUnits(CultureInfo.CurrentUICulture)
                                : string.Empty);
                        if (!string.IsNullOrEmpty(resolved))
                            return resolved;
                    }
                }
                catch
                {
                    // ignore
                }
            }

            // An empty unit means none could be resolved; this is not an error.
            return string.Empty;
        }

        /// <summary>
        /// Read the scalar's current numeric value as a double-precision
        /// number.  Returns null for non-numeric storage types so the JSON
        /// emits an explicit null instead of a misleading 0.
        /// </summary>
        private static object TryGetNumericScalarValue(Scalar sc)
        {
            if (sc == null)
                return null;

            try
            {
                // All numeric types are widened to double; ULong and Long beyond 2^53 lose
                // precision, e.g. 2^53+1 becomes 2^53.
                switch (sc.StorageType)
                {
                    case ValueStorageType.Double:
                        return sc.GetDouble();
                    case ValueStorageType.Float:
                        return (double)sc.GetFloat();
                    case ValueStorageType.Long:
                        return (double)sc.GetLong();
                    case ValueStorageType.Int:
                        return (double)sc.GetInt();
                    case ValueStorageType.Short:
                        return (double)sc.GetShort();
                    case ValueStorageType.Byte:
                        return (double)sc.GetByte();
                    case ValueStorageType.UShort:
                        return (double)sc.GetUShort();
                    case ValueStorageType.UInt:
                        return (double)sc.GetUInt();
                    case ValueStorageType.ULong:
                        return (double)sc.GetULong();
                    case ValueStorageType.Bool:
                        // Booleans map to 1.0 and 0.0 so they still appear as numbers.
                        return sc.GetBool() ? 1.0 : 0.0;
                    default:
                        return null;
                }
            }
            catch
            {
                // A read failure yields null for this signal instead of aborting the whole
                // snapshot.
                return null;
            }
        }
    }
}
