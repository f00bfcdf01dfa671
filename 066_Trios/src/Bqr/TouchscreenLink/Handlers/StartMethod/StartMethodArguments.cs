/*
 * Holds the method Guid plus the sample, project and operator names sent with a start-method
 * command, and converts them to and from UTF-8 JSON bytes. Any of the three strings may be null;
 * equality treats two nulls as a match and compares non-null strings with ordinal, case-sensitive
 * string Equals. The hash combines all four values on first use and is then cached, which stays
 * valid because only the constructor sets them.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using Immutable2;
using Newtonsoft.Json;
using System.Text;
using System.Linq;


namespace Trios.Bqr.TouchscreenLink.Handlers.StartMethod
{
    /// <summary>
    /// Represents arguments for a request to start a method. Includes information about the method,
    /// sample name, project, and operator.
    /// </summary>
    public sealed class StartMethodArguments : ICommandArguments , IEquatable<StartMethodArguments>
    {
        private int? _hashCode;

        public StartMethodArguments(Guid methodId, string sampleName, string projectName, string operatorName)
        {
            MethodId = methodId;
            SampleName = sampleName;
            Project = projectName;
            Operator = operatorName;
        }

        public Guid MethodId { get; private set; }
        public string SampleName { get; private set; }
        /// <summary>
        /// The constructor's parameters projectName and operatorName don't match these property
        /// names, so on deserialization Json.NET fills Project and Operator after construction, and
        /// the attribute lets it use their private setters.
        /// </summary>
        [JsonProperty]
        public string Project { get; private set; }
        [JsonProperty]
        public string Operator { get; private set; }

        #region Implement IEquatable
        public bool Equals(StartMethodArguments other)
        {
            bool result = false;
            if (other is object)
            {
                if (GetHashCode().Equals(other.GetHashCode()))
                {
                    _ = MethodId;
                    // Each string pair matches when both are null or when this side's value is
                    // non-null and equal to the other's; a null on one side only gives false.
                    result = MethodId.Equals(other.MethodId) && (SampleName == null && other.SampleName == null || (SampleName?.Equals(other.SampleName) ?? false)) &&
                        (Project == null && other.Project == null || (Project?.Equals(other.Project) ?? false)) &&
                        (Operator == null && other.Operator == null || Operator is object && Operator.Equals(other.Operator));
                }
            }

            return result;
        }

        public override bool Equals(object obj)
        {
            return (obj is StartMethodArguments item) && Equals(item);
        }

        public override int GetHashCode()
        {
            // Built from all four values, so two instances differing only in the case of a name
            // get different hashes.
            return _hashCode ?? (_hashCode = CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes.HashCodeHelper.Combine(MethodId,SampleName,Project,Operator)).GetValueOrDefault();
        }

        public IImmutableList<byte> Serialize()
        {
            // Serializes this object, so the JSON holds MethodId, SampleName, Project and Operator
            // but not the private hash cache.
            return ImmutableList<byte>.Create(Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(this)));
        }

        public static bool operator ==(StartMethodArguments leftSide, StartMethodArguments rightSide)
        {
            if (leftSide is null)
            {
                return rightSide is null;
            }

            return leftSide.Equals(rightSide);
        }

        public static bool operator !=(StartMethodArguments leftSide, StartMethodArguments rightSide)
        {
            return !(leftSide == rightSide);
        }
        #endregion

        public static StartMethodArguments Deserialize(IImmutableList<byte> bytes)
        {
            // The buffer is copied to an array and decoded as UTF-8 before Json.NET parses it.
            string jsonString = System.Text.Encoding.UTF8.GetString(bytes.ToArray());
            return Newtonsoft.Json.JsonConvert.DeserializeObject<StartMethodArguments>(jsonString);
        }

    }
}
