using System.Drawing;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.ThermalGeneral.ExperimentHistory
{
    /// <summary>
    /// Type code, title, description and image of one history document the manager offers.
    /// </summary>
    public class HistoryDocumentSettings : IHistoryDocumentSettings
    {
        public HistoryDocumentSettings(int type, string title, string description, Image image)
        {
            Type = type;
            Title = title;
            Description = description;
            Image = image;
        }

        public int Type { get; }
        public string Title { get; }
        public string Description { get; }
        public Image Image { get; }
    }
}
