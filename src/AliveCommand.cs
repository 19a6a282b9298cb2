using System.Collections.Generic;
using DravaVio.CommandResults;

namespace DravaVio
{
    /// <summary>
    /// Liveness probe. It always answers success "1" and ignores its input.
    /// </summary>
    class AliveCommand : Command
    {
        public override object Process(
            ProcessManager processManager,
            Dictionary<string, string> keyValues)
        {
            return new GetAlive_Result()
            {
                success = "1"
            };
        }
    }
}
