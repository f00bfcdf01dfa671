using System;
using Trios.Reports.Classes.ViewSupport;
using Trios.Reports.Enums;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;

namespace Trios.Reports.Classes.Adapters
{
    /// <summary>
    /// Section identifed by a guid value.
    /// </summary>
    class ParametersIdentifiedSectionAdapter : ParametersSectionAdapter
    {
        protected Guid SectionGuid { get; set; }

        private const ParameterInformationExportMode ExportMode = (ParameterInformationExportMode.Json);

        public ParametersIdentifiedSectionAdapter(ViewInformation viewInformation, string title, int sectionIndex, ElementType parentType, Guid additionalId) : this(viewInformation, title, sectionIndex, parentType, new ParameterInformationList(ExportMode), additionalId)
        {

        }

        public ParametersIdentifiedSectionAdapter(ViewInformation viewInformation, string title, int sectionIndex, ElementType parentType, IParameterInformationList sectionParameters, Guid additionalId) : base(viewInformation, title, sectionIndex, parentType, sectionParameters)
        {
            // The check is passed a bool, never null, so it does not reject an empty id. Cell and
            // NumRows deal with the empty-id case separately.
            CheckParameter.ForNull(additionalId == Guid.Empty, "Caller passed bad argument. The sectionGuid must not be Guid.Empty.");
            SectionGuid = additionalId;
        }

        /// <summary>
        /// Overridden to create a section specific to the section guid
        /// which instructs the report framework to look for a section with the similar identifier.
        /// </summary>
        public override Guid AdditionalId
        {
            get
            {
                return SectionGuid;
            }
        }

        /// <summary>
        /// This method is overridden to insure that the data at the specified row/column is a definite value at
        /// print time. We check that the section guid is valid before allowing refresh and printing. 
        /// With an invalid guid we need to forego creating and asking for parameters and deliver just a description of the error.
        /// </summary>
        /// <param name="row">The specified row to retrieve</param>
        /// <param name="column">The specified column to retrieve</param>
        /// <returns>provided parameter value.</returns>
        public override string Cell(int row, int column)
        {
            // With an empty section id, every cell shows the missing-data text instead of asking
            // the base for parameters.
            if (AdditionalId != Guid.Empty)
                return base.Cell(row, column);
            else
                return Properties.Resources.DataMissing;
        }

        /// <summary>
        /// This method is overridden to insure that we only allow a single row given to print is the error message indicating that data is missing.
        /// if it's not an invalid guid we can continue.
        /// </summary>
        public override int NumRows
        {
            get
            {
                // An empty section id gives exactly one row, which holds the missing-data message.
                if (AdditionalId != Guid.Empty)
                    return base.NumRows;
                else
                    return 1;
            }
        }
    }
}
