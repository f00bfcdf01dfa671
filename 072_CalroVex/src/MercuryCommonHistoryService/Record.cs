/*
 * Turns one row of a Windows Search result into a typed history record and filters it for the
 * history list. Search.ExecuteQuery turns each result row into a list of strings, with null for
 * empty columns, and passes it to the list constructor. Indices 1 to 21 follow the order of
 * HistoryService's property list, and index 0 is the column the query helper puts before those
 * properties. The constructor splits the URL, parses the pan numbers and the date, and copies the
 * rest as text. The two Match overloads then test a search: first an optional date range, then
 * regex patterns over the text fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Text.RegularExpressions;
using System.Threading;


namespace CalroVex.MercuryCommonHistoryService
{
    public class Record
    {
        public Record() { }
        /// <summary>
        /// The list must hold at least 22 entries, or indexing throws. ls[1] must be a decimal
        /// unsigned number, because uint.Parse throws on null or other text.
        /// </summary>
        public Record(List<string> ls)
        {
            // For "file:C:\data\a.tri" the index is 4, so ItemProtocol is "file:" and ItemPath is
            // "C:\data\a.tri". If there is no colon, the index is -1, so ItemProtocol is empty and
            // ItemPath is the whole string.
            var index = ls[0].IndexOf(":"); // I shouldn't have to do this but for some reason it includes file: inside of the string Query/ItemUrl/hierarchicaluri/scope

            ItemProtocol = ls[0].Substring(0, index + 1);     // include the colon
            ItemPath = ls[0].Substring(index + 1);
            WorkId = uint.Parse(ls[1]);
            Filename = ls[2];
            InstrumentType = ls[4];
            ProjectName = ls[5];
            Comments = ls[6];
            Operator = ls[7];
            SampleName = ls[8];
            ProcedureName = ls[9];
            Mode = ls[10];
            TestType = ls[11];
            PanType = ls[12];
            try
            {
                SamplePanNumber = null;

                // A non-numeric pan number leaves SamplePanNumber null.
                if(ls[13] != null && ls[13].Length > 0)
                {
                    int tmp;
                    if (int.TryParse(ls[13], out tmp))
                        SamplePanNumber = tmp;
                    
                }
            }
            catch (Exception)
            {
                SamplePanNumber = null;
            }
            InstrumentSerial = ls[14];
            InstrumentName = ls[15];
            Segments = ls[16];

            RheologyGeometery = ls[17];

            // The ticks column (18) comes before the text date column (3), so a record with both
            // gets its date from the ticks.
            Datetime = null;     
            // Prefers the ticks column (18) and falls back to the date text column (3). If neither
            // parses, Datetime stays null.
            if(GetDateTime(ls[18], ls[3],out DateTime dt))
            {
                Datetime = dt;
            }

            Probe = ls[19];

            try
            {
                SamplePanNumberB = null;

                if (ls[20] != null && ls[20].Length > 0)
                {
                    int tmp;
                    if (int.TryParse(ls[20], out tmp))
                        SamplePanNumberB = tmp;
                }
            }
            catch (Exception)
            {
                SamplePanNumberB = null;
            }
            try
            {
                SamplePanNumberC = null;

                if (ls[21] != null && ls[21].Length > 0)
                {
                    int tmp;
                    if (int.TryParse(ls[21], out tmp))
                        SamplePanNumberC = tmp;
                }
            }
            catch (Exception)
            {
                SamplePanNumberC = null;
            }
        }
        /// <summary>
        /// Ticks count 100-nanosecond intervals from the DateTime minimum, and the result is marked
        /// UTC. Null or non-numeric text returns false with dt left at its default. A number
        /// outside the DateTime range makes the DateTime constructor throw.
        /// </summary>
        bool FromTicksString(string s, out DateTime dt)
        {
            dt = default(DateTime);
            // convert the ticks into a Datetime object as UTC
            var bReturn = false;
            var b = long.TryParse(s, out var ticks);
            if (!b)
            {
                return bReturn;
            }
            dt = new DateTime(ticks, DateTimeKind.Utc);
            return b;
        }

        /// <summary>
        /// An empty or null culture name falls back to the thread's UI culture, then its culture. A
        /// name that is not empty is passed to CultureInfo, which throws if it does not know the
        /// culture.
        /// </summary>
        bool FromDateString(string s, string culture, out DateTime dt)
        {
            var currentCulture = string.IsNullOrEmpty(culture) ? Thread.CurrentThread.CurrentUICulture ?? Thread.CurrentThread.CurrentCulture : new System.Globalization.CultureInfo(culture);
            return DateTime.TryParse(s, currentCulture, System.Globalization.DateTimeStyles.None, out dt);
        }

        /// <summary>
        /// TryParseExact takes the first format in the array that matches. So text that fits both a
        /// month-first and a day-first pattern is read month-first, because "MM/dd/yyyy" comes
        /// before "dd/MM/yyyy". Month names are read in English, since the invariant culture is
        /// used.
        /// </summary>
        bool FromDateString(string s, out DateTime dt)
        {
            // Tries each exact format in the invariant culture; format strings are case-sensitive.
            return DateTime.TryParseExact(s, 
                                          new[] {
                                                          "M/d/yyyy", "M/d/yy", "MM/dd/yy", "MM/dd/yyyy", "yy/MM/dd", "yyy-MM-dd", "dd-MMM-yy", "yyyy/MM/dd", "dd/MM/yyyy", "dd/MM/yy", // General cases
                                                          "d/M/yy", "d.M.yy", "yyyy-MM-dd", "dd.MM.yy", // Based on trios documentation for the system history column
                                                          "dddd, MMMM d, yyyy", "MMMM d, yyyy", "dddd, d MMMM, yyyy", "d MMMM, yyyy", // Based on repairs
                                                          "dd MMMM yyyy", "d MMMM yyyy", "dddd, d MMMM yyyy", "dddd, dd MMMM yyyy", "dd.MM.yyyy",
                                                          },
                                          System.Globalization.CultureInfo.InvariantCulture,
                                          System.Globalization.DateTimeStyles.None,
                                          out dt);
        }

        bool GetDateTime(string ticksString, string dateString, out DateTime dt)
        {
            if (FromTicksString(ticksString, out dt))
            {
                return true;
            }

            return FromDateString(dateString, out dt);
        }

        bool GetDateTime(string dateString, out DateTime dt)
        {
            return FromDateString(dateString, out dt);           
        }

        public UInt32 WorkId { get; set; }
        public string ItemProtocol { get; set; }
        public string ItemPath { get; set; }
        public string Filename { get; set; }
        public DateTime? Datetime { get; set; }
        /// <summary>
        /// Drops the time part and formats the date with the current culture's short date pattern,
        /// so the same record can show differently on other locales. A missing date gives an empty
        /// string.
        /// </summary>
        public string DatetimeString
        {
            get
            {
                // Set to current cultures short date format
                return Datetime.HasValue ? Datetime.Value.Date.ToString("d") : string.Empty;
            }
        }
        public string InstrumentType { get;  set; }
        public string ProjectName { get;  set; }
        public string Comments { get;  set; }
        public string Operator { get;  set; }
        public string SampleName { get;  set; }
        public string ProcedureName { get;  set; }
        public string Mode { get;  set; }
        public string TestType { get;  set; }
        public string PanType { get;  set; }
        public int? SamplePanNumber { get;  set; }
        public string InstrumentSerial { get;  set; }
        public string InstrumentName { get;  set; }
        public string Segments { get;  set; }
        public string RheologyGeometery { get;  set; }

        public string Probe { get; set; }
        public int? SamplePanNumberB { get; set; }

        public int? SamplePanNumberC { get; set; }

        /// <summary>
        /// A record matches when every pattern hits at least one field: the patterns are joined by
        /// AND and the fields by OR. Each pattern lowers the count at most once, because of the
        /// break. With {"dsc","smith"}, the count starts at 2. It drops to 1 when "dsc" hits
        /// InstrumentType and to 0 when "smith" hits Operator, so the record matches. An empty
        /// array starts the count at 0 and matches every record.
        /// </summary>
        protected bool Match(String[] patterns)
        {
            // Note: never throws exception in the case that one of the properites are null, just invalidates everything
            var Found = patterns.Length;
            foreach (var p in patterns)
            {
                // A new case-insensitive regex is built for each pattern, so callers must pass
                // valid regex syntax rather than plain text with special characters.
                var r = new Regex(p, RegexOptions.IgnoreCase);
                foreach (var s in new string[] { Filename, 
                                                 ProjectName, 
                                                 Comments, 
                                                 Operator, 
                                                 SampleName, 
                                                 ProcedureName, 
                                                 Mode, 
                                                 TestType, 
                                                 PanType, 
                                                 SamplePanNumber.ToString(), 
                                                 InstrumentSerial, 
                                                 InstrumentType, 
                                                 InstrumentName, 
                                                 Segments, 
                                                 RheologyGeometery,
                                                 Probe,
                                                 SamplePanNumberB.ToString(),
                                                 SamplePanNumberC.ToString()})
                {
                    // Null string fields are skipped. An empty pan number becomes "" through
                    // ToString, so a pattern such as "^$" can still hit it.
                    if ((s != null) && (r.Matches(s).Count > 0))
                    {
                   
                        Found--;
                        break;
                    }
                }
            }
            
            return Found <= 0;
        }

        /// <summary>
        /// The date test runs first, so a record outside the range is rejected before any regex
        /// runs.
        /// </summary>
        public bool Match(String[] patterns, bool filterDates, DateTime dateTimeStart, DateTime dateTimeEnd)
        {

            // Both bounds are inclusive and compare the full date and time. When Datetime is null,
            // the lifted comparisons return false, so records without a date are left out whenever
            // filterDates is true.
            if (filterDates)
            {
                // Note: never throws an exception even if one of the widths are null
                if (!(Datetime >= dateTimeStart && Datetime <= dateTimeEnd))
                {
                    return false;
                }
            }
            return Match(patterns);
        }
    }

}
