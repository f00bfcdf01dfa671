/*
 * Declares metadata for methods only: a remote name, a description and two flags (introspection
 * and encryption), which code can read back through reflection.
 */
using System;
using System.ComponentModel;

namespace CalroVex.XmlRpc
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class TAMethodAttribute : Attribute
    {
        [Localizable(false)]
        public string RemoteName
        {
            get
            {
                return remoteName;
            }
            set
            {
                remoteName = value;
            }
        }

        [Localizable(false)]
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        /// <summary>
        /// With no initializer this defaults to false unless a usage sets it, unlike
        /// MethodEncryption.
        /// </summary>
        public bool AllowIntrospection { get; set; }

        public bool MethodEncryption
        {
            get
            {
                return methodEncryption;
            }
            set
            {
                methodEncryption = value;
            }
        }

        /// <summary>
        /// Both strings start non-null, so readers get a value even when a usage sets neither.
        /// </summary>
        private string remoteName = "";
        private string description = "";
        /// <summary>
        /// Encryption is on by default; a usage must set MethodEncryption = false to turn it off.
        /// </summary>
        private bool methodEncryption = true;
    }
} //end of namespace
