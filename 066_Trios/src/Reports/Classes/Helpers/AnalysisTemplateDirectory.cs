/*
 * Remembers the folder and file last used for analysis templates, keeping both in the
 * application's saved user settings so they survive restarts.
 */
using System;

namespace Trios.Reports.Classes.Helpers
{
    internal static class AnalysisTemplateDirectory
    {
        public static string LastDirectory 
        { 
            get { return Properties.Settings.Default.LastAnalysisTemplateDirectory; }    
            set 
            { 
                // A save happens only when the new value differs from the stored one under a
                // current-culture comparison, so assigning the same path again writes nothing.
                if (string.Compare(LastDirectory, value, StringComparison.CurrentCulture) != 0)
                {
                    Properties.Settings.Default.LastAnalysisTemplateDirectory = value;
                    Properties.Settings.Default.Save();
                }
            }    
        }

        public static string LastFile 
        { 
            get { return Properties.Settings.Default.LastAnalysisTemplateFile; }
            set 
            { 
                if (string.Compare(LastFile, value, StringComparison.CurrentCulture) != 0)
                {
                    Properties.Settings.Default.LastAnalysisTemplateFile = value;
                    Properties.Settings.Default.Save();
                }
            } 
        }
    }
}
