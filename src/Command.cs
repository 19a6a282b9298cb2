using System;
using System.Collections.Generic;

namespace DravaVio
{
    /// <summary>
    /// Base of every command. Process gets the parsed query pairs and returns the reply object.
    /// </summary>
    abstract class Command
    {
        protected Logger logger = Logger.Instance;

        public abstract object Process(ProcessManager processManager, Dictionary<string, string> keyValues);

        /// <summary>
        /// Reads "pid" as an int. An absent or non-numeric value throws CommandException naming the
        /// command.
        /// </summary>
        protected int GetPid(string commandName, Dictionary<string, string> keyValues) {
            if (!keyValues.ContainsKey("pid")) {
                throw new CommandException("Command " + commandName + ". Parameter 'pid' not presented!");
            }
            int pid;
            if (!Int32.TryParse(keyValues["pid"], out pid)) {
                throw new CommandException("Command " + commandName + ". Parameter 'pid' not valid!");
            }
            return pid;
        }
    }
}
