/*
 * Value-type key naming a package, or one feature within a package, that compares by both strings.
 * Equal keys yield equal hash codes, so the key works in dictionaries and sets.
 */
namespace CalroVex.BootstrapperUI.Bootstrapper
{
    public struct FeatureKey : System.IEquatable<FeatureKey>
    {
        public FeatureKey(string packageId, string featureName)
        {
            this.PackageId = packageId;
            this.FeatureName = featureName;
        }

        /// <summary>
        /// Builds a key that stands for the package itself by pairing the id with an empty feature
        /// name.
        /// </summary>
        public static FeatureKey FromPackage(string packageId)
        {
            return new FeatureKey(packageId, "");
        }

        public string FeatureName { get; }

        public string PackageId { get; }

        public bool Equals(FeatureKey other)
        {
            return other.PackageId == PackageId && other.FeatureName == FeatureName;
        }

        public override int GetHashCode()
        {
            // A null part adds 0, so keys with null fields still hash without throwing.
            return (PackageId?.GetHashCode() ?? 0) + (FeatureName?.GetHashCode() ?? 0);
        }

        public override bool Equals(object obj)
        {
            if (obj is FeatureKey featureKey)
            {
                return Equals(featureKey);
            }

            return false;
        }
    }
}
