using System.Runtime.Serialization;

namespace DravaVio.CommandResults
{
    /// <summary>
    /// Serialised with members in alphabetical order: exitcode, stderr, stdout. The tests expect
    /// that order.
    /// </summary>
    [DataContract]
    class GetResultCommand_Result : Success
    {
        [DataContract]
        public class SuccessHolder
        {
            [DataMember]
            public string stdout { get; set; }
            [DataMember]
            public string stderr { get; set; }
            [DataMember]
            public int exitcode { get; set; }
        }

        [DataMember]
        public SuccessHolder success { get; set; }
    }
}
