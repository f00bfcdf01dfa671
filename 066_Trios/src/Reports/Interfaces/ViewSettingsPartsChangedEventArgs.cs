/*
 * Carries the list of changed view settings parts to event handlers; the constructor stores the
 * given list reference unchanged.
 */
using System.Collections.Generic;
using CalroVex.Utils;

namespace Trios.Reports.Interfaces;

public class ViewSettingsPartsChangedEventArgs
{
    public ViewSettingsPartsChangedEventArgs(List<AppViewSettingsPart> partsChanged)
    {
        PartsChanged = partsChanged;
    }

    /// <summary>
    /// Set only in the constructor, so a null list passed in stays null.
    /// </summary>
    public List<AppViewSettingsPart> PartsChanged { get; private set; }
}
