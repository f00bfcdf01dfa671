/*
 * Holds one language's file-dialog filter strings for opening and saving results; LoadText fills
 * it by XML deserialization, and both lists start empty.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CalroVex.CommonComponents.ApplicationSupport.Instrument
{
    public class FileFilters
    {
        public FileFilters()
        {
            OpenFilters = new List<string>();
            SaveAsFilters = new List<string>();
        }

        public List<string> OpenFilters { get; set; }

        public List<string> SaveAsFilters { get; set; }
    }
}
