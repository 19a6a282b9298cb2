using System.Runtime.Serialization;

namespace DravaVio.CommandResults
{
    /// <summary>
    /// Error reply, serialised as {"failure":"message"}.
    /// </summary>
    [DataContract]
    class Failure
    {
        [DataMember]
        public string failure { get; set; }
    }
}
