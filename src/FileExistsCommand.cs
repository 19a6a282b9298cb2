using System.Collections.Generic;
using DravaVio.CommandResults;

namespace DravaVio
{
    class FileExistsCommand : Command
    {
        public FileExistsCommand() {
        }

        public override object Process(
            ProcessManager processManager,
            Dictionary<string, string> keyValues)
        {
            logger.Write("Command 'file_exists' executed!");

            if (!keyValues.ContainsKey("path")) {
                throw new CommandException("Command file_exists. Parameter path not presented!");
            }

            string path = keyValues["path"];
            
			FileExistsCommand_Result result = new FileExistsCommand_Result();

			result.success = System.IO.File.Exists(path) ? "1": "0";

            return result;
		}
	}
}
