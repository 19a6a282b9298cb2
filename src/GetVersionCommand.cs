using System;
using System.Collections.Generic;
using System.Reflection;
using DravaVio.CommandResults;

namespace DravaVio
{
    class GetVersionCommand : Command
    {
        public GetVersionCommand()
        {
        }

        public override object Process(
            ProcessManager processManager,
            Dictionary<string, string> keyValues) 
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            AssemblyName asmName = asm.GetName();
            string version = asmName.Version.ToString();

            return new GetVersionCommand_Result()
            {
                success = version
            };
        }
    }
}
