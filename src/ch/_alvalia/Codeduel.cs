/*
 * Provides a SOAP client proxy for the remote CodeDuel service, along with the GameOptions enum
 * shared with Player. Each service operation has a blocking method that calls Invoke and a
 * Begin/End pair for asynchronous calls. Callers must pair each Begin call with its End call to
 * complete the request and surface its errors. Requests use document/literal wrapped SOAP, with
 * the operation names and namespaces given in the attributes.
 */
namespace CodeDuel.ch._alvalia {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="CodeduelSoap", Namespace="http://tempuri.org/")]
    public class Codeduel : System.Web.Services.Protocols.SoapHttpClientProtocol {
        public Codeduel() {
            // Takes the endpoint from the app setting of that key when present, otherwise from the
            // built-in default.
            this.Url = System.Configuration.ConfigurationManager.AppSettings["CodeDuel.ch._alvalia.Codeduel"] ?? "http://contest-server.example/codeduel/ws/codeduel.asmx";
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetOptions", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void GetOptions(GameOptions pOptions) {
            this.Invoke("GetOptions", new object[] {
                        pOptions});
        }
        
        public System.IAsyncResult BeginGetOptions(GameOptions pOptions, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetOptions", new object[] {
                        pOptions}, callback, asyncState);
        }
        
        public void EndGetOptions(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/StartTestGame", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void StartTestGame(string pUrlRemotePlayer) {
            // Sends the player service URL to the remote server so it can contact that player for
            // the test game.
            this.Invoke("StartTestGame", new object[] {
                        pUrlRemotePlayer});
        }
        
        public System.IAsyncResult BeginStartTestGame(string pUrlRemotePlayer, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("StartTestGame", new object[] {
                        pUrlRemotePlayer}, callback, asyncState);
        }
        
        public void EndStartTestGame(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
    }

    /// <summary>
    /// The XmlSerializer writes these values by their member names. Player uses NotAssigned as the
    /// no-move value, which it scores as a loss against any real move.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum GameOptions {
        
        Rock,
        
        Paper,
        
        Scissors,
        
        NotAssigned,
    }
}
