using System;
using System.Collections.Generic;
using DravaVio.CommandResults;

namespace DravaVio
{
    /// <summary>
    /// Gives stdout, stderr and exit code of a process that has ended.
    /// </summary>
    class GetResultCommand : Command
    {
        public override object Process(
            ProcessManager processManager,
            Dictionary<string, string> keyValues)
        {
            logger.Write("Command 'getresult' executed");

            int pid = GetPid("getresult", keyValues);
            InvokedProcess.ProcessExecutionResult output;
            // Any lookup error, such as an unknown pid, becomes a failure reply with the same
            // message.
            try {
                output = processManager.GetProcessOutput(pid);
            }
            catch (Exception ex) {
                throw new CommandException(ex.Message);
            }
            // Null means the process has not ended. Callers poll until the failure text no longer
            // says "still running".
            if (output == null) {
                throw new CommandException("Command getresult. Process PID: " + pid + " is still running!");
            }

            return new GetResultCommand_Result()
            {
                success = new GetResultCommand_Result.SuccessHolder()
                {
                    stdout = output.Stdout,
                    stderr = output.Stderr,
                    exitcode = output.ExitCode
                }
            };
        }
    }
}
