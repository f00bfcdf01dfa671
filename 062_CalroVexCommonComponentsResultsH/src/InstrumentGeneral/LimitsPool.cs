using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.CommonComponents.ResultsHandler.Properties;
using CalroVex.Common.ResultsHandler.Properties;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Pool of limit records keyed by range or scalar id. All reads and writes lock the object in
    /// key, which the setter of TransactionManager swaps for the manager's own Key, so the pool and
    /// its transaction manager share one lock.
    /// </summary>
    public class LimitsPool : ILimitsPool, ICloneable, IDisposable, ITransactionable
    {

        #region ----: Constants
        #endregion  : Constants

        #region ----: Events
        /// <summary>
        /// Change events go through this manager, which the transaction manager's start and end
        /// handlers switch in and out of transaction mode.
        /// </summary>
        protected TransactedEventsManager events;

        public TransactedEventsManager Events
        {
            get { return events; }
        }
        #endregion  : Events

        #region ----: Transaction variables
        protected ITransactionManager transactionManager;

        #endregion  : Transaction variables

        #region ----: Variables
        // Used to lookup limits from constant scalars.
        internal Dictionary<Guid, LimitsRecord> limitPool = new Dictionary<Guid, LimitsRecord>();
  
        // Used in lock to ensure thread safty of operations.
        private object key = new object();
        #endregion  : Variables

        #region ----- Constructors -----
        /// <summary>
        /// events must exist before TransactionManager is set, because the setter reads
        /// events.TransactionActive to match the event state to the new manager.
        /// </summary>
        public LimitsPool()
        {
            events = new TransactedEventsManager(this);
            TransactionManager = new TransactionManager();
        }
        #endregion ^ Constructors ^

        #region ----- Checks -----

        /// <summary>
        /// Typed helpers for CheckValue(Guid, string); they take the record directly and so need no
        /// lookup.
        /// </summary>
        LimitCheck checkValue(LimitsRecord lr, int iVal)
        {
            return lr.CheckValue(iVal);
        }
        LimitCheck checkValue(LimitsRecord lr, double dVal)
        {
            return lr.CheckValue(dVal);
        }

        #endregion ^ Checks ^

        #region ----- Internals -----

        /// <summary>
        /// Change a limit definition. Triggers OnLimitChanged when changed. Limit definition
        /// is set prior to receiving the events call with this new definition.
        /// </summary>
        /// <param name="id">scalar id</param>
        /// <param name="limitType">HiError, LoError,HiWarn, LoWarn</param>
        /// <param name="dVal">new limit, different from current limit</param>
        /// <returns>success or failure</returns>
        public bool SetLimit(Guid id, LimitCheck limitType, double dVal)
        {
            // Returns false only when the id is unknown or its record is null. An unchanged value
            // still returns true.
            lock (key)
            {
                LimitsRecord lr;
                if (!limitPool.TryGetValue(id, out lr) || lr == null) return false;

                // Get Old Limit, change it, return is it changed from old.

                double tmpHi;
                lr.GetLimit(limitType, out tmpHi);
                // Differences under 1e-35 count as "unchanged". The new value is still stored, but
                // no change event is raised.
                bool enterEvent = Math.Abs(dVal - tmpHi) >= 1e-35;
                lr.SetLimit(limitType, dVal);

                if (enterEvent)
                {
                    // Raised while the lock is held and after the record already holds the new
                    // value, so handlers that read the limit see it.
                    OnLimitsChanged(id, limitType);
                }

                return true;
            }

        }
        public bool SetLimit(Guid id, LimitCheck limitType, int iVal)
        {
            lock (key)
            {
                LimitsRecord lr;
                if (!limitPool.TryGetValue(id, out lr) || lr == null) return false;

                int tmpHi;
                lr.GetLimit(limitType, out tmpHi);
                // Integer limits use exact comparison; any difference raises the event.
                bool enterEvent = (iVal != tmpHi);
                lr.SetLimit(limitType, iVal);

                if (enterEvent)
                {
                    OnLimitsChanged(id, limitType);
                }

                return true;
            }

        }
        /// <summary>
        /// Change the limit flags. Triggers OnLimitsChanged(LimitType.HiError) when changed.
        /// </summary>
        /// <param name="id">Scalar id.</param>
        /// <param name="flags">The new Limit flags.</param>
        /// <returns>TRUE if changed, FALSE if not changed.</returns>
        public bool SetLimitFlags(Guid id, LimitsRecord.LimitsFlags flags)
        {
            lock (key)
            {
                LimitsRecord lr;
                if (!limitPool.TryGetValue(id, out lr) || lr == null) return false;

                // Flags are compared as a whole, so setting the same bits again raises nothing.
                if (lr.Flags != (uint)flags)
                {
                    lr.Flags = (uint)flags;
                    OnLimitsChanged(id, LimitCheck.HiError);
                }

                return true;
            }
        }
        #endregion ^ Internals ^

        #region Checks

        /// <summary>
        /// Checks for scalar data valid.
        /// </summary>
        /// <param name="id">Scalar id to check</param>
        /// <param name="iVal">actual value in scalars internal units</param>
        /// <returns>LimitCheck result</returns>
        public LimitCheck CheckValue(Guid id, int iVal)
        {
            lock (key)
            {
                if (HasLimit(id))
                {
                    var ldefs = limitPool[id];
                    return ldefs.CheckValue(iVal);
                }

                // No limit defined for this id means no check at all: None, never an error.
                return LimitCheck.None;
            }
        }
        public LimitCheck CheckValue(Guid id, double dVal)
        {
            lock (key)
            {
                if (HasLimit(id))
                {
                    // NaN is reported only for ids that have limits; for unknown ids NaN also
                    // gives None.
                    if (double.IsNaN(dVal))
                    {
                        return LimitCheck.IsNaN;
                    }

                    var ldefs = limitPool[id];
                    return ldefs.CheckValue(dVal);
                }

                return LimitCheck.None;
            }
        }
        
        /// <summary>
        /// overriddenFlags of 0 means "use the record's own flags". Any nonzero value replaces them
        /// entirely rather than being merged. No NaN pre-check is made here, unlike
        /// CheckValue(Guid, double).
        /// </summary>
        public LimitCheck CheckValue(Guid id, double dVal, int overriddenFlags)
        {
            lock (key)
            {
                if (HasLimit(id))
                {
                    var ldefs = limitPool[id];
                    return ldefs.CheckValue(dVal, (overriddenFlags == 0) ? ldefs.Flags : (uint) overriddenFlags);
                }

                return LimitCheck.None;
            }
        }

        /// <summary>
        /// The text is parsed with the current culture, so decimal and group separators follow the
        /// user's locale. Empty, null or unparsable text gives FmtError. A storage type other than
        /// INT32 or DOUBLE throws ApplicationException.
        /// </summary>
        public LimitCheck CheckValue(Guid id, string valCheck)
        {
            lock (key)
            {
                if (HasLimit(id))
                {
                    var ldefs = limitPool[id];

                    switch (ldefs.StorageType)
                    {
                        case ValueStorageType.Int:
                            int iVal;
                            if (int.TryParse(valCheck, out iVal))
                                return checkValue(ldefs, iVal);
                            return LimitCheck.FmtError;
                        case ValueStorageType.Double:
                            double dVal;
                            if (double.TryParse(valCheck, out dVal))
                                return checkValue(ldefs, dVal);
                            return LimitCheck.FmtError;
                        default:
                            throw new ApplicationException(ExceptionResources.LimitsPool_CheckValue_CheckValue__unsupported_ValueType);
                    }
                }

                return LimitCheck.None;
            }
        }

        /// <summary>
        /// Locks key itself; the lock is reentrant, so callers in this class that already hold key
        /// may call it.
        /// </summary>
        public bool HasLimit(Guid id)
        {
            lock (key)
            {
                return limitPool.ContainsKey(id);
            }
        }

        public ValueStorageType Vst(Guid id)
        {
            lock (key)
            {
                if (HasLimit(id))
                {
                    return limitPool[id].StorageType;
                }
            }

            // The lock is released before the throw; unknown ids raise ArgumentOutOfRangeException
            // with the id as actual value.
            throw new ArgumentOutOfRangeException("id", id, Resources.UndefinedLimit);
        }

        /// <summary>
        /// Returns the pooled record itself, not a copy. Changes made through it skip the lock and
        /// raise no change event.
        /// </summary>
        public LimitsRecord GetLimits(Guid id)
        {
            lock (key)
            {
                if (HasLimit(id))
                {
                    return limitPool[id];
                }
            }
            throw new ArgumentOutOfRangeException("id", id, Resources.UndefinedLimit);
        }
        public void GetLimit(Guid id, LimitCheck limitType, out double value)
        {
            lock (key)
            {
                if (HasLimit(id))
                {
                    var lr = limitPool[id];
                    lr.GetLimit(limitType, out value);

                    return;
                }
            }

            throw new ArgumentOutOfRangeException("id", id, Resources.UndefinedLimit);
        }

        public void GetLimit(Guid id, LimitCheck limitType, out int value)
        {
            lock (key)
            {
                if (HasLimit(id))
                {
                    var lr = limitPool[id];
                    lr.GetLimit(limitType, out value);

                    return;
                }
            }

            throw new ArgumentOutOfRangeException("id", id, Resources.UndefinedLimit);
        }
        /// <summary>
        /// Unlike the other getters, an unknown id does not throw: it gives DoubleRange.Undefined
        /// with zeroAllowed false.
        /// </summary>
        public DoubleRange GetRange(Guid id, out bool zeroAllowed)
        {
            lock (key)
            {
                if (HasLimit(id))
                {
                    var lr = limitPool[id];
                    return lr.GetRange(out zeroAllowed);
                }
            }

            zeroAllowed = false;
            return DoubleRange.Undefined;
        }


        public bool IsLimit(Guid id, LimitCheck limitType)
        {
            lock (key)
            {
                if (HasLimit(id))
                {
                    var lr = limitPool[id];
                    return lr.IsLimit(limitType);
                }
            }

            throw new ArgumentOutOfRangeException("id", id, Resources.UndefinedLimit);
        }

        public bool DoAllowZero(Guid id)
        {
            lock (key)
            {
                if (HasLimit(id))
                {
                    var lr = limitPool[id];
                    return lr.DoAllowZero;
                }
            }

            throw new ArgumentOutOfRangeException("id", id, Resources.UndefinedLimit);
        }

        public bool DoTestAbsolute(Guid id)
        {
            lock (key)
            {
                if (HasLimit(id))
                {
                    var lr = limitPool[id];
                    return lr.DoTestAbsolute;
                }
            }

            throw new ArgumentOutOfRangeException("id", id, Resources.UndefinedLimit);
        }
        #endregion ^ Checks ^

		/// <summary>
		/// This will load the limits definition from the specified file directly into the Global
		/// Limits Pool.
		/// </summary>
		/// <param name="filePath">Fully qualified path of the file</param>
        public void LoadLimitsDefinitions(string filePath)
		{
			// A missing file is only traced; the pool stays unchanged.
			if (File.Exists(filePath))
			{
				var limitsDictionary = DeserializeXmlDocToObject<DictionarySr<string,LimitsDefinition>>(filePath);
                LoadLimitsDefinitions(limitsDictionary);
			}
			else
			{
				Trace.WriteLine("No limits definition file found " + filePath);
			}
		}

        /// <summary>
        /// This will load the limits definition from the specified stream directly into the Global
        /// Limits Pool.
        /// </summary>
        /// <param name="stream">Stream to load the definitions from</param>
        public void LoadLimitsDefinitions(Stream stream)
        {
            // A null stream is only traced; the pool stays unchanged.
            if (stream != null)
            {
                var limitsDictionary = DeserializeXmlDocToObject<DictionarySr<string, LimitsDefinition>>(stream);
                LoadLimitsDefinitions(limitsDictionary);
            }
            else
            {
                Trace.WriteLine("No limits definition stream found");
            }
        }

        /// <summary>
        /// Load the the limts from the dictionary passed in into the limit pool
        /// </summary>
        /// <param name="limitsDictionary"></param>
        public void LoadLimitsDefinitions(DictionarySr<string, LimitsDefinition> limitsDictionary)
        {
            // Keys must be Guid strings. A key that fails to parse is traced and skipped, and the
            // remaining keys are still loaded.
            if (limitsDictionary != null)
            {
                // The loop variable hides the lock field named key, so any lock written inside
                // this loop would lock the string.
                foreach (string key in limitsDictionary.Keys)
                {
                    try
                    {
                        var id = new Guid(key);

                        var def = limitsDictionary[key];

                        // Existing ids are updated one limit at a time through SetLimit, so each
                        // limit that differs raises its own change event: up to four limit events
                        // plus one for the flags.
                        if (HasLimit(id))
                        {
                            SetLimit(id, LimitCheck.HiError, def.Max);
                            SetLimit(id, LimitCheck.LoError, def.Min);
                            SetLimit(id, LimitCheck.HiWarn, def.MaxWarn);
                            SetLimit(id, LimitCheck.LoWarn, def.MinWarn);

                            SetLimitFlags(id, (LimitsRecord.LimitsFlags) def.Flags);
                        }
                        else
                        {
                            // New ids are added without any change event. def.Limits puts HiError
                            // at 1, LoError at 2, HiWarn at 3 and LoWarn at 4, matching the order
                            // AddLimits expects.
                            AddLimits(id, def.Flags, def.Limits);
                        }
                    }
                    catch (FormatException)
                    {
                        Trace.WriteLine("LimitsDefinitions file invalid Guid " + key);
                    }
                }
            }
        }
        
        /// <summary>
        /// T needs a public parameterless constructor. A missing file, a failed parse (traced) or a
        /// null result all give a fresh default instance, so callers never get null for reference
        /// types.
        /// </summary>
        public static T DeserializeXmlDocToObject<T>(string fPath)
		{
			var obj = Activator.CreateInstance<T>();

			if (!File.Exists(fPath))
				return obj;

			var x = new XmlSerializer(typeof(T));
			// Read as UTF-8; the reader is closed in finally even when deserialization fails.
			var sr = new StreamReader(fPath, Encoding.UTF8);

			try
			{
				obj = (T)x.Deserialize(sr);
			}
			catch (Exception e)
			{
				Trace.WriteLine(e.Message);
			}
			finally
			{
				sr.Close();
			}

			if (obj == null)
				obj = Activator.CreateInstance<T>();

			return obj;
		}

        /// <summary>
        /// Deserialize the given stream into the obct specified by T
        /// </summary>
        /// <typeparam name="T">Type of the object to deserialize into</typeparam>
        /// <param name="stream">Stream to deserialize</param>
        /// <returns>Object contained by the stream</returns>
        public static T DeserializeXmlDocToObject<T>(Stream stream)
        {
            var obj = Activator.CreateInstance<T>();

            if (stream == null)
                return obj;

            var x = new XmlSerializer(typeof(T));
            var sr = new StreamReader(stream, Encoding.UTF8);

            try
            {
                obj = (T)x.Deserialize(sr);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
            finally
            {
                sr.Close();
            }

            if (obj == null)
                obj = Activator.CreateInstance<T>();

            return obj;
        }



        #region Limits Utilities - Pass in the list of limits to use.
        /// <summary>
        /// Return a string for the user that contains the range for this scalar,
        /// uses the current variable and scalar to make a display string based
        /// on the current ranges defined in the limits record.
        /// </summary>
        /// <param name="scalar">Scalar to check the value on</param>
        /// <param name="variable">Variable repesented by the scalar</param>
        /// <param name="preferences">Display preferences for this variable</param>
        /// <param name="limits">LimitsPool list to check for limits</param>
        /// <returns>String containing a message about the range, empty if no limits are defined</returns>
        public static string MakeRangeString(Scalar scalar, IVariableDisplay variable, IVariablePreferences preferences,
            List<ILimitsPool> limits)
        {
            // Guid.Empty as range id means "use scalar.RangeId"; 0 flags with no override means
            // "use the record's flags".
            return MakeRangeString(scalar, variable, preferences, limits, false, 0, Guid.Empty);
        }
        public static string MakeRangeString(Scalar scalar, IVariableDisplay variable, IVariablePreferences preferences,
            List<ILimitsPool> limits, Guid overridenRangeId)
        {
            return MakeRangeString(scalar, variable, preferences, limits, false, 0, overridenRangeId);
        }

        /// <summary>
        /// Here an overriddenFlags of 0 means no override, so flags cannot be overridden to
        /// all-clear through this overload.
        /// </summary>
        public static string MakeRangeString(Scalar scalar, IVariableDisplay variable, IVariablePreferences preferences,
            List<ILimitsPool> limits, int overriddenFlags)
        {
            return MakeRangeString(scalar, variable, preferences, limits, (overriddenFlags != 0), overriddenFlags, Guid.Empty);
        }

        public static string MakeRangeString(Scalar scalar, IVariableDisplay variable, IVariablePreferences preferences,
            List<ILimitsPool> limits, bool doOverrideFlags, int overriddenFlags, Guid overriddenRangeId)
        {
            // Only the first pool in the list that has this id is used; later pools are ignored
            // even if they also define it.
            var rangeId = (overriddenRangeId == Guid.Empty) ? scalar.RangeId : overriddenRangeId;

            var limitsRecord = FindLimitsRecord(limits, rangeId);
            
            // No pool defines the id: empty string, not null, and no units are appended.
            if (limitsRecord == null)
                return string.Empty;

            // Negation (GetDoNegate) is applied before formatting, so the text shows the negated
            // and swapped range.
            uint flags = (doOverrideFlags ? (uint)overriddenFlags : limitsRecord.Flags);

            double max;

            double min = GetRange(flags, limitsRecord, out max);

            return MakeRangeString(variable, preferences, min, max, flags);
        }

        /// <summary>
        /// Construct the limits range values into a string, based on the variables
        /// default range to check with.
        /// </summary>
        /// <returns>Formatted min<->max string</returns>
        public static string MakeRangeString(IVariableDisplay variable, IVariablePreferences preferences,
            double min, double max, uint flags)
        {
            var strRange = new StringBuilder();
            // A culture list separator plus a space, ", " in many cultures.
            var separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator + " ";

            // Known issue with taking Abs of MaxInt value - so don't do absolute
            // check on max value.
            bool doHiLimit = LimitsRecord.isLimit(flags, LimitsRecord.LimitsFlags.HiErr)
                             && (max < GeneralLimitID.MaxIntLimitDouble);
            bool doLoLimit = LimitsRecord.isLimit(flags, LimitsRecord.LimitsFlags.LoErr);

            // One-sided strict tests give the short forms, for example ">2" when only a lower
            // bound with greater-than is active.
            if (LimitsRecord.GetDoTestGreatherThan(flags) && doLoLimit && !doHiLimit)
            {
                strRange.Append(string.Format(">{0}", FormatValue(min, variable, preferences)));
            }
            else if (LimitsRecord.GetDoTestSmallerThan(flags) && doHiLimit && !doLoLimit)
            {
                strRange.Append(string.Format("<{0}", FormatValue(max, variable, preferences)));
            }
            else
            {
                // normally this is a test for greater zero
                var zAllowed = true;
                var abs = false;
                if (LimitsRecord.GetDoTestAbsolute(flags))
                {
                    if (doHiLimit)
                    {
                        if (doLoLimit)
                        {
                            // Absolute test with a lower bound of zero is shown as a symmetric
                            // range. For example min 0 and max 5 become -5 to 5, and no leading
                            // "0" is added, since zero lies inside.
                            if (Math.Abs(min) < 1e-35)
                            {
                                min = -max;
                                zAllowed = false;
                            }
                            else
                            {
                                // Any other lower bound under an absolute test is shown as "+/- "
                                // in front of the min..max text.
                                abs = true;
                            }
                        }
                        else
                        {
                            // Absolute test with only an upper bound: the negated max is stated
                            // first, then the normal high-limit text follows.
                            strRange.Append(string.Format(Resources.VariableErrorGreaterThanRange, FormatValue(-max, variable, preferences), separator));
                        }
                    }
                    else
                    {
                        if (doLoLimit)
                        {
                            strRange.Append(string.Format(Resources.VariableErrorLessThanRange, FormatValue(-min, variable, preferences), separator));
                        }
                    }
                }
                else
                {
                    // A lower bound of zero already covers zero, so the "0, " prefix is
                    // suppressed.
                    if (Math.Abs(min) < 1e-35)
                    {
                        zAllowed = false;
                    }
                }

                // Prefixes "0" and the separator so that zero is listed as an allowed value next
                // to the range.
                if (LimitsRecord.GetDoAllowZero(flags) && zAllowed)
                {
                    strRange.Append("0");
                    strRange.Append(separator);
                }

                if (abs)
                {
                    strRange.Append("+/- ");
                }

                if (doHiLimit)
                {
                    if (doLoLimit)
                    {
                        if (LimitsRecord.GetDoTestGreatherThan(flags))
                        {
                            if (LimitsRecord.GetDoTestSmallerThan(flags))
                            {
                                strRange.Append(string.Format(
                                                    Resources.VariableLimitCheckErrorSmallerThanGreaterThan,
                                                    FormatValue(min, variable, preferences), separator,
                                                    FormatValue(max, variable, preferences)));
                            }
                            else
                            {
                                strRange.Append(string.Format(
                                                    Resources.VariableLimitCheckErrorGreaterThan,
                                                    FormatValue(min, variable, preferences), separator,
                                                    FormatValue(max, variable, preferences)));
                            }
                        }
                        else if (LimitsRecord.GetDoTestSmallerThan(flags))
                        {
                            strRange.Append(string.Format(
                                                Resources.VariableLimitCheckErrorSmallerThan,
                                                FormatValue(min, variable, preferences), separator,
                                                FormatValue(max, variable, preferences)));
                        }
                        else
                        {
                            strRange.Append(string.Format(Resources.VariableLimitCheckError,
                                                          FormatValue(min, variable, preferences), FormatValue(max,
                                                                                                               variable,
                                                                                                               preferences
                                                                              )));
                        }
                    }
                    else
                    {
                        if (LimitsRecord.GetDoTestSmallerThan(flags))
                        {
                            strRange.Append(string.Format(Resources.VariableLimitCheckHighErrorSmallerThan,
                                                          FormatValue(max, variable, preferences)));
                        }
                        else
                        {
                            strRange.Append(string.Format(Resources.VariableLimitCheckHighError,
                                                          FormatValue(max, variable, preferences)));
                        }
                    }
                }
                else
                {
                    if (doLoLimit)
                    {
                        if (LimitsRecord.GetDoTestGreatherThan(flags))
                        {
                            strRange.Append(string.Format(Resources.VariableLimitCheckLowErrorGreaterThan,
                                                          FormatValue(min, variable, preferences)));
                        }

                        strRange.Append(string.Format(Resources.VariableLimitCheckLowError,
                                                      FormatValue(min, variable, preferences)));
                    }
                }
            }
            // Append the units to the end.
            strRange.Append(" ");
            strRange.Append(variable.GetCurrentUnits(preferences, null));

            return strRange.ToString();
        }

        /// <summary>
        /// Make sure that the value is in the defined range for a scalar, based on the
        /// value in scalar units, and that value will be formatted, using the forating rules
        /// for the variable associated with the scalar.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="scalar">Used to get the scalar id</param>
        /// <param name="variable">Format the report string with the scalars units and format</param>
        /// <param name="preferences">The preferences to use for converting units. If a variable instance, uses those preferences, if null uses the default preferences class for the variable</param>
        /// <param name="limits"></param>
        /// <param name="messageFormat">
        /// Allows for two position for to be set for the message, this allows for the add on of the 
        /// units to the message if the user wants to. Using this method, simply pass in a string with {0} where
        /// the range should be added.
        /// OR
        /// Pass in a format string with two positions. {0} for the range string of the limits,
        /// and {1} for the name of the variable that is being checked.
        /// </param>
        /// <param name="limitedValue"></param>
        /// <returns>null if all is good OR a string describing the allowed range</returns>
        public static string CheckValueInRange(double value, Scalar scalar, IVariableDisplay variable, IVariablePreferences preferences,
            List<ILimitsPool> limits, string messageFormat, out double limitedValue)
        {
            // The scalar's own RangeId is used; the flags always come from the record.
            if (scalar.HasRange && limits != null)
            {
                return CheckValueInRange(value, scalar, variable, preferences, limits, messageFormat, scalar.RangeId,
                                         out limitedValue);
            }
            else
            {
                limitedValue = double.NaN;
                return null;
            }
        }

        /// <summary>
        /// Like CheckValueInRange, Overrides the rangeId that will be used to check the range. This does not override the
        /// flags used to check the range.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="scalar"></param>
        /// <param name="rangeIdOverride"></param>
        /// <param name="variable"></param>
        /// <param name="preferences"></param>
        /// <param name="limits"></param>
        /// <param name="messageFormat"></param>
        /// <param name="limitedValue"></param>
        /// <returns></returns>
        public static string CheckValueInRange(double value, Scalar scalar,Guid rangeIdOverride, IVariableDisplay variable, IVariablePreferences preferences,
            List<ILimitsPool> limits, string messageFormat, out double limitedValue)
        {
            if (scalar.HasRange && limits != null)
            {
                return CheckValueInRange(value, scalar, variable, preferences, limits, messageFormat, rangeIdOverride,
                                         out limitedValue);
            }
            else
            {
                limitedValue = double.NaN;
                return null;
            }
        }

        /// <summary>
        /// messageFormat takes {0} for the range text and {1} for the variable name. Only the first
        /// pool that has rangeId is checked; the break stops the search even when that pool reports
        /// no error.
        /// </summary>
        public static string CheckValueInRange(double value, Scalar scalar, IVariableDisplay variable, IVariablePreferences preferences,
            List<ILimitsPool> limits, string messageFormat, Guid rangeId, out double limitedValue)
        {
            string result = null;
            limitedValue = double.NaN;

            if (scalar.HasRange && limits != null)
            {
                foreach (ILimitsPool lim in limits)
                {
                    // Each pool is consulted inside its own transaction scope, which the using
                    // block closes even when the id is absent.
                    using (var transaction = Transaction.On(lim))
                    {
                        if (lim.HasLimit(rangeId))
                        {
                            // Check for the limits
                            LimitCheck checkResult = lim.CheckValue(rangeId, value);
                            // Warning results never produce a message; only the error results and
                            // NaN do.
                            if (checkResult == LimitCheck.HiError ||
                                checkResult == LimitCheck.LoError ||
                                // Handle case when the value is NaN.  The error message will handled the error condition
                                checkResult == LimitCheck.IsNaN)
                            {
                                // if test for greater than, we don't want to check for LoError
                                var limitsRecord = lim.GetLimits(rangeId);

                                //  and if test for smaller than, we don't want to check for HiError
                                if (((checkResult == LimitCheck.LoError) && !limitsRecord.DoTestGreatherThan) ||
                                    ((checkResult == LimitCheck.HiError) && !limitsRecord.DoTestSmallerThan))
                                {
                                    limitedValue = CheckValueOnLimits(value, checkResult, variable, preferences,
                                                                      rangeId, lim);
                                }

                                // limitedValue stays NaN unless the value displays identically to
                                // the violated limit. For example, with two-decimal formatting,
                                // 10.004 against a HiError of 10.0 shows as "10.00" both times:
                                // limitedValue becomes 10.0 and no message is built.
                                if (double.IsNaN(limitedValue))
                                {
                                    result = string.Format(messageFormat,
                                                           MakeRangeString(scalar, variable, preferences, limits, false, 0,
                                                                           rangeId),
                                                           variable.GetCurrentName(preferences, "{0}", null));
                                }
                            }
                            break;
                        }
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Returns the violated limit when the value and the limit format to the same text, else
        /// NaN. Any result other than HiError is compared against LoError.
        /// </summary>
        private static double CheckValueOnLimits(double value, LimitCheck result, IVariableDisplay variable, IVariablePreferences preferences,
            Guid rangeId, ILimitsPool limitsPool)
        {
            double limit;
            var limitsRecord = limitsPool.GetLimits(rangeId);

            var formattedValue = FormatValue(value, variable, preferences);
            if (result == LimitCheck.HiError)
            {
                limit = CheckLimitString(formattedValue, limitsRecord, LimitCheck.HiError, variable, preferences);
            }
            else
            {
                limit = CheckLimitString(formattedValue, limitsRecord, LimitCheck.LoError, variable, preferences);
            }

            return limit;
        }


        private static double CheckLimitString(string formattedValue, LimitsRecord limitsRecord, LimitCheck whichLimit,
            IVariableDisplay variable, IVariablePreferences preferences)
        {
            double limitedValue = double.NaN;
            double tmpLimit;
            limitsRecord.GetLimit(whichLimit, out tmpLimit);
            string formattedLimit = FormatValue(tmpLimit, variable, preferences);

            // Ordinal comparison of the formatted strings, so culture and the variable's precision
            // decide whether they match.
            if (String.Compare(formattedValue, formattedLimit, StringComparison.Ordinal) == 0)
            {
                limitedValue = tmpLimit;
            }

            return limitedValue;
        }

        /// <summary>
        /// Same as the rangeId overload, but with flag and range-id overrides (0 or Guid.Empty mean
        /// none). Here snapping is tried for every HiError, LoError or NaN result, without the
        /// strict one-sided exclusion.
        /// </summary>
        public static string CheckValueInRange(double value, Scalar scalar, IVariableDisplay variable, IVariablePreferences preferences,
          List<ILimitsPool> limits, string messageFormat, int overriddenFlags, Guid overriddenRangeId, out double limitedValue)
        {
            string result = null;
            limitedValue = double.NaN;

            if (scalar.HasRange && limits != null)
            {
                var rangeId = (overriddenRangeId == Guid.Empty) ? scalar.RangeId : overriddenRangeId;
                
                foreach (ILimitsPool lim in limits)
                {
                    using (var transaction = Transaction.On(lim))
                    {
                        if (lim.HasLimit(rangeId))
                        {

                            // Check for the limits
                            LimitCheck checkResult = lim.CheckValue(rangeId, value, overriddenFlags);
                            if (checkResult == LimitCheck.HiError ||
                                checkResult == LimitCheck.LoError ||
                                // Handle case when the value is NaN.  The error message will handled the error condition
                                checkResult == LimitCheck.IsNaN)
                            {
                                limitedValue = CheckValueOnLimits(value, checkResult, variable, preferences,
                                                                  rangeId, lim);
                                if (double.IsNaN(limitedValue))
                                {
                                    result = string.Format(messageFormat,
                                                       MakeRangeString(scalar, variable, preferences, limits,
                                                                       (overriddenFlags != 0), overriddenFlags, rangeId),
                                                       variable.GetCurrentName(preferences, "{0}", null));
                                }
                            }
                            break;
                        }
                    }
                }
            }

            return result;
        }

        public static DoubleRange GetRange(Scalar scalar, IVariableDisplay variable,
            IVariablePreferences preferences,
            List<ILimitsPool> limits)
        {
            return GetRange(scalar, variable, preferences, limits, false, 0,Guid.Empty);
        }

        /// <summary>
        /// Falls back to DoubleRange.Undefined when no pool defines the id.
        /// </summary>
        public static DoubleRange GetRange(Scalar scalar, IVariableDisplay variable,
          IVariablePreferences preferences,
          List<ILimitsPool> limits, bool doOverrideFlags, int overriddenFlags, Guid overriddenRangeId)
        {
            var rangeId = (overriddenRangeId == Guid.Empty) ? scalar.RangeId : overriddenRangeId;

            var limitsRecord = FindLimitsRecord(limits, rangeId);

            if(limitsRecord == null)
                return DoubleRange.Undefined;

            var flags = (doOverrideFlags ? (uint) overriddenFlags : limitsRecord.Flags);

            double max;
            double min = GetRange(flags, limitsRecord, out max);

            return new DoubleRange(min, max);
        }

        /// <summary>
        /// Returns min and gives max as an out value. With negation, the bounds swap and change
        /// sign: Lo 2 and Hi 10 become min -10 and max -2.
        /// </summary>
        private static double GetRange(uint flags, LimitsRecord limitsRecord, out double max)
        {
            double min;
            limitsRecord.GetLimit(LimitCheck.HiError, out max);
            limitsRecord.GetLimit(LimitCheck.LoError, out min);

            if (limitsRecord.GetDoNegate(flags))
            {
                double tmp = min;
                min = -max;
                max = -tmp;
            }
            return min;
        }

        /// <summary>
        /// limits must not be null. The first pool defining the id wins, and the record returned is
        /// the pooled instance.
        /// </summary>
        private static LimitsRecord FindLimitsRecord(IEnumerable<ILimitsPool> limits, Guid rangeId)
        {
            LimitsRecord limitsRecord = null;
            foreach (var lim in limits)
            {
                using (var transaction = Transaction.On(lim))
                {
                    if (lim.HasLimit(rangeId))
                    {
                        limitsRecord = lim.GetLimits(rangeId);

                        break;
                    }
                }
            }
            return limitsRecord;
        }

        private static string FormatValue(double value, IVariableDisplay variable, IVariablePreferences preferences)
        {
            return variable.Format(value, preferences, null, true, 0, false);
        }
        #endregion  : Utilities ^

        #region  : Internal Methods
        /// <summary>
        /// Add a new limits definition to the global pool. Limits definition related to a scalar must be 
        /// defined PRIOR to adding the scalar to a container
        /// </summary>
        /// <param name="id">Scalar id (eventually be a RANGE id)</param>
        /// <param name="flags">Bit def that defines natres of limits checking See GetLimits for definition</param>
        /// <param name="values">Array of limits defines in the following order 0:Value,1:HiError,2:LoError,3:HiWarn,4:LoWarn</param>
        protected void AddLimits(Guid id, uint flags, int[] values)
        {
            lock (key)
            {
                limitPool.Add(id, new LimitsRecord(flags, values));
            }
        }
        protected void AddLimits(Guid id, uint flags, double[] values)
        {
            lock (key)
            {
                limitPool.Add(id, new LimitsRecord(flags, values));
            }
        }
        /// <summary>
        /// Same as AddLimits(id, flags, values) with the five limits given one by one.
        /// </summary>
        protected void AddLimits(Guid id, uint flags, double value, double hiError, double loError, double hiWarn, double loWarn)
        {
            AddLimits(id, flags, new[] { value, hiError, loError, hiWarn, loWarn });
        }
        #endregion ^ Internal Methods ^

        #region  : Protected Methods

        #region  : Events
        /// <summary>
        /// This method calls the events belonging to the objects, all events are initiated from this method call.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="limitType"></param>
        protected void OnLimitsChanged(Guid id, LimitCheck limitType)
        {
            events.Changed(new LimitChangedEventArgs(id, limitType));												//call the events method
        }
        #endregion ^ Events ^

        /// <summary>
        /// UpdateLimit runs while the pool is being enumerated under the lock. Overrides must not
        /// add or remove entries, or the enumeration throws InvalidOperationException.
        /// </summary>
        protected void UpdateAllLimits()
        {
            lock (key)
            {
                foreach(var lr in limitPool)
                {
                    UpdateLimit(lr.Key);
                }
            }
        }

	    protected virtual void UpdateLimit(Guid limitId)
	    {   }
	    #endregion ^ Protected Methods ^

		public static readonly Guid limitPoolGuid = new Guid("D9CDD62A-A301-4f6b-ACE8-8CE302F0D42C");


		#region ITransactionable implementation

        /// <summary>
        /// Start the transaction process on the object. Allow multiple calls to the object to be 'nested' within the 
        /// first call. Supports recuresive calls into the object. All events are held until the matching EndTransaction is called.
        /// </summary>
        public int StartTransaction()
		{
			return transactionManager.StartTransaction();
		}

        /// <summary>
        /// Start the transaction process on the object. Allow multiple calls to the object to be 'nested' within the 
        /// first call. Supports recuresive calls into the object. All events are held until the matching EndTransaction is called.
        /// 
        /// Use this if you really need to allow the clients to continue to use the object while it is in transaction mode. the
        /// clock will be set to run for the number of milliSeconds passed into this method. When the time runs out the client in the
        /// transaction stack will be pulled from the stack, and the user is allowed to proceed. An exception is thrown at the offending
        /// client.
        /// </summary>
        /// <param name="exceptionOnTimeout">Upon timeout, thrown an exception (throws OperationCanceledException)</param>
        /// <param name="milliSeconds">Number of milli seconds to allow transaction to be active</param>
        /// <returns>The transaction id</returns>
        public int StartTransaction(bool exceptionOnTimeout, int milliSeconds)
		{
			return transactionManager.StartTransaction(exceptionOnTimeout, milliSeconds);
		}

        /// <summary>
        /// End a transaction level.
        /// </summary>
        /// <returns>The transaction id returned by the transaction manager.</returns>
        public int EndTransaction()
		{
			return transactionManager.EndTransaction();
		}

	    /// <summary>
	    /// Reads and writes lock the current key. The setter then replaces key, so later locks use
	    /// the new manager's lock object.
	    /// </summary>
	    public ITransactionManager TransactionManager { 
            get
	        {
	            lock (key)
	            {
	                return transactionManager;
	            }
	        }
	        set
	        {
	            lock (key)
	            {
	                // The object cast forces a reference comparison. Assigning the same manager
	                // again changes nothing.
	                if (transactionManager != (object) value || transactionManager == null)
	                {
	                    // Unhook the old manager so that its transactions no longer drive this
	                    // pool's events.
	                    if (transactionManager != null)
	                    {
	                        transactionManager.OnStartTransaction -= OnStartTransaction;
	                        transactionManager.OnEndTransaction -= OnEndTransaction;
	                    }
	                    // A null value installs a fresh private manager, so transactionManager is
	                    // never null after this.
	                    transactionManager = value ?? new TransactionManager();
	                    key = transactionManager.Key;

	                    // Brings the event manager into the new manager's current transaction
	                    // state, so that events are neither stuck in held mode nor released in the
	                    // middle of a transaction.
	                    if (transactionManager.TransactionActive && !events.TransactionActive)
	                        events.StartTransaction();
	                    else if (!transactionManager.TransactionActive && events.TransactionActive)
	                        events.EndTransaction();

	                    transactionManager.OnStartTransaction += OnStartTransaction;
	                    transactionManager.OnEndTransaction += OnEndTransaction;
	                }
	            }
	        }
	    }

        private void OnStartTransaction(object sender, EventArgs args)
        {
            events.StartTransaction();
        }
        private void OnEndTransaction(object sender, EventArgs args)
        {
            events.EndTransaction();
        }

        #endregion

		#region IFastSerialization

        public short ObjectTypeId
        {
            get
            {
                throw new Exception(ExceptionResources.LimitsPool_ObjectTypeId_The_method_or_operation_is_not_implemented_);
            }
        }
        public void FastWriteContent(BinaryWriter writer, object o)
        {
            throw new Exception(ExceptionResources.LimitsPool_ObjectTypeId_The_method_or_operation_is_not_implemented_);
        }

        public bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            throw new Exception(ExceptionResources.LimitsPool_ObjectTypeId_The_method_or_operation_is_not_implemented_);
        }

        public void FastWrite(BinaryWriter writer, object o)
        {
            throw new Exception(ExceptionResources.LimitsPool_ObjectTypeId_The_method_or_operation_is_not_implemented_);
        }

        public bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            throw new Exception(ExceptionResources.LimitsPool_ObjectTypeId_The_method_or_operation_is_not_implemented_);
        }
        #endregion
        #region ClonableObject
        /// <summary>
        /// Cloned copy of this object. Subclass this method to extend this object and return a copy of the
        /// subclassed object. ie the complete decendant of this object.
        /// </summary>
        /// <returns>Clone copy of this object.</returns>
        public virtual object Clone()
        {
            var clonedObject = new LimitsPool();

            CloneLimits(clonedObject);

            return clonedObject;
        }

        /// <summary>
        /// Decendant objects need to overide this method to copy the internal fields to the 
        /// cloned object.
        /// </summary>
        /// <param name="clonedObject">Generic form of the clone object</param>
        /// <returns>The clone object - having had all internal fields copied into - field by field deep copy</returns>
        protected virtual object CloneLimits(LimitsPool clonedObject)
        {
            // The target is cleared first, so any entries it already held are dropped. Records are
            // copied through the LimitsRecord copy constructor, and the loop variable hides the
            // lock field.
            clonedObject.limitPool.Clear();

            foreach (var key in limitPool.Keys)
            {
                clonedObject.limitPool.Add( key, new LimitsRecord(limitPool[key]));
            }
            
            return clonedObject;
        }
        #endregion ~ ClonableObject ~
        #region DisposableObject

        /// <summary>
        /// Releases the resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            // Clean up this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Method to be called when object is being finalized or disposed. Subclasses can
        /// overide this method to chage the implementation of the object.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
           // Nothing here is disposed, the base class doesn't hanlde any in disposed objects.
        }
        #endregion ~ DisposableObject ~
    }
}
