/*
 * Exposes one parameter of a parameter list as a single-row, two-column report field: column 0 is
 * the parameter's name and column 1 its value, and ValueIndex chooses the parameter. A negative
 * index together with an empty ValueId shows the missing-data text. Any other unusable index or
 * column shows an empty string.
 */
using System;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using Trios.Properties;
using Trios.Reports.Classes.ViewSupport;
using Trios.Reports.Enums;
using Trios.Reports.Interfaces;

namespace Trios.Reports.Classes.Adapters
{
    internal class FieldAdapter : ParameterListTableAdapter, IFieldAdapter<ElementType>
    {
        #region Constructors
        public FieldAdapter(ViewInformation viewInformation, String displayName, IParameterInformationList parameters, Guid additionalId, long valueIndex, Guid valueId, ElementType elementType) : base(viewInformation, displayName, elementType, parameters)
        {
            // Only this constructor receives a list, so only it bounds valueIndex by
            // parameters.Count - 1. Negative indexes are not rejected here and are left for Cell
            // to handle.
            CheckParameter.ForMaximum((int)valueIndex, parameters.Count - 1, "Caller passed out of range value. valueIndex must be less than parameters.Count.");
            Initialize(additionalId, valueIndex, valueId);
        }

        public FieldAdapter(ViewInformation viewInformation, String displayName, Guid additionalId, long valueIndex, Guid valueId, ElementType elementType) : base(viewInformation, displayName, elementType)
        {
            Initialize(additionalId, valueIndex, valueId);
        }
        #endregion Constructors

        #region Properties

        public long ValueIndex { get; set; }

        public Guid ValueId { get; set; }

        public override int NumRows => 1;
        #endregion Properties

        #region Methods

        /// <summary>
        /// The row argument is ignored because NumRows is always 1. For example, with ValueIndex 2
        /// and five parameters, Cell(0, 1) returns Parameters[2].Value.
        /// </summary>
        public override string Cell(int row, int column)
        {
            if ((column < 0) || (column >= 2))
            {
                return string.Empty;
            }

            // This check must come before the range check below, which would otherwise turn the
            // same case into an empty string.
            if ((ValueIndex < 0) && (ValueId == Guid.Empty))
            {
                return Resources.DataMissing;
            }

            if ((ValueIndex < 0) || (ValueIndex >= Parameters.Count))
            {
                return string.Empty;
            }

            return (column == 0) ? Parameters[(int)ValueIndex].Name : Parameters[(int)ValueIndex].Value;
        }

        private void Initialize(Guid additionalId, long valueIndex, Guid valueId)
        {
            ValueIndex = valueIndex;
            ValueId = valueId;
            _additionalId = additionalId;
        }
        #endregion Methods
        public override Guid AdditionalId => _additionalId;
        private Guid _additionalId;

        public virtual string Value => Cell(0, 1);
        public virtual string FieldName => Cell(0, 0);
    }
}
