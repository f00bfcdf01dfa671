using Divelements.SandRibbon;

namespace Trios
{
    /// <summary>
    /// Represents a ribbon button.
    /// </summary>
    public class ScriptButton : Button
    {
    }
}
