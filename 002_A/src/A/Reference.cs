namespace A {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetPacksHashRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://zalridor.com/DownloadService/", Name="GetPacksHash", Order=0)]
        public ZalriDor.VoiceMorph.BkgManager.GetPacksHashRequestBody Body;
        
        public GetPacksHashRequest() {
        }
        
        public GetPacksHashRequest(ZalriDor.VoiceMorph.BkgManager.GetPacksHashRequestBody Body) {
            this.Body = Body;
        }
    }
}

namespace ZalriDor.VoiceMorph.BkgManager {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://zalridor.com/DownloadService/")]
    public class GetPacksHashRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int productID;
        
        public GetPacksHashRequestBody() {
        }
        
        public GetPacksHashRequestBody(int productID) {
            this.productID = productID;
        }
    }
}

namespace A {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetPacksHashResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://zalridor.com/DownloadService/", Name="GetPacksHashResponse", Order=0)]
        public ZalriDor.VoiceMorph.BkgManager.GetPacksHashResponseBody Body;
        
        public GetPacksHashResponse() {
        }
        
        public GetPacksHashResponse(ZalriDor.VoiceMorph.BkgManager.GetPacksHashResponseBody Body) {
            this.Body = Body;
        }
    }
}

namespace ZalriDor.VoiceMorph.BkgManager {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://zalridor.com/DownloadService/")]
    public class GetPacksHashResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetPacksHashResult;
        
        public GetPacksHashResponseBody() {
        }
        
        public GetPacksHashResponseBody(string GetPacksHashResult) {
            this.GetPacksHashResult = GetPacksHashResult;
        }
    }
}

namespace A {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetPackListFileRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://zalridor.com/DownloadService/", Name="GetPackListFile", Order=0)]
        public ZalriDor.VoiceMorph.BkgManager.GetPackListFileRequestBody Body;
        
        public GetPackListFileRequest() {
        }
        
        public GetPackListFileRequest(ZalriDor.VoiceMorph.BkgManager.GetPackListFileRequestBody Body) {
            this.Body = Body;
        }
    }
}

namespace ZalriDor.VoiceMorph.BkgManager {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://zalridor.com/DownloadService/")]
    public class GetPackListFileRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int productID;
        
        public GetPackListFileRequestBody() {
        }
        
        public GetPackListFileRequestBody(int productID) {
            this.productID = productID;
        }
    }
}

namespace A {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetPackListFileResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://zalridor.com/DownloadService/", Name="GetPackListFileResponse", Order=0)]
        public ZalriDor.VoiceMorph.BkgManager.GetPackListFileResponseBody Body;
        
        public GetPackListFileResponse() {
        }
        
        public GetPackListFileResponse(ZalriDor.VoiceMorph.BkgManager.GetPackListFileResponseBody Body) {
            this.Body = Body;
        }
    }
}

namespace ZalriDor.VoiceMorph.BkgManager {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://zalridor.com/DownloadService/")]
    public class GetPackListFileResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetPackListFileResult;
        
        public GetPackListFileResponseBody() {
        }
        
        public GetPackListFileResponseBody(string GetPackListFileResult) {
            this.GetPackListFileResult = GetPackListFileResult;
        }
    }
}

namespace A {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetPackInfoFileRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://zalridor.com/DownloadService/", Name="GetPackInfoFile", Order=0)]
        public ZalriDor.VoiceMorph.BkgManager.GetPackInfoFileRequestBody Body;
        
        public GetPackInfoFileRequest() {
        }
        
        public GetPackInfoFileRequest(ZalriDor.VoiceMorph.BkgManager.GetPackInfoFileRequestBody Body) {
            this.Body = Body;
        }
    }
}

namespace ZalriDor.VoiceMorph.BkgManager {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://zalridor.com/DownloadService/")]
    public class GetPackInfoFileRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int productID;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int packID;
        
        public GetPackInfoFileRequestBody() {
        }
        
        public GetPackInfoFileRequestBody(int productID, int packID) {
            this.productID = productID;
            this.packID = packID;
        }
    }
}

