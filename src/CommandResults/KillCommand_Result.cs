using System.Runtime.Serialization;

namespace DravaVio.CommandResults
{
    /// <summary>
    /// Success is the string "1", so it is quoted in the JSON.
    /// </summary>
    [DataContract]
    class KillCommand_Result : Success
    {
        [DataMember]
        public string success { get; set; }
    }
}
