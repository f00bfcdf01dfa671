/*
 * Marks view settings as temporary and links them to a view by id and offset.
 */
using System;

namespace CalroVex.Utils
{
    public interface IAppViewSettingsState
    {
        bool IsTemporary { get; set; }
        Guid AssociatedViewId { get; set; }
        int AssociatedViewOffset { get; set; }
    }
}
