/*
 * Calls a remote SOAP web service over HTTP that exposes eight operations, each in three forms: a
 * blocking method and a Begin and End pair for asynchronous use. Each blocking method packs its
 * arguments into an object array in signature order, passes it with the operation name to the base
 * class Invoke, and casts the first returned element to its result type. The Begin methods send
 * the same array to BeginInvoke with a callback and state object, and the End methods unwrap
 * EndInvoke the same way. All calls share the endpoint held in Url, and warning 1591 about missing
 * XML comments is turned off for the whole file.
 */
#pragma warning disable 1591

namespace MobileEnc.pt.jalridor.wslicencas {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Data;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="wsLicencasSoap", Namespace="http://licencas.example/")]
    public partial class wsLicencas : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public wsLicencas() {
            // Each request goes to the address in Url, so a caller can point the proxy at another
            // endpoint by setting Url before the first call.
            this.Url = "http://wslicencas.licencas.example/wsLicencas.asmx";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://licencas.example/RegDevice", RequestNamespace="http://licencas.example/", ResponseNamespace="http://licencas.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string RegDevice(string i1, string i2, string i3, string i4, string ap_i, string cl_i) {
            // Invoke finds the method by this name string through reflection, so renaming
            // RegDevice without changing the string breaks the call.
            object[] results = this.Invoke("RegDevice", new object[] {
                        i1,
                        i2,
                        i3,
                        i4,
                        ap_i,
                        cl_i});
            // The wrapped response carries the return value as the first element; a null element
            // yields a null string rather than an exception.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRegDevice(string i1, string i2, string i3, string i4, string ap_i, string cl_i, System.AsyncCallback callback, object asyncState) {
            // This returns at once without waiting for the server; the result is read by passing
            // the returned IAsyncResult to EndRegDevice.
            return this.BeginInvoke("RegDevice", new object[] {
                        i1,
                        i2,
                        i3,
                        i4,
                        ap_i,
                        cl_i}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndRegDevice(System.IAsyncResult asyncResult) {
            // EndInvoke blocks until the reply arrives, and a fault from the call is thrown here
            // rather than in BeginRegDevice.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://licencas.example/Licencas", RequestNamespace="http://licencas.example/", ResponseNamespace="http://licencas.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet Licencas(string i, int p) {
            // The order i then p must match the parameter order in the signature, because the
            // array is bound by position.
            object[] results = this.Invoke("Licencas", new object[] {
                        i,
                        p});
            // The reply is read back as a DataSet, so the server must return a serialized DataSet
            // for this cast to succeed.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginLicencas(string i, int p, System.AsyncCallback callback, object asyncState) {
            // The callback, if given, runs when the reply arrives, usually on a thread other than
            // the caller's.
            return this.BeginInvoke("Licencas", new object[] {
                        i,
                        p}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Data.DataSet EndLicencas(System.IAsyncResult asyncResult) {
            // Only an IAsyncResult returned by BeginLicencas should be passed here; one from
            // another Begin method belongs to another operation.
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://licencas.example/Licenca", RequestNamespace="http://licencas.example/", ResponseNamespace="http://licencas.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet Licenca(string i, int p) {
            // Takes the same pair of arguments as Licencas but is sent as the separate Licenca
            // operation, so the two can return different data.
            object[] results = this.Invoke("Licenca", new object[] {
                        i,
                        p});
            // A reply whose first element is not a DataSet makes this cast throw
            // InvalidCastException.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginLicenca(string i, int p, System.AsyncCallback callback, object asyncState) {
            // The same argument array as the blocking Licenca call is sent; only the waiting
            // differs.
            return this.BeginInvoke("Licenca", new object[] {
                        i,
                        p}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Data.DataSet EndLicenca(System.IAsyncResult asyncResult) {
            // Calling this before the call has finished makes the caller wait.
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://licencas.example/Licenca_dis", RequestNamespace="http://licencas.example/", ResponseNamespace="http://licencas.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet Licenca_dis(string i, int p) {
            // The operation name here contains an underscore, which must match both the C# method
            // name and the SOAP action above.
            object[] results = this.Invoke("Licenca_dis", new object[] {
                        i,
                        p});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginLicenca_dis(string i, int p, System.AsyncCallback callback, object asyncState) {
            // The asyncState object is handed back unchanged through the IAsyncResult, which lets
            // a shared callback tell calls apart.
            return this.BeginInvoke("Licenca_dis", new object[] {
                        i,
                        p}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Data.DataSet EndLicenca_dis(System.IAsyncResult asyncResult) {
            // Returns the DataSet from the first element of the reply, as Licenca_dis does.
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://licencas.example/Licencas_c", RequestNamespace="http://licencas.example/", ResponseNamespace="http://licencas.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet Licencas_c(string c, int p) {
            // Unlike its neighbours this takes c rather than i as its first argument; the name of
            // the wrapped request element comes from the parameter name.
            object[] results = this.Invoke("Licencas_c", new object[] {
                        c,
                        p});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginLicencas_c(string c, int p, System.AsyncCallback callback, object asyncState) {
            // Nothing is returned until EndLicencas_c is called with this IAsyncResult.
            return this.BeginInvoke("Licencas_c", new object[] {
                        c,
                        p}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Data.DataSet EndLicencas_c(System.IAsyncResult asyncResult) {
            // A SOAP fault raised during the call is thrown here as an exception.
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://licencas.example/AplicacoesImagens", RequestNamespace="http://licencas.example/", ResponseNamespace="http://licencas.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet AplicacoesImagens(int p) {
            // The only operation with a single argument, so the array holds just p.
            object[] results = this.Invoke("AplicacoesImagens", new object[] {
                        p});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAplicacoesImagens(int p, System.AsyncCallback callback, object asyncState) {
            // As with the blocking form, the one-element array must keep p as its only item.
            return this.BeginInvoke("AplicacoesImagens", new object[] {
                        p}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Data.DataSet EndAplicacoesImagens(System.IAsyncResult asyncResult) {
            // The DataSet is read from the first element of the reply.
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://licencas.example/AplicacoesLicenca", RequestNamespace="http://licencas.example/", ResponseNamespace="http://licencas.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet AplicacoesLicenca(string i, int p) {
            // The signature is the same as Licencas, but the message goes out under the
            // AplicacoesLicenca action.
            object[] results = this.Invoke("AplicacoesLicenca", new object[] {
                        i,
                        p});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAplicacoesLicenca(string i, int p, System.AsyncCallback callback, object asyncState) {
            // The proxy instance holds the pending call, so it should stay alive until
            // EndAplicacoesLicenca has run.
            return this.BeginInvoke("AplicacoesLicenca", new object[] {
                        i,
                        p}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Data.DataSet EndAplicacoesLicenca(System.IAsyncResult asyncResult) {
            // Waits for completion if needed, then casts the first element to DataSet.
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://licencas.example/Licenca_ck", RequestNamespace="http://licencas.example/", ResponseNamespace="http://licencas.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool Licenca_ck(string i, string ap_i, int p) {
            // The three arguments go out in this order and are bound by position to i, ap_i and p.
            object[] results = this.Invoke("Licenca_ck", new object[] {
                        i,
                        ap_i,
                        p});
            // Unboxing to bool throws NullReferenceException if the reply has no value, unlike the
            // string and DataSet casts, which give null.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginLicenca_ck(string i, string ap_i, int p, System.AsyncCallback callback, object asyncState) {
            // Sends the same three arguments as Licenca_ck without waiting for the answer.
            return this.BeginInvoke("Licenca_ck", new object[] {
                        i,
                        ap_i,
                        p}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndLicenca_ck(System.IAsyncResult asyncResult) {
            // A transport or server error from the asynchronous call surfaces here.
            object[] results = this.EndInvoke(asyncResult);
            // The same unboxing rule as in Licenca_ck applies, so a missing value throws instead
            // of returning false.
            return ((bool)(results[0]));
        }
    }
}

#pragma warning restore 1591
