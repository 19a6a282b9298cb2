using System.Runtime.Serialization;

namespace DravaVio.CommandResults
{
    [DataContract]
    class GetAlive_Result : Success
    {
        public GetAlive_Result() {
        }

        [DataMember]
        public string success { get; set; }
    }
}
