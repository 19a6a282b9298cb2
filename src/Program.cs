using System.ServiceProcess;

namespace DravaVio
{
    static class Program
    {
        /// <summary>
        /// Entry point. It hands the service to the service control manager, which calls OnStart
        /// and OnStop.
        /// </summary>
        static void Main() {
            ServiceBase.Run(new AgentService());
        }
    }
}
