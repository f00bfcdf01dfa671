/*
 * Declares the zone-selection event, numbered 8208.
 */
namespace CalroVex.CommonComponents.ResultsHandler
{
    public enum SelectedZoneEventType
    {
        ZoneChanged = 8208,
    }
}
