namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod
{
    using System;
    using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

    /// <summary>
    /// Defines a model that will hold instances of workflow screens
    /// </summary>
    public sealed class BqrWorkFlowScreenModel : IEquatable<BqrWorkFlowScreenModel>
    {
        #region private variables

        /// <summary>
        /// Caches the hash after the first call; it is valid only while the properties keep their
        /// constructed values.
        /// </summary>
        private int? _hashCode;

        #endregion

        #region Constructor 

        /// <summary>
        /// Initializes a new instance of <see cref="BqrWorkFlowScreenModel"/>.
        /// </summary>
        /// <param name="gap">Specifies the gap</param>
        /// <param name="gapAction">Indicates the gap action to be performed</param>
        /// <param name="title">Specifies the title</param>
        /// <param name="instructions">Specifies the instructions</param>
        /// <param name="image">Specifies the image of instrument display</param>
        /// <param name="action">Specifies the Action</param>
        public BqrWorkFlowScreenModel(double gap, BqrWorkFlowGapAction gapAction, string title, string instructions, string image, string action)
        {
            Gap = gap;
            GapAction = gapAction;
            Title = title;
            Instructions = instructions;
            Image = image;
            Action = action;
        }

        #endregion

        #region public Properties

        /// <summary>
        /// Gets or sets the gap of the  workflow screen
        /// </summary>
        public double Gap { get; private set; }

        /// <summary>
        /// Gets or sets the gap action to be performed
        /// </summary>
        public BqrWorkFlowGapAction GapAction { get; private set; }

        /// <summary>
        /// Gets or sets the title of the  Pretest
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// Gets or sets the instructions of the  pretest
        /// </summary>
        public string Instructions { get; private set; }

        /// <summary>
        /// Gets or sets the image in instrument display
        /// </summary>
        public string Image { get; private set; }

        /// <summary>
        /// Gets Or Sets The Action
        /// </summary>
        public string Action { get; private set; }

        #endregion

        #region Equality Methods 

        /// <inheritdoc/>
        public bool Equals(BqrWorkFlowScreenModel other) =>
                other?.GetHashCode().Equals(GetHashCode()) == true &&
                Gap.Equals(other.Gap) &&
                GapAction.Equals(other.GapAction) &&
                Title == other.Title &&
                Instructions == other.Instructions &&
                Image == other.Image &&
                Action == other.Action;

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Any non-model argument, including null, compares unequal.
            if (!(obj is BqrWorkFlowScreenModel model))
            {
                return false;
            }

            return Equals(model);
        }

        /// <inheritdoc />
        public override int GetHashCode() 
            => _hashCode ?? (_hashCode = HashCodeHelper.Combine(Gap, GapAction, Title, Instructions, Image, Action)).Value;

        /// <summary>
        /// Represents the equality operator between two <see cref="BqrWorkFlowScreenModel"/>
        /// </summary>
        /// <param name="leftSide">Specifies the left side parameter</param>
        /// <param name="rightSide">Specifies the right side parameter</param>
        /// <returns>
        /// true if leftSide is equal to rightSide
        /// </returns>
        public static bool operator ==(BqrWorkFlowScreenModel leftSide, BqrWorkFlowScreenModel rightSide) => leftSide?.Equals(rightSide) ?? rightSide is null;

        /// <summary>
        /// Represents the inequality operator between two <see cref="BqrWorkFlowScreenModel"/>
        /// </summary>
        /// <param name="leftSide">Specifies the left side parameter</param>
        /// <param name="rightSide">Specifies the right side parameter</param>
        /// <returns>
        /// true if leftSide is not equal to rightSide
        /// </returns>
        public static bool operator !=(BqrWorkFlowScreenModel leftSide, BqrWorkFlowScreenModel rightSide) => !(leftSide == rightSide);

        #endregion
    }
}
