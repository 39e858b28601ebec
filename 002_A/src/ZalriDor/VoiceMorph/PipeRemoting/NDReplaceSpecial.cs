/*
 * Wraps a bool, a string or a list of strings in a data-contract object with a single Value
 * member, so each serializes to JSON as an object holding only Value.
 */
namespace ZalriDor.VoiceMorph.PipeRemoting {
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    
    [DataContractAttribute]
    public class MVPipeBool {
        
        private bool value;
        
        public MVPipeBool(bool value) {
            this.Value = value;
        }
        
        /// <summary>
        /// Only the property is marked as a data member, so the backing field is not written
        /// separately.
        /// </summary>
        [DataMemberAttribute]
        public bool Value {
            get {
                return this.value;
            }
            set {
                this.value = value;
            }
        }
    }

    [DataContractAttribute]
    public class MVPipeString {
        
        private string value;
        
        public MVPipeString(string value) {
            this.Value = value;
        }
        
        [DataMemberAttribute]
        public string Value {
            get {
                return this.value;
            }
            set {
                this.value = value;
            }
        }
    }

    [DataContractAttribute]
    public class MVPipeStringList {
        
        private string[] values;

        /// <summary>
        /// Copies the list into an array; a null list throws here.
        /// </summary>
        public MVPipeStringList(List<string> values) {
            this.Value = values.ToArray();
        }
        
        [DataMemberAttribute]
        public string[] Value {
            // The held array is returned itself, so callers can change its elements.
            get {
                return this.values;
            }
            set {
                this.values = value;
            }
        }
    }
}
