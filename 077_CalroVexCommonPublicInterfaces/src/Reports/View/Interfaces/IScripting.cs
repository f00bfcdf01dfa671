using CalroVex.Common.PublicInterfaces.Reports.View.Enums;

namespace CalroVex.Common.PublicInterfaces.Reports.View.Interfaces {
    /// <summary>
    /// provides scripting support..
    /// </summary>
    public interface IScripting {
        /// <summary>
        /// inserts an element into the report
        /// </summary>
        /// <param name="id">id to use to extract the element to be inserted</param>
        void InsertElement(long id);

        /// <summary>
        /// inserts text into the report
        /// </summary>
        /// <param name="text">text to insert</param>
        /// <param name="location">where to insert (all of this will occur adjacent to the current location
        /// no guarantee there's anything there.</param>
        void InsertText(string text, InsertTextLocation location);
    }
}
