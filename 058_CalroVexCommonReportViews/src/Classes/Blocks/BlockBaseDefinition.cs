/*
 * Adds update-tracking flags to the block definition: only derived classes can set NeedsUpdating,
 * any caller can set InUpdate, and UpdateComplete resets both to false.
 */
namespace CalroVex.Common.ReportViews.Classes.Blocks {
    using System;

    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
    using Unity;

    using Core = Common.PublicInterfaces.Core.Interfaces;
    using General = Common.PublicInterfaces.CommonComponents.General;

    public abstract class BlockBaseDefinition<TEnum, TEnumKeyword> : BlockDefinition<TEnum, TEnumKeyword>, IBlockBaseDefinition<TEnum> where TEnum : struct, IComparable, IFormattable, IConvertible {
        protected BlockBaseDefinition(IUnityContainer container) : base(container) {
        }

        #region IBlock Members

        public bool NeedsUpdating { get; protected set; }
        public bool InUpdate { get; set; }

        /// <summary>
        /// Virtual so that derived blocks can clear their own flags and then call this to reset the
        /// shared ones.
        /// </summary>
        public virtual void UpdateComplete() {
            NeedsUpdating = false;
            InUpdate = false;
        }

        #endregion
    }
}
