using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DravaVio.CommandResults
{
    [DataContract]
    class GetProcessListCommand_Result : Success
    {
        List<SuccessHolder> processes;

        [DataContract]
        public class SuccessHolder
        {
            [DataMember]
            public int pid { get; set; }
            [DataMember]
            public string path { get; set; }
            [DataMember]
            public string state { get; set; }
        }

        public GetProcessListCommand_Result() {
            processes = new List<SuccessHolder>();
        }

        [DataMember]
        public List<SuccessHolder> success
        {
            get { return processes; }
            set { }
        }

        public void Add(SuccessHolder process) {
            processes.Add(process);
        }
    }
}
