/*
 * Maps TocDef values to text descriptions. Create parses Toc09.h in a given directory, writes the
 * TocDescript.txt cache beside it and marks the table loaded. Load and Fetch instead read the
 * cache from the application base directory, at most once per instance, and Fetch returns
 * "(missing)" for an unknown value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    public class TocDescript : Dictionary<TocDef, String>
    {
        const string fileBase = "Toc09.h";
        const string fileOut = "TocDescript.txt";
        /// <summary>
        /// Fields are split on commas and semicolons; ws and wsc are the characters trimmed from
        /// the description.
        /// </summary>
        char[] ss = { ',', ';' };
        char[] ws = { ' ', '\t' };
        char[] wsc = { ' ', '\t', '/' };
        bool loadFlag;

        public void Create(string dirName)
        {
            String fileSource = Path.Combine(dirName, fileBase);
            using (var file = File.OpenText(fileSource))
            {
                string? line;

                while ((line = file.ReadLine()) != null)
                {
                    readTocDefLine(line);
                }
            }

            writeText(dirName);
            loadFlag = true;
        }

        public void Load()
        {
            if (!loadFlag)
            {
                readText(AppDomain.CurrentDomain.BaseDirectory);
                loadFlag = true;
            }
        }

        public String Fetch(TocDef td)
        {
            Load();
            return this.ContainsKey(td) ? this[td] : "(missing)";
        }

        /// <summary>
        /// Accepts a line that splits into more than seven pieces, does not start with //, has an
        /// integer in the third piece that is a defined TocDef, and ends in a // comment. The
        /// description is that last piece with leading spaces, tabs and slashes removed, so '  //
        /// point count' becomes 'point count'. Dictionary.Add throws on a repeated value.
        /// </summary>
        private bool readTocDefLine(string s)
        {
            string[] sp = s.Split(ss);

            if (sp.Length > 7)
            {
                if (!sp[0].StartsWith("//"))
                {
                    int iVal;
                    if (int.TryParse(sp[2], out iVal))
                    {
                        if (Enum.IsDefined(typeof(TocDef), iVal))
                        {
                            string descript = sp.Last().TrimStart(ws);
                            if (descript.StartsWith("//"))
                            {
                                this.Add((TocDef)iVal, descript.TrimStart(wsc));
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        private bool writeText(string dirName)
        {
            String fileDest = Path.Combine(dirName, fileOut);
            using (StreamWriter file = File.CreateText(fileDest))
            {
                // One id|description line per entry, the format addLine reads back.
                foreach (KeyValuePair<TocDef, String> item in this)
                    file.WriteLine("{0}|{1}", (int)item.Key, item.Value);
            }

            return true;
        }

        private bool readText(string dirName)
        {
            string fileSource = Path.Combine(dirName, fileOut);
            // A missing cache file leaves the table empty; Load still marks it loaded and does not
            // try again.
            if (File.Exists(fileSource))
            {
                using (var file = File.OpenText(fileSource))
                {
                    string? line;

                    while ((line = file.ReadLine()) != null)
                        addLine(line);
                }
            }

            return true;
        }

        private bool addLine(string s)
        {
            // Splits at the first | only, so a description may itself contain |. A non-numeric id
            // parses as 0 and is kept only if 0 is a defined TocDef.
            string[] sp = s.Split(new[] { '|' }, 2);

            if (sp.Length == 2)
            {
                int id;
                int.TryParse(sp[0], out id);

                if (Enum.IsDefined(typeof(TocDef), id))
                {
                    TocDef td = (TocDef)id;
                    this.Add(td, sp[1]);
                    return true;
                }
            }

            return false;
        }
    }
}
