using Resources = CalroVex.ThermalResources.Properties.Resources;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// An immutable record for one reference pan. Every value is fixed at construction.
    /// </summary>
    public class ReferencePan
    {
        /// <summary>
        ///     Gets or sets the pan number.
        /// </summary>
        /// <value>
        ///     The pan number.
        /// </value>
        public int PanNumber { get; private set; }

        /// <summary>
        ///     Gets or sets the type of the reference pan.
        /// </summary>
        /// <value>
        ///     The type of the reference pan.
        /// </value>
        public int PanType { get; private set; }

        /// <summary>
        ///     Gets or sets the size of the sample.
        /// </summary>
        /// <value>
        ///     The size of the sample.
        /// </value>
        public float SampleSize_mg { get; private set; }

        /// <summary>
        ///     Gets or sets the mass of the pan.
        /// </summary>
        /// <value>
        ///     The mass of the pan.
        /// </value>
        public float PanMass_mg { get; private set; }

        /// <summary>
        ///     Gets the type of the localized pan.
        /// </summary>
        /// <value>
        ///     The type of the localized pan.
        /// </value>
        public string UserStringPanType { get; private set; }

        /// <summary>
        ///     Gets or sets the index of the table.
        /// </summary>
        /// <value>
        ///     The index of the table.
        /// </value>
        public int TableIndex { get; private set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ReferencePan" /> class.
        /// </summary>
        /// <param name="panNumber">The pan number.</param>
        /// <param name="panType">Type of the pan.</param>
        /// <param name="sampleSize_mg">The sample size_mg.</param>
        /// <param name="panMass_mg">The pan mass_mg.</param>
        /// <param name="userStringPanType"></param>
        /// <param name="tableIndex">Index of the table.</param>
        public ReferencePan(int panNumber, int panType, float sampleSize_mg, float panMass_mg, string userStringPanType, int tableIndex)
        {
            PanNumber = panNumber;
            PanType = panType;
            SampleSize_mg = sampleSize_mg;
            PanMass_mg = panMass_mg;
            UserStringPanType = userStringPanType;
            TableIndex = tableIndex;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ReferencePan" /> class.
        /// </summary>
        /// <param name="refPan">The reference pan.</param>
        public ReferencePan(ReferencePan refPan)
        {
            // Throws NullReferenceException if refPan is null. All fields are value types or
            // strings, so the copy shares no mutable state with the source.
            PanNumber = refPan.PanNumber;
            PanType = refPan.PanType;
            SampleSize_mg = refPan.SampleSize_mg;
            PanMass_mg = refPan.PanMass_mg;
            UserStringPanType = refPan.UserStringPanType;
            TableIndex = refPan.TableIndex;
        }

        /// <summary>
        ///     Gets the presentation string.
        /// </summary>
        /// <value>
        ///     The presentation string.
        /// </value>
        public string PresentationString
        {
            // For example, pan number 3 with type text "Gold" gives "3 - Gold". A null type text
            // leaves an empty part after the dash.
            get { return $"{PanNumber} - {UserStringPanType}"; }
        }
    }
}
