/*
 * Marks a method with settings for XML-RPC exposure: a remote name, a description, whether
 * introspection is allowed, and whether the method's content is encrypted. The attribute only
 * stores these values through plain get/set properties and can be applied to methods alone.
 */
namespace CalroVex.XmlRpc
{
    using System;

    /// <summary>
    /// TA XML-RPC Method Attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class TAMethodAttribute : Attribute
    {
        /// <summary>
        /// Both strings start empty rather than null, so the getters return null only if a caller
        /// sets null explicitly.
        /// </summary>
        private string remoteName = "";
        private string description = "";

        private bool bm;

        /// <summary>
        /// MethodEncryption defaults to true, while AllowIntrospection starts false.
        /// </summary>
        private bool methodEncryption = true;

        /// <summary>
        /// Remote Name
        /// </summary>
        public string RemoteName
        {
            get { return this.remoteName; }
            set { this.remoteName = value; }
        }

        /// <summary>
        /// Description
        /// </summary>
        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        /// <summary>
        /// Allow introspection
        /// </summary>
        public bool AllowIntrospection
        {
            get { return this.bm; }
            set { this.bm = value; }
        }

        /// <summary>
        /// Method Encryption
        /// </summary>
        public bool MethodEncryption
        {
            get { return this.methodEncryption; }
            set { this.methodEncryption = value; }
        }
    }
}
