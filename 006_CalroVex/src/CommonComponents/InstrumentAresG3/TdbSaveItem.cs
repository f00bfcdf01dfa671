/*
 * Holds one named value from the instrument's TART database as display text, built either from a
 * text line or from a Scalar. The text constructor splits a line into a name, a numeric TocDef id
 * and a value, maps the id to a Guid, and then tweakFormat swaps in a resource name and marks
 * unknown dates and versions invalid. The Scalar constructor maps the Scalar's Guid back to a
 * TocDef and renders the value according to its storage type. ToIntValue turns the text back into
 * an integer.
 */
using System;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.ISLCode.Args;
using System.Diagnostics.CodeAnalysis;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// Class to handle the different data types that might be sent or recieved from Tart
    /// Also turns the data type into a string value for display. Separates out time values.
    /// </summary>
    internal class TdbSaveItem
    {
        /// <summary>
        /// Brackets count as separators, so an id written as [12] splits out cleanly.
        /// </summary>
        private readonly char[] space = new char[] { ' ', '[', ']' };

        public TdbSaveItem(string s)
        {
            // The split produces at most four pieces with the empty ones dropped. A line such as
            // "Gap [12] = 1.5" yields Gap, 12, "=" and 1.5, and the third piece is not used.
            string[] sa = s.Split(space, 4, StringSplitOptions.RemoveEmptyEntries);
            if (sa.Length == 4)
            {
                Name = sa[0];
                // An id that is not numeric leaves val at 0, because a failed TryParse sets 0.
                int.TryParse(sa[1], out int val);
                TocDefId = val;
                ID = AresG3ID.AresG3GuidFromTocDef((TocDef)TocDefId);
                Value = sa[3];
                Valid = true;
                // This must follow the Value assignment, because tweakFormat checks the start of
                // Value.
                tweakFormat();
            }
            else
                Valid = false;
        }

        public TdbSaveItem(Scalar s)
        {
            var td = AresG3ID.AresG3TocDefFromGuid(s.Id);
            // An unknown Guid or a list Scalar leaves Value null and Valid at its default of
            // false.
            if (td != TocDef.NONE)
            {
                TocDefId = (int)td;
                Name = ((TocDefName)TocDefId).ToString();
                if (!s.IsList)
                {
                    switch (s.StorageType)
                    {
                        case ValueStorageType.Float:
                        case ValueStorageType.Double:
                            {
                                double dval = s.GetNumericValue();
                                Value = dval.ToString();
                            }
                            break;

                        case ValueStorageType.Int:
                            {
                                int ival = s.GetInt();
                                Value = ival.ToString();
                            }
                            break;

                        case ValueStorageType.String:
                            Value = s.GetString();
                            break;

                        case ValueStorageType.UInt:
                            {
                                uint ival = s.GetUInt();
                                // For example, 255 becomes "0xFF".
                                Value = $"{"0x"}{ival:X}";
                            }
                            break;

                        case ValueStorageType.ULong:
                            if (IsInfoDate(td))
                            {
                                // An info date is stored as a file time; zero shows as "Unknown"
                                // and an out-of-range value shows as "Invalid Date".
                                var potentialDateTime = TryConvertToDateTime(s.GetLong());

                                if (potentialDateTime.HasValue)
                                {
                                    DateTime dateTime = potentialDateTime.GetValueOrDefault();

                                    Value = (dateTime == DateTime.MinValue) ? "Unknown" : $"{dateTime.ToShortDateString()} {dateTime.ToShortTimeString()}";
                                }
                                else
                                {
                                    Value = "Invalid Date";
                                }
                            }
                            else
                            {
                                ulong ulval = s.GetULong();
                                Value = $"{"0x"}{ulval:X}";
                            }
                            break;

                        default:
                            Value = s.StorageType.ToString();
                            break;
                    }
                    // Text equal to the unknown version resource marks the item invalid.
                    if (Value == Resources.VersionScalarUnknown)
                        Valid = false;
                    else
                        Valid = true;
                }
            }
        }

        internal int TocDefId
        {
            get; private set;
        }

        internal string Name
        {
            get; private set;
        }

        internal string Value
        {
            get; private set;
        }

        internal bool Valid
        {
            get; private set;
        }

        internal bool Added
        {
            get; set;
        }

        internal Guid ID
        {
            get; private set;
        }

        /// <summary>
        /// For example, "0xFFFFFFFF" is read as -1 through the unchecked cast.
        /// </summary>
        internal int ToIntValue
        {
            get
            {
                // Hex text such as "0x1F" is read as a 32 bit value; other non-integer text, such
                // as a date, returns 0.
                if (int.TryParse(Value, out int val))
                    return val;
                else if (Value != null && Value.StartsWith("0x") && uint.TryParse(Value.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint uval))
                    return unchecked((int)uval);
                else
                    return 0;
            }
        }

        /// <summary>
        /// The output looks like "Name[Id]=Value".
        /// </summary>
        public override string ToString() => $"{Name}[{TocDefId}]={Value}";

        /// <summary>
        /// Info dates and versions take indexed resource names counted from zero, so InfoDate03
        /// uses the key InfoDate02. Other ids use a TdbSaveItem_ resource, and when that is missing
        /// the parsed name is kept.
        /// </summary>
        private void tweakFormat()
        {
            var td = (TocDef)TocDefId;
            string rval = string.Empty;
            if (td >= TocDef.InfoDate01 && td <= TocDef.InfoDate20)
            {
                int val = td - TocDef.InfoDate01;
                Name = Resources.ResourceManager.GetString($"InfoDate{val:D2}");
                if (Value.StartsWith(Resources.TocDefFmt_UnknownDate))
                    Valid = false;
            }
            else
            if (td >= TocDef.InfoVersion01 && td <= TocDef.InfoVersion43)
            {
                int val = td - TocDef.InfoVersion01;
                Name = Resources.ResourceManager.GetString($"InfoVer{val:D2}");
                if (Value.StartsWith(Resources.VersionScalarUnknown))
                    Valid = false;
            }
            else
            if (TdbSaveItemText(td, out rval))
                Name = rval;
            // Name is null here only when an indexed resource lookup found nothing. In that case a
            // placeholder name is set and a debug notice is posted.
            if (Name == null)
            {
                Name = $"TdbSaveItem {td} missing";
                Utils.MainAppNotify.NotifyNoDialogDebug(Name);
            }
        }

        /// <summary>
        /// Zero maps to DateTime.MinValue, which callers show as "Unknown". A file time that
        /// FromFileTime rejects returns null.
        /// </summary>
        public static Nullable<DateTime> TryConvertToDateTime(long dateTimeValueAsLong)
        {
            if (dateTimeValueAsLong == 0)
                return DateTime.MinValue;

            try
            {
                return DateTime.FromFileTime(dateTimeValueAsLong);
            }
            catch (ArgumentOutOfRangeException)
            {
                return default(Nullable<DateTime>);
            }
        }

        public static bool IsInfoDate(TocDef td) => td >= TocDef.InfoDate01 && td <= TocDef.InfoDate20;

        /// <summary>
        /// Looks up "TdbSaveItem_" followed by the enum name. On a miss it returns false and gives
        /// td.ToString(), which tweakFormat ignores.
        /// </summary>
        private static bool TdbSaveItemText(TocDef td, out string tdStr)
        {
            string enumName = ((TocDefName)td).ToString();
            string stringKey = $"TdbSaveItem_{enumName}";
            string stringValue = Resources.ResourceManager.GetString(stringKey);
            if (stringValue != null)
            {
                tdStr = stringValue;
                return true;
            }
            tdStr = td.ToString();
            return false;
        }
    }
}
