using System.Collections.Generic;
using DravaVio.CommandResults;

namespace DravaVio
{
    /// <summary>
    /// Lists the started processes. Each path includes the args, and state can be null.
    /// </summary>
    class GetProcessListCommand : Command
    {
        public override object Process(
            ProcessManager processManager,
            Dictionary<string, string> keyValues)
        {
            logger.Write("Command 'getprocesslist' executed");

            GetProcessListCommand_Result result = new GetProcessListCommand_Result();
            // Fields are renamed to pid, path and state for the reply.
            foreach (ProcessInfo info in processManager.GetProcessList()) {
                result.Add(new GetProcessListCommand_Result.SuccessHolder()
                {
                    pid = info.PID,
                    path = info.PathAndArgs,
                    state = info.Status
                });
            }
            return result;
        }
    }
}
