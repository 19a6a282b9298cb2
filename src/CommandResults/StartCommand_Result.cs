using System.Runtime.Serialization;

namespace DravaVio.CommandResults
{
    /// <summary>
    /// The pid is an unquoted number here, e.g. {"success":1234}.
    /// </summary>
    [DataContract]
    class StartCommand_Result : Success
    {
        [DataMember]
        public int success { get; set; }
    }
}
