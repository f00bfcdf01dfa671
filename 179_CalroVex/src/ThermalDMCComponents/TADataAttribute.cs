namespace CalroVex.ThermalDMCComponents
{
    using System;

    /// <summary>
    /// //Thermal DMC Data Attribute
    /// </summary>
    [AttributeUsage( AttributeTargets.Property | AttributeTargets.Field )]
    public sealed class TADataAttribute : Attribute
    {
        private bool encrypt= false;
        private bool asApplicationSetting = false;

        /// <summary>
        /// Encrpting before saving. Default false.
        /// </summary>
        public bool Encrypt
        {
            get { return this.encrypt; }
            set { this.encrypt = value; }
        }

        /// <summary>
        /// Save as Application setting. Default false.
        /// </summary>
        public bool AsApplicationSetting
        {
            get { return this.asApplicationSetting; }
            set { this.asApplicationSetting = value; }
        }
    }
}
