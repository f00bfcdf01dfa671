/*
 * Helpers for firmware update files and version stamps. They sort an update file into a type by
 * its name. They parse a PIC file name into a build date and a TocDef identifier. They also
 * convert between a DateTime and a packed version integer, whose upper 16 bits hold years since
 * 2000 and whose lower 16 bits hold month times 100 plus day.
 */
using System;
using System.IO;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.CommonComponents.TartUI.G3
{
    public class TartStringUtils
    {
        public enum UpdateFileType
        {
            Unknown = 0, Kernel, DSP, PIC, Version
        }

        /// <summary>
        /// Indexed by the file name's first letter minus 'A', so these 16 entries cover 'A' through
        /// 'P'.
        /// </summary>
        static public TocDef[] PicVerId = { TocDef.FPGA_FBBA, TocDef.FPGA_FBEA, 
                                              TocDef.FPGA_FBFA, TocDef.FPGA_FBGA,  TocDef.FPGA_FBHA, TocDef.FPGA_FBIA,
                                              TocDef.FPGA_FBJA, TocDef.FPGA_FBKA,  TocDef.FPGA_FBLA, TocDef.FPGA_FBMA,
                                              TocDef.FPGA_FBNA, TocDef.FPGA_FBOA,  TocDef.FPGA_FBPA, TocDef.FPGA_FBQA,
                                              TocDef.FPGA_FBRA, TocDef.FPGA_FBSA 
                                          };

        /// <summary>
        /// Returns true only for a name of at least 11 characters that starts with a letter and has
        /// a valid date in characters 1 to 6. The dt parameter is written only on success, and td
        /// is left unchanged for lowercase letters and for letters past 'P' other than V, W, X and
        /// Z.
        /// </summary>
        static public bool IsPicFile(string s, ref DateTime dt, ref TocDef td)
        {
            if (s.Length < 11) return false; // shouldn't happen

            char verId = s[0]; // PIC version 
            if (Char.IsLetter(verId))
            {
                // For example, 'C' gives index 2 and so maps to PicVerId[2].
                int picIndex = verId - 'A';

                string y = s.Substring(1, 2);
                string m = s.Substring(3, 2);
                string d = s.Substring(5, 2);

                int yr, mo, day;
                // The DaysInMonth test keeps the DateTime constructor from throwing; "A230230"
                // fails because February 2023 has 28 days.
                if (Int32.TryParse(y, out yr) && Int32.TryParse(m, out mo) && Int32.TryParse(d, out day)
                    && mo >= 1 && mo <= 12 && day >= 1 && day <= DateTime.DaysInMonth(2000 + yr, mo))
                {
                    // Two digit year in the 2000s, for example "A230415" gives 15 April 2023. An
                    // invalid month or day returns false.
                    dt = new DateTime(2000 + yr, mo, day);
                    // Letters past 'P' fall through to the explicit cases, where 'V' shares W's
                    // identifier and 'Z' shares X's.
                    if (picIndex < PicVerId.Length)
                        td = PicVerId[picIndex];
                    else if (verId == 'W')
                        td = TocDef.FPGA_AAWA;
                    else if (verId == 'X')
                        td = TocDef.FPGA_AAXA;
                    else if (verId == 'V')
                        td = TocDef.FPGA_AAWA;
                    else if (verId == 'Z')
                        td = TocDef.FPGA_AAXA;
                    return true;
                }
            }
            return false;
        }

        static public DateTime VersionIntToDateTime(int verBits)
        {
            // Both 0 and -1 mean no version and yield the default DateTime, 1 January 0001.
            if (verBits == 0 || verBits == -1) return new DateTime();

            int y = 2000 + (int)((verBits & 0xffff0000) >> 16);
            // The low half is month times 100 plus day, so 415 splits into month 4 and day 15.
            int x = verBits & 0xffff;
            int m = x / 100;
            int d = x - (m * 100);
            // A zero or out-of-range month, day or year makes the constructor throw, and that case
            // maps to 1 January 2000.
            try
            {
                return new DateTime(y, m, d);
            }
            catch ( Exception)
            {
                return new DateTime(2000, 1, 1);
            }
        }

        static public int DateTimeToVersionInt(DateTime dt)
        {
            int y = (dt.Year - 2000);
            int m = dt.Month;
            int d = dt.Day;

            // For example, 15 April 2023 packs to (23 << 16) | 415, which is 1507743.
            return (((y) << 16) | (100 * m + d));
        }

        /// <summary>
        /// The exact-name kernel checks come first because those files also end in .bin and would
        /// otherwise be classed as PIC. A full path misses them, so a kernel given with a directory
        /// is classed as PIC.
        /// </summary>
        static public UpdateFileType GetFileType(string fileName)
        {
            if (String.Compare(fileName, "nk.bin", StringComparison.OrdinalIgnoreCase) == 0)
                return UpdateFileType.Kernel;

            if (String.Compare(fileName, "nklx.bin", StringComparison.OrdinalIgnoreCase) == 0)
                return UpdateFileType.Kernel;

            if (String.Compare(fileName, "dnklx.bin", StringComparison.OrdinalIgnoreCase) == 0)
                return UpdateFileType.Kernel;

            if (String.Compare(Path.GetExtension(fileName), ".ver", StringComparison.OrdinalIgnoreCase) == 0)
                return UpdateFileType.Version;

            if (String.Compare(Path.GetExtension(fileName), ".bin", StringComparison.OrdinalIgnoreCase) == 0)
                return UpdateFileType.PIC;

            if (String.Compare(Path.GetExtension(fileName), ".ldr", StringComparison.OrdinalIgnoreCase) == 0)
                return UpdateFileType.DSP;

            return UpdateFileType.Unknown;
        }

    }
} // ns: CalroVex.CommonComponents.TartUI.G3