namespace A {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetPackInfoFileResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://zalridor.com/DownloadService/", Name="GetPackInfoFileResponse", Order=0)]
        public ZalriDor.VoiceMorph.BkgManager.GetPackInfoFileResponseBody Body;
        
        public GetPackInfoFileResponse() {
        }
        
        public GetPackInfoFileResponse(ZalriDor.VoiceMorph.BkgManager.GetPackInfoFileResponseBody Body) {
            this.Body = Body;
        }
    }
}

namespace ZalriDor.VoiceMorph.BkgManager {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://zalridor.com/DownloadService/")]
    public class GetPackInfoFileResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetPackInfoFileResult;
        
        public GetPackInfoFileResponseBody() {
        }
        
        public GetPackInfoFileResponseBody(string GetPackInfoFileResult) {
            this.GetPackInfoFileResult = GetPackInfoFileResult;
        }
    }
}

namespace A {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetPackListFileLangRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://zalridor.com/DownloadService/", Name="GetPackListFileLang", Order=0)]
        public ZalriDor.VoiceMorph.BkgManager.GetPackListFileLangRequestBody Body;
        
        public GetPackListFileLangRequest() {
        }
        
        public GetPackListFileLangRequest(ZalriDor.VoiceMorph.BkgManager.GetPackListFileLangRequestBody Body) {
            this.Body = Body;
        }
    }
}

namespace ZalriDor.VoiceMorph.BkgManager {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://zalridor.com/DownloadService/")]
    public class GetPackListFileLangRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int productID;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string lang;
        
        public GetPackListFileLangRequestBody() {
        }
        
        public GetPackListFileLangRequestBody(int productID, string lang) {
            this.productID = productID;
            this.lang = lang;
        }
    }
}

namespace A {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetPackListFileLangResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://zalridor.com/DownloadService/", Name="GetPackListFileLangResponse", Order=0)]
        public ZalriDor.VoiceMorph.BkgManager.GetPackListFileLangResponseBody Body;
        
        public GetPackListFileLangResponse() {
        }
        
        public GetPackListFileLangResponse(ZalriDor.VoiceMorph.BkgManager.GetPackListFileLangResponseBody Body) {
            this.Body = Body;
        }
    }
}

namespace ZalriDor.VoiceMorph.BkgManager {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://zalridor.com/DownloadService/")]
    public class GetPackListFileLangResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetPackListFileLangResult;
        
        public GetPackListFileLangResponseBody() {
        }
        
        public GetPackListFileLangResponseBody(string GetPackListFileLangResult) {
            this.GetPackListFileLangResult = GetPackListFileLangResult;
        }
    }
}

namespace A {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetPackInfoFileLangRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://zalridor.com/DownloadService/", Name="GetPackInfoFileLang", Order=0)]
        public ZalriDor.VoiceMorph.BkgManager.GetPackInfoFileLangRequestBody Body;
        
        public GetPackInfoFileLangRequest() {
        }
        
        public GetPackInfoFileLangRequest(ZalriDor.VoiceMorph.BkgManager.GetPackInfoFileLangRequestBody Body) {
            this.Body = Body;
        }
    }
}

namespace ZalriDor.VoiceMorph.BkgManager {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://zalridor.com/DownloadService/")]
    public class GetPackInfoFileLangRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int productID;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int packID;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string lang;
        
        public GetPackInfoFileLangRequestBody() {
        }
        
        public GetPackInfoFileLangRequestBody(int productID, int packID, string lang) {
            this.productID = productID;
            this.packID = packID;
            this.lang = lang;
        }
    }
}

namespace A {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetPackInfoFileLangResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://zalridor.com/DownloadService/", Name="GetPackInfoFileLangResponse", Order=0)]
        public ZalriDor.VoiceMorph.BkgManager.GetPackInfoFileLangResponseBody Body;
        
        public GetPackInfoFileLangResponse() {
        }
        
