namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod.MethodResults
{
    using Newtonsoft.Json;
    using System;
    using System.Text;
    using Immutable2;
    using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
    using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

    /// <summary>
    /// Defines a model that will hold instances of Bqr Method Results
    /// </summary>
    public sealed class MethodResultsModel : IEquatable<MethodResultsModel>, ICommandArguments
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
        /// Initializes a new instance of <see cref="MethodResultsModel"/>.
        /// </summary>
        /// <param name="status">Specifies the method status</param>
        /// <param name="resultFilePath">Specifies the result file path</param>
        /// <param name="results">Specifies the result values</param>
        /// <param name="displayCleaningTemperatureWarning">Flag set to true if the temperature needs to display warning message because sample not cleaned up</param>
        public MethodResultsModel(MethodRunStatus status, string resultFilePath, IImmutableList<ResultModel> results, bool displayCleaningTemperatureWarning)
        {
            // The result list is stored as given, so equality depends on how that list instance
            // compares.
            Status = status;
            ResultFilePath = resultFilePath;
            Results = results;
            DisplayCleaningTemperatureWarning = displayCleaningTemperatureWarning;
        }

        #endregion

        #region public Properties

        /// <summary>
        /// Gets the method run status.
        /// </summary>
        public MethodRunStatus Status { get; private set; }

        /// <summary>
        /// Gets the result file path.
        /// </summary>
        public string ResultFilePath { get; private set; }

        /// <summary>
        /// Gets the method result values.
        /// </summary>
        public IImmutableList<ResultModel> Results { get; private set; }

        /// <summary>
        /// Gets if the method results needs to display the temperature warning.
        /// </summary>
        public bool DisplayCleaningTemperatureWarning { get; private set; }

        #endregion

        #region Equality Methods 

        /// <inheritdoc/>
        public bool Equals(MethodResultsModel other) =>
                other?.GetHashCode().Equals(GetHashCode()) == true &&
                Status.Equals(other.Status) &&
                string.Equals(ResultFilePath, other.ResultFilePath) &&
                object.Equals(Results, other.Results) &&
                DisplayCleaningTemperatureWarning.Equals(other.DisplayCleaningTemperatureWarning);
       
        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Any non-model argument, including null, compares unequal.
            if (!(obj is MethodResultsModel model))
            {
                return false;
            }

            return Equals(model);
        }

        /// <inheritdoc />
        public override int GetHashCode() 
            => _hashCode ?? (_hashCode = HashCodeHelper.Combine(Status, ResultFilePath, Results, DisplayCleaningTemperatureWarning)).Value;

        /// <summary>
        /// Represents the equality operator between two <see cref="MethodResultsModel"/>
        /// </summary>
        /// <param name="leftSide">Specifies the left side parameter</param>
        /// <param name="rightSide">Specifies the right side parameter</param>
        /// <returns>
        /// true if leftSide is equal to rightSide
        /// </returns>
        public static bool operator ==(MethodResultsModel leftSide, MethodResultsModel rightSide) => leftSide?.Equals(rightSide) ?? rightSide is null;

        /// <summary>
        /// Represents the inequality operator between two <see cref="MethodResultsModel"/>
        /// </summary>
        /// <param name="leftSide">Specifies the left side parameter</param>
        /// <param name="rightSide">Specifies the right side parameter</param>
        /// <returns>
        /// true if leftSide is not equal to rightSide
        /// </returns>
        public static bool operator !=(MethodResultsModel leftSide, MethodResultsModel rightSide) => !(leftSide == rightSide);

        /// <summary>
        /// Encodes the public properties as JSON text in UTF-8 bytes for use as command arguments.
        /// </summary>
        public IImmutableList<byte> Serialize()
        {
            return ImmutableList<byte>.Create(
                Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(this)));
        }

        #endregion
    }
}
