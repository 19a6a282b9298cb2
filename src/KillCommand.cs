using System;
using System.Collections.Generic;
using DravaVio.CommandResults;

namespace DravaVio
{
    /// <summary>
    /// Stops a started process by pid. Afterwards it leaves the list, and a second kill fails with
    /// "No process with PID:n found!".
    /// </summary>
    class KillCommand : Command
    {
        public override object Process(
            ProcessManager processManager,
            Dictionary<string, string> keyValues)
        {
            logger.Write("Command 'kill' executed");

            int pid = GetPid("kill", keyValues);
            try {
                processManager.Kill(pid);
            }
            catch (Exception ex) {
                throw new CommandException(ex.Message);
            }

            return new KillCommand_Result()
            {
                success = "1"
            };
        }
    }
}
