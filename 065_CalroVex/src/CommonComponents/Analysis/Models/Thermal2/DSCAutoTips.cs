/*
 * Builds the display text for a list of DSC auto tips, one tip per line, using a localized
 * resource string for each tip where one exists and the tip's own text otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
    /// <summary>
    /// List of DSCAuto tips
    /// </summary>    
    class DSCAutoTips : List<DSCAutoTip>
    {
        /// <summary>
        /// Return the string version of all the auto tips in the list
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // Tracks whether a tip has been written yet, so a separator goes only between entries.
            bool first = true;

            if (this.Count == 0)
            {
                // An empty list shows the None resource text rather than an empty string.
                sb.Append(Properties.Resources.None);
            }
            else
            {
                foreach (DSCAutoTip autoTip in this)
                {
                    // The lookup key is "DSCAutoTip" followed by the tip's text, so a tip whose
                    // ToString gives "X" is looked up as "DSCAutoTipX".
                    string resourceString = "DSCAutoTip" + autoTip.ToString();
                    // Used as the fallback when the lookup returns null or empty, or throws.
                    string localizedResource = autoTip.ToString();
                    try
                    {
                        string tryResource = Properties.Resources.ResourceManager.GetString(resourceString);
                        if (!string.IsNullOrEmpty(tryResource))
                        {
                            localizedResource = tryResource;
                        }
                    }
                    catch
                    {
                        // do nothing, resource was not found
                    }

                    // A newline goes before every tip but the first, so two tips give "A" newline
                    // "B" with no trailing newline.
                    if (!first)
                    {
                        sb.Append(Environment.NewLine);
                    }
                    first = false;

                    sb.Append(localizedResource);
                }
            }
            return sb.ToString();
        }
    }
}
