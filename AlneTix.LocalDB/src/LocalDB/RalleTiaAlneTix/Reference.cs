namespace LocalDB.RalleTiaAlneTix {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void SayHelloCompletedEventHandler(object sender, SayHelloCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void SayGoodByeCompletedEventHandler(object sender, SayGoodByeCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void intGetProtectedIDCompletedEventHandler(object sender, intGetProtectedIDCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void dsGetBlackCompletedEventHandler(object sender, dsGetBlackCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void dsGetProtectedCompletedEventHandler(object sender, dsGetProtectedCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void dsGetWhiteCompletedEventHandler(object sender, dsGetWhiteCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void dsGetProtectedWithSenWordCompletedEventHandler(object sender, dsGetProtectedWithSenWordCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void dsGetProtected1CompletedEventHandler(object sender, dsGetProtected1CompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void dsGetBlack1CompletedEventHandler(object sender, dsGetBlack1CompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void dsGetWhite1CompletedEventHandler(object sender, dsGetWhite1CompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void dsGetProtectedWithSenWord1CompletedEventHandler(object sender, dsGetProtectedWithSenWord1CompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void isThresholdStableCompletedEventHandler(object sender, isThresholdStableCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void dsGetActiveWhiteDomainNameCompletedEventHandler(object sender, dsGetActiveWhiteDomainNameCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void InsertSuspectedCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void SetVertionInfoCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void CheckLicenseCompletedEventHandler(object sender, CheckLicenseCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void AcquireLicenseCompletedEventHandler(object sender, AcquireLicenseCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void DestroyLicenseCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void InsertCustomizedProtectedCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void GetCurrentDBVersionCompletedEventHandler(object sender, GetCurrentDBVersionCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void GetCurrentAlneTixVersionCompletedEventHandler(object sender, GetCurrentAlneTixVersionCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="PhishingDefServiceSoap", Namespace="http://tempuri.org/")]
    public partial class PhishingDefService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <remarks>The address comes from the program's .config.</remarks>
        public PhishingDefService() {
            this.Url = System.Configuration.ConfigurationManager.AppSettings["LocalDB_RalleTiaAlneTix_PhishingDefService"];
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/dsGetProtectedWithSenWord", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet dsGetProtectedWithSenWord(string strLicense, System.DateTime dtLastUpdate) {
            object[] results = this.Invoke("dsGetProtectedWithSenWord", new object[] {
                        strLicense, dtLastUpdate});
            return ((System.Data.DataSet)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/dsGetBlack", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet dsGetBlack(string strLicense) {
            object[] results = this.Invoke("dsGetBlack", new object[] {
                        strLicense});
            return ((System.Data.DataSet)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/dsGetWhite", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet dsGetWhite(string strLicense, System.DateTime dtLastUpdate) {
            object[] results = this.Invoke("dsGetWhite", new object[] {
                        strLicense, dtLastUpdate});
            return ((System.Data.DataSet)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/dsGetActiveWhiteDomainName", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet dsGetActiveWhiteDomainName(string strLicense, System.DateTime dtLastUpdate) {
            object[] results = this.Invoke("dsGetActiveWhiteDomainName", new object[] {
                        strLicense, dtLastUpdate});
            return ((System.Data.DataSet)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetCurrentDBVersion", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime GetCurrentDBVersion(string strLicense) {
            object[] results = this.Invoke("GetCurrentDBVersion", new object[] {
                        strLicense});
            return ((System.DateTime)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetCurrentAlneTixVersion", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime GetCurrentAlneTixVersion(string strLicense) {
            object[] results = this.Invoke("GetCurrentAlneTixVersion", new object[] {
                        strLicense});
            return ((System.DateTime)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/InsertSuspected", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void InsertSuspected(string strLicense, string strProtectedUrl, string strSuspectedUrl, string strOwner, double emd) {
            this.Invoke("InsertSuspected", new object[] {
                        strLicense, strProtectedUrl, strSuspectedUrl, strOwner, emd});
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/InsertCustomizedProtected", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void InsertCustomizedProtected(string strSenWord, object[] objArrProtectedURL, string strOwner, string strLicense) {
            this.Invoke("InsertCustomizedProtected", new object[] {
                        strSenWord, objArrProtectedURL, strOwner, strLicense});
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CheckLicense", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CheckLicense(string strLicense) {
            object[] results = this.Invoke("CheckLicense", new object[] {
                        strLicense});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DestroyLicense", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DestroyLicense(string strLicense) {
            this.Invoke("DestroyLicense", new object[] {
                        strLicense});
        }
    }

    /// <remarks/>
    public class SayHelloCompletedEventArgs : System.EventArgs {
    }

    /// <remarks/>
    public class SayGoodByeCompletedEventArgs : System.EventArgs {
    }

    /// <remarks/>
    public class intGetProtectedIDCompletedEventArgs : System.EventArgs {
    }

    /// <remarks/>
    public class dsGetBlackCompletedEventArgs : System.EventArgs {
    }

    /// <remarks/>
    public class dsGetProtectedCompletedEventArgs : System.EventArgs {
    }

    /// <remarks/>
    public class dsGetWhiteCompletedEventArgs : System.EventArgs {
    }

    /// <remarks/>
    public class dsGetProtectedWithSenWordCompletedEventArgs : System.EventArgs {
    }

    /// <remarks/>
    public class dsGetProtected1CompletedEventArgs : System.EventArgs {
    }

    /// <remarks/>
    public class dsGetBlack1CompletedEventArgs : System.EventArgs {
    }

    /// <remarks/>
    public class dsGetWhite1CompletedEventArgs : System.EventArgs {
    }

    /// <remarks/>
    public class dsGetProtectedWithSenWord1CompletedEventArgs : System.EventArgs {
    }

    /// <remarks/>
    public class isThresholdStableCompletedEventArgs : System.EventArgs {
    }

    /// <remarks/>
    public class dsGetActiveWhiteDomainNameCompletedEventArgs : System.EventArgs {
    }

    /// <remarks/>
    public class CheckLicenseCompletedEventArgs : System.EventArgs {
    }

    /// <remarks/>
    public class AcquireLicenseCompletedEventArgs : System.EventArgs {
    }

    /// <remarks/>
    public class GetCurrentDBVersionCompletedEventArgs : System.EventArgs {
    }

    /// <remarks/>
    public class GetCurrentAlneTixVersionCompletedEventArgs : System.EventArgs {
    }
}