        public GetPackInfoFileLangResponse(ZalriDor.VoiceMorph.BkgManager.GetPackInfoFileLangResponseBody Body) {
            this.Body = Body;
        }
    }
}

namespace ZalriDor.VoiceMorph.BkgManager {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://zalridor.com/DownloadService/")]
    public class GetPackInfoFileLangResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetPackInfoFileLangResult;
        
        public GetPackInfoFileLangResponseBody() {
        }
        
        public GetPackInfoFileLangResponseBody(string GetPackInfoFileLangResult) {
            this.GetPackInfoFileLangResult = GetPackInfoFileLangResult;
        }
    }
}

namespace A {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetPackFileRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://zalridor.com/DownloadService/", Name="GetPackFile", Order=0)]
        public ZalriDor.VoiceMorph.BkgManager.GetPackFileRequestBody Body;
        
        public GetPackFileRequest() {
        }
        
        public GetPackFileRequest(ZalriDor.VoiceMorph.BkgManager.GetPackFileRequestBody Body) {
            this.Body = Body;
        }
    }
}

namespace ZalriDor.VoiceMorph.BkgManager {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://zalridor.com/DownloadService/")]
    public class GetPackFileRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int packID;
        
        public GetPackFileRequestBody() {
        }
        
        public GetPackFileRequestBody(int packID) {
            this.packID = packID;
        }
    }
}

namespace A {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetPackFileResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://zalridor.com/DownloadService/", Name="GetPackFileResponse", Order=0)]
        public ZalriDor.VoiceMorph.BkgManager.GetPackFileResponseBody Body;
        
        public GetPackFileResponse() {
        }
        
        public GetPackFileResponse(ZalriDor.VoiceMorph.BkgManager.GetPackFileResponseBody Body) {
            this.Body = Body;
        }
    }
}

namespace ZalriDor.VoiceMorph.BkgManager {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://zalridor.com/DownloadService/")]
    public class GetPackFileResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetPackFileResult;
        
        public GetPackFileResponseBody() {
        }
        
        public GetPackFileResponseBody(string GetPackFileResult) {
            this.GetPackFileResult = GetPackFileResult;
        }
    }
}

namespace A {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class BkgManagerSoapClient : System.ServiceModel.ClientBase<ZalriDor.VoiceMorph.BkgManager.BkgManagerSoap>, ZalriDor.VoiceMorph.BkgManager.BkgManagerSoap {
        
        public BkgManagerSoapClient() {
        }
        
