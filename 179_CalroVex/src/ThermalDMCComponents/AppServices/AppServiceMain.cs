namespace CalroVex.ThermalDMCComponents.AppServices
{
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Protocols;

    /// <summary>
    /// SOAP client of the application service (AppServiceMain.asmx) that validates the user; the
    /// address comes from the VellaLor_AppServices_AppServiceMain setting.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThrough()]
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "AppServiceMainSoap", Namespace = "http://tempuri.org/")]
    public partial class AppServiceMain : SoapHttpClientProtocol
    {
        public AppServiceMain()
        {
            this.Url = global::CalroVex.ThermalDMCComponents.Properties.Settings.Default.VellaLor_AppServices_AppServiceMain;
            this.UseDefaultCredentials = true;
        }

        [SoapDocumentMethod("http://tempuri.org/ValidateUser", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool ValidateUser(string userName, string applicationName)
        {
            object[] results = this.Invoke("ValidateUser", new object[] { userName, applicationName });
            return ((bool)(results[0]));
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThrough()]
    [DesignerCategory("code")]
    public partial class HelloWorldCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal HelloWorldCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public string Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThrough()]
    [DesignerCategory("code")]
    public partial class ValidateUserCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal ValidateUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public bool Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
}
