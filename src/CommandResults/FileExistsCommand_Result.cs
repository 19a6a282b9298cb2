using System.Runtime.Serialization;


namespace DravaVio.CommandResults
{
    [DataContract]
    class FileExistsCommand_Result : Success
    {
        public FileExistsCommand_Result() {
        }

        [DataMember]
        public string success { get; set; }
    }
}
