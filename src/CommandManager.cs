using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using DravaVio.CommandResults;

namespace DravaVio
{
    class CommandManager
    {
        private List<CommandEntry> commands;
        private ProcessManager processManager;
        private Logger logger = Logger.Instance;
        private AgentConfig config;

        public CommandManager(ProcessManager processManager, AgentConfig config) {
            commands = new List<CommandEntry>();
            commands.Add(new CommandEntry("start", typeof(StartCommand)));
            commands.Add(new CommandEntry("kill", typeof(KillCommand)));
            commands.Add(new CommandEntry("getresult", typeof(GetResultCommand)));
            commands.Add(new CommandEntry("getprocesslist", typeof(GetProcessListCommand)));
            commands.Add(new CommandEntry("getversion", typeof(GetVersionCommand)));
            commands.Add(new CommandEntry("alive", typeof(AliveCommand)));
            commands.Add(new CommandEntry("file_exists", typeof(FileExistsCommand)));

            this.processManager = processManager;
            this.config = config;
        }

        public string ProcessCommand(Dictionary<string, string> keyValues) {
            Object result = null;
            string commandName = "";
            string message = "";
            if (keyValues.ContainsKey("cmd")) {
                commandName = keyValues["cmd"];
                CommandEntry cmdEntry = commands.FirstOrDefault(x => x != null && x.Name.Equals(commandName));
                if (cmdEntry != null) {
                    Command cmd = (Command) Activator.CreateInstance(cmdEntry.CommandType);
                    try {
                        result = cmd.Process(processManager, keyValues);
                    }
                    catch(CommandException ex) {
                        Failure f = new Failure();
                        f.failure = ex.Message;
                        result = f;
                        message = "ERROR: " + ex.Message;
                    }
                }
                else {
                    Failure f = new Failure();
                    f.failure = "Command " + commandName + " not found";
                    result = f;
                    message = "ERROR: Command " + commandName + " not found";
                }
            }
            else {
                Failure f = new Failure();
                f.failure = "No command found";
                result = f;
                message = "ERROR: No command found";
            }

            logger.Write(message);

            if (result != null) {
                return JSONSerialization(result);
            }
            return null;
        }

        public string JSONSerialization(Object result)
        {
            var ser = new DataContractJsonSerializer(result.GetType());

            var stream = new MemoryStream();
            ser.WriteObject(stream, result);

            return Encoding.UTF8.GetString(stream.ToArray());
         
        }
    }
}
