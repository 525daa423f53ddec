#pragma warning disable 1591

namespace MobileEnc.pt.jalridor.ws {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ECNServiceSoap", Namespace="http://tempuri.org/")]
    public partial class ECNService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public ECNService() {
            // The address comes from the settings (Configura.ecn_url).
            this.Url = MainMod.Config_ECN_Url;
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/verinternet", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int verinternet() {
            object[] results = this.Invoke("verinternet", new object[0]);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/EncomendaVend", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int EncomendaVend(int i, string nomeFicheiro, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] ficheiro, string codigoECNVendedor, string fornecedorCodigoECN, string vendedor) {
            object[] results = this.Invoke("EncomendaVend", new object[] {
                        i,
                        nomeFicheiro,
                        ficheiro,
                        codigoECNVendedor,
                        fornecedorCodigoECN,
                        vendedor});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/PrecosConcorrencia", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int PrecosConcorrencia(int i, string nomeFicheiro, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] ficheiro, string codigoECNVendedor, string fornecedorCodigoECN, string vendedor) {
            object[] results = this.Invoke("PrecosConcorrencia", new object[] {
                        i,
                        nomeFicheiro,
                        ficheiro,
                        codigoECNVendedor,
                        fornecedorCodigoECN,
                        vendedor});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ReciboCliente", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int ReciboCliente(int i, string nomeFicheiro, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] ficheiro, string codigoECNVendedor, string fornecedorCodigoECN, string vendedor) {
            object[] results = this.Invoke("ReciboCliente", new object[] {
                        i,
                        nomeFicheiro,
                        ficheiro,
                        codigoECNVendedor,
                        fornecedorCodigoECN,
                        vendedor});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/VisitasClientesPDA", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int VisitasClientesPDA(int i, string nomeFicheiro, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] ficheiro, string codigoECNVendedor, string fornecedorCodigoECN, string vendedor) {
            object[] results = this.Invoke("VisitasClientesPDA", new object[] {
                        i,
                        nomeFicheiro,
                        ficheiro,
                        codigoECNVendedor,
                        fornecedorCodigoECN,
                        vendedor});
            return ((int)(results[0]));
        }
    }
}

#pragma warning restore 1591
