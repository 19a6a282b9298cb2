using System;
using System.Collections.Generic;
using System.Linq;

using DravaVio.CommandResults;

namespace DravaVio
{
    class ProcessManager
    {
        private List<InvokedProcess> processes;
        private Logger logger = Logger.Instance;

        public ProcessManager() {
            processes = new List<InvokedProcess>();
        }

        public void Kill(int pid) {
            InvokedProcess process = Find(pid);
            if (process != null) {
                process.Kill();
                processes.Remove(process);   
            }
            else {
                throw new Exception("No process with PID:" + pid + " found!");
            }
        }

        protected InvokedProcess Find(int pid) {
            return processes.FirstOrDefault(x => x != null && x.PID == pid);
        }

        public void KillAllWorkingBenchmarks() {
            List<InvokedProcess> processes_to_kill;

            processes_to_kill = processes.FindAll( x => !x.IsExited && ( x.ProcessType == "sqlio" || x.ProcessType == "iometer"));

            if (processes_to_kill.Count == 0)
            {
                logger.Write("running benchmark processes not found");
                return;
            }

            foreach (InvokedProcess proc in processes_to_kill)
            {
                logger.Write("Name {0}, type {1} IsExited {2}", proc.FileName, proc.ProcessType, proc.IsExited);
                logger.Write("the destruction of the existing benchmark process {0} pid:{1}", proc.FileName, proc.PID);
                Kill(proc.PID);
            }
            return;
        }

        public void Add(InvokedProcess p)
        {
            if (Find(p.PID) == null)
            {
                processes.Add(p);
            }
        }

        private void Remove(int PID) {

            InvokedProcess p = Find(PID);
            
            if (p != null)
            {
                processes.Remove(p);
            }
        }

        public InvokedProcess.ProcessExecutionResult GetProcessOutput(int PID) {
            InvokedProcess p = Find(PID);
            if (p != null) {
                return p.GetProcessOutput();
            }
            throw new Exception("No process PID: " + PID + " found!");
        }

        public List<ProcessInfo> GetProcessList() {
            List<ProcessInfo> processInfoList = new List<ProcessInfo>();
            ProcessInfo processInfo;
            foreach(InvokedProcess p in processes) {
                processInfo = new ProcessInfo();
                processInfo.PID = p.PID;
                processInfo.PathAndArgs = p.FileName + " " + p.Arguments;
                processInfo.Status = p.ExitCode;
                processInfoList.Add(processInfo);
            }
            return processInfoList;
        }

        public void Update() {
            foreach(InvokedProcess p in processes.ToArray()) {
                if (p.IsResultReturned || p.IsKilled) {
                    Remove(p.PID);
                }
            }
        }
    }
}