        public BkgManagerSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        public BkgManagerSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public BkgManagerSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public BkgManagerSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <summary>A client of the service at this address, over plain HTTP or HTTPS as the address says.</summary>
        public static BkgManagerSoapClient Open(string remoteAddress) {
            System.ServiceModel.Channels.Binding binding = remoteAddress.StartsWith("https:", System.StringComparison.OrdinalIgnoreCase) ? (System.ServiceModel.Channels.Binding)new System.ServiceModel.BasicHttpsBinding() : new System.ServiceModel.BasicHttpBinding();
            return new BkgManagerSoapClient(binding, new System.ServiceModel.EndpointAddress(remoteAddress));
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetPacksHashResponse ZalriDor.VoiceMorph.BkgManager.BkgManagerSoap.GetPacksHash(GetPacksHashRequest request) {
            return base.Channel.GetPacksHash(request);
        }

        public string GetPacksHash(int productID) {
            GetPacksHashRequest inValue = new GetPacksHashRequest();
            inValue.Body = new ZalriDor.VoiceMorph.BkgManager.GetPacksHashRequestBody();
            inValue.Body.productID = productID;
            GetPacksHashResponse retVal = ((ZalriDor.VoiceMorph.BkgManager.BkgManagerSoap)(this)).GetPacksHash(inValue);
            return retVal.Body.GetPacksHashResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetPacksHashResponse> ZalriDor.VoiceMorph.BkgManager.BkgManagerSoap.GetPacksHashAsync(GetPacksHashRequest request) {
            return base.Channel.GetPacksHashAsync(request);
        }

        public System.Threading.Tasks.Task<GetPacksHashResponse> GetPacksHashAsync(int productID) {
            GetPacksHashRequest inValue = new GetPacksHashRequest();
            inValue.Body = new ZalriDor.VoiceMorph.BkgManager.GetPacksHashRequestBody();
            inValue.Body.productID = productID;
            return ((ZalriDor.VoiceMorph.BkgManager.BkgManagerSoap)(this)).GetPacksHashAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetPackListFileResponse ZalriDor.VoiceMorph.BkgManager.BkgManagerSoap.GetPackListFile(GetPackListFileRequest request) {
            return base.Channel.GetPackListFile(request);
        }

        public string GetPackListFile(int productID) {
            GetPackListFileRequest inValue = new GetPackListFileRequest();
            inValue.Body = new ZalriDor.VoiceMorph.BkgManager.GetPackListFileRequestBody();
            inValue.Body.productID = productID;
            GetPackListFileResponse retVal = ((ZalriDor.VoiceMorph.BkgManager.BkgManagerSoap)(this)).GetPackListFile(inValue);
            return retVal.Body.GetPackListFileResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetPackListFileResponse> ZalriDor.VoiceMorph.BkgManager.BkgManagerSoap.GetPackListFileAsync(GetPackListFileRequest request) {
            return base.Channel.GetPackListFileAsync(request);
        }

        public System.Threading.Tasks.Task<GetPackListFileResponse> GetPackListFileAsync(int productID) {
            GetPackListFileRequest inValue = new GetPackListFileRequest();
            inValue.Body = new ZalriDor.VoiceMorph.BkgManager.GetPackListFileRequestBody();
            inValue.Body.productID = productID;
            return ((ZalriDor.VoiceMorph.BkgManager.BkgManagerSoap)(this)).GetPackListFileAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetPackInfoFileResponse ZalriDor.VoiceMorph.BkgManager.BkgManagerSoap.GetPackInfoFile(GetPackInfoFileRequest request) {
            return base.Channel.GetPackInfoFile(request);
        }

        public string GetPackInfoFile(int productID, int packID) {
            GetPackInfoFileRequest inValue = new GetPackInfoFileRequest();
            inValue.Body = new ZalriDor.VoiceMorph.BkgManager.GetPackInfoFileRequestBody();
            inValue.Body.productID = productID;
            inValue.Body.packID = packID;
            GetPackInfoFileResponse retVal = ((ZalriDor.VoiceMorph.BkgManager.BkgManagerSoap)(this)).GetPackInfoFile(inValue);
            return retVal.Body.GetPackInfoFileResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetPackInfoFileResponse> ZalriDor.VoiceMorph.BkgManager.BkgManagerSoap.GetPackInfoFileAsync(GetPackInfoFileRequest request) {
            return base.Channel.GetPackInfoFileAsync(request);
        }

        public System.Threading.Tasks.Task<GetPackInfoFileResponse> GetPackInfoFileAsync(int productID, int packID) {
            GetPackInfoFileRequest inValue = new GetPackInfoFileRequest();
            inValue.Body = new ZalriDor.VoiceMorph.BkgManager.GetPackInfoFileRequestBody();
            inValue.Body.productID = productID;
            inValue.Body.packID = packID;
            return ((ZalriDor.VoiceMorph.BkgManager.BkgManagerSoap)(this)).GetPackInfoFileAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetPackListFileLangResponse ZalriDor.VoiceMorph.BkgManager.BkgManagerSoap.GetPackListFileLang(GetPackListFileLangRequest request) {
            return base.Channel.GetPackListFileLang(request);
        }

        public string GetPackListFileLang(int productID, string lang) {
            GetPackListFileLangRequest inValue = new GetPackListFileLangRequest();
            inValue.Body = new ZalriDor.VoiceMorph.BkgManager.GetPackListFileLangRequestBody();
            inValue.Body.productID = productID;
            inValue.Body.lang = lang;
            GetPackListFileLangResponse retVal = ((ZalriDor.VoiceMorph.BkgManager.BkgManagerSoap)(this)).GetPackListFileLang(inValue);
            return retVal.Body.GetPackListFileLangResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetPackListFileLangResponse> ZalriDor.VoiceMorph.BkgManager.BkgManagerSoap.GetPackListFileLangAsync(GetPackListFileLangRequest request) {
            return base.Channel.GetPackListFileLangAsync(request);
        }

        public System.Threading.Tasks.Task<GetPackListFileLangResponse> GetPackListFileLangAsync(int productID, string lang) {
            GetPackListFileLangRequest inValue = new GetPackListFileLangRequest();
            inValue.Body = new ZalriDor.VoiceMorph.BkgManager.GetPackListFileLangRequestBody();
            inValue.Body.productID = productID;
            inValue.Body.lang = lang;
            return ((ZalriDor.VoiceMorph.BkgManager.BkgManagerSoap)(this)).GetPackListFileLangAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetPackInfoFileLangResponse ZalriDor.VoiceMorph.BkgManager.BkgManagerSoap.GetPackInfoFileLang(GetPackInfoFileLangRequest request) {
            return base.Channel.GetPackInfoFileLang(request);
        }

        public string GetPackInfoFileLang(int productID, int packID, string lang) {
            GetPackInfoFileLangRequest inValue = new GetPackInfoFileLangRequest();
            inValue.Body = new ZalriDor.VoiceMorph.BkgManager.GetPackInfoFileLangRequestBody();
            inValue.Body.productID = productID;
            inValue.Body.packID = packID;
            inValue.Body.lang = lang;
            GetPackInfoFileLangResponse retVal = ((ZalriDor.VoiceMorph.BkgManager.BkgManagerSoap)(this)).GetPackInfoFileLang(inValue);
            return retVal.Body.GetPackInfoFileLangResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetPackInfoFileLangResponse> ZalriDor.VoiceMorph.BkgManager.BkgManagerSoap.GetPackInfoFileLangAsync(GetPackInfoFileLangRequest request) {
            return base.Channel.GetPackInfoFileLangAsync(request);
        }

        public System.Threading.Tasks.Task<GetPackInfoFileLangResponse> GetPackInfoFileLangAsync(int productID, int packID, string lang) {
            GetPackInfoFileLangRequest inValue = new GetPackInfoFileLangRequest();
            inValue.Body = new ZalriDor.VoiceMorph.BkgManager.GetPackInfoFileLangRequestBody();
            inValue.Body.productID = productID;
            inValue.Body.packID = packID;
            inValue.Body.lang = lang;
            return ((ZalriDor.VoiceMorph.BkgManager.BkgManagerSoap)(this)).GetPackInfoFileLangAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetPackFileResponse ZalriDor.VoiceMorph.BkgManager.BkgManagerSoap.GetPackFile(GetPackFileRequest request) {
            return base.Channel.GetPackFile(request);
        }

        public string GetPackFile(int packID) {
            GetPackFileRequest inValue = new GetPackFileRequest();
            inValue.Body = new ZalriDor.VoiceMorph.BkgManager.GetPackFileRequestBody();
            inValue.Body.packID = packID;
            GetPackFileResponse retVal = ((ZalriDor.VoiceMorph.BkgManager.BkgManagerSoap)(this)).GetPackFile(inValue);
            return retVal.Body.GetPackFileResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetPackFileResponse> ZalriDor.VoiceMorph.BkgManager.BkgManagerSoap.GetPackFileAsync(GetPackFileRequest request) {
            return base.Channel.GetPackFileAsync(request);
        }

        public System.Threading.Tasks.Task<GetPackFileResponse> GetPackFileAsync(int packID) {
            GetPackFileRequest inValue = new GetPackFileRequest();
            inValue.Body = new ZalriDor.VoiceMorph.BkgManager.GetPackFileRequestBody();
            inValue.Body.packID = packID;
            return ((ZalriDor.VoiceMorph.BkgManager.BkgManagerSoap)(this)).GetPackFileAsync(inValue);
        }
    }
}
