namespace FCProConvert.ServiceReference1 {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EngineSettings", Namespace="http://schemas.datacontract.org/2004/07/FileConverter.Core.Pro.WCF")]
    [System.SerializableAttribute()]
    public class EngineSettings : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string[] InputFormatsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SettingsNameField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks>Bare extensions without the dot, such as "docx".</remarks>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] InputFormats {
            get {
                return this.InputFormatsField;
            }
            set {
                this.InputFormatsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SettingsName {
            get {
                return this.SettingsNameField;
            }
            set {
                this.SettingsNameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceReference1.IFileConverterProService2")]
    public interface IFileConverterProService2 {
        
        [System.ServiceModel.OperationContractAttribute()]
        string GetServerVersion();
        
        [System.ServiceModel.OperationContractAttribute()]
        int GetAvailablePages();
        
        [System.ServiceModel.OperationContractAttribute()]
        int GetAvgSecPerPage();
        
        [System.ServiceModel.OperationContractAttribute()]
        FCProConvert.ServiceReference1.EngineSettings[] GetSettingsCollection();
        
        /// <remarks>inputFormat is the bare upper-case extension; an empty settingsName means the first profile.</remarks>
        [System.ServiceModel.OperationContractAttribute()]
        FCProConvert.ServiceReference1.JobResult UploadJobEx3(string inputFormat, string settingsName, int maxPages, string options, string jobLabel, byte[] data);
        
        /// <remarks>2 queued, 3 converting, 4 done, 6 failed, 7 expired, 8 cancelled.</remarks>
        [System.ServiceModel.OperationContractAttribute()]
        int GetStatus(string jobGuid);
        
        [System.ServiceModel.OperationContractAttribute()]
        byte[] DownloadResult(string jobGuid, int fileIndex, bool removeJob);
        
        [System.ServiceModel.OperationContractAttribute()]
        void CancelJob(string jobGuid);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class FileConverterProService2Client : System.ServiceModel.ClientBase<FCProConvert.ServiceReference1.IFileConverterProService2>, FCProConvert.ServiceReference1.IFileConverterProService2 {
        
        public FileConverterProService2Client(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public string GetServerVersion() {
            return base.Channel.GetServerVersion();
        }
        
        public int GetAvailablePages() {
            return base.Channel.GetAvailablePages();
        }
        
        public int GetAvgSecPerPage() {
            return base.Channel.GetAvgSecPerPage();
        }
        
        public FCProConvert.ServiceReference1.EngineSettings[] GetSettingsCollection() {
            return base.Channel.GetSettingsCollection();
        }
        
        public FCProConvert.ServiceReference1.JobResult UploadJobEx3(string inputFormat, string settingsName, int maxPages, string options, string jobLabel, byte[] data) {
            return base.Channel.UploadJobEx3(inputFormat, settingsName, maxPages, options, jobLabel, data);
        }
        
        public int GetStatus(string jobGuid) {
            return base.Channel.GetStatus(jobGuid);
        }
        
        public byte[] DownloadResult(string jobGuid, int fileIndex, bool removeJob) {
            return base.Channel.DownloadResult(jobGuid, fileIndex, removeJob);
        }
        
        public void CancelJob(string jobGuid) {
            base.Channel.CancelJob(jobGuid);
        }
    }
}
