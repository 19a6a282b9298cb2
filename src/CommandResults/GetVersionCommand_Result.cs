using System.Runtime.Serialization;

namespace DravaVio.CommandResults
{
    /// <summary>
    /// Carries the assembly version as a quoted string.
    /// </summary>
    [DataContract]
    class GetVersionCommand_Result : Success
    {
        [DataMember]
        public string success { get; set; }
    }
}
