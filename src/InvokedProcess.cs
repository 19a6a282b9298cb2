using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;
using System.Timers;
using System.Threading.Tasks;

namespace DravaVio
{
    class InvokedProcess
    {
        [Flags]
        public enum ThreadAccess : int {
            TERMINATE = (0x0001),
            SUSPEND_RESUME = (0x0002),
            GET_CONTEXT = (0x0008),
            SET_CONTEXT = (0x0010),
            SET_INFORMATION = (0x0020),
            QUERY_INFORMATION = (0x0040),
            SET_THREAD_TOKEN = (0x0080),
            IMPERSONATE = (0x0100),
            DIRECT_IMPERSONATION = (0x0200)
        }

        [DllImport("kernel32.dll")]
        static extern IntPtr OpenThread(ThreadAccess dwDesiredAccess, bool bInheritHandle, uint dwThreadId);

        [DllImport("kernel32.dll")]
        static extern uint SuspendThread(IntPtr hThread);

        [DllImport("kernel32.dll")]
        static extern int ResumeThread(IntPtr hThread);

        [DllImport("kernel32.dll")]
        static extern bool CloseHandle(IntPtr hObject);

        private Process process;
        private string processType = "";
        private string pathToDataFile = "";
        private bool isExited = false;
        private bool isKilled = false;
        private bool resultReturned = false;
        private bool isSuspended = false;
        private bool attachedToExistingProcess = false;
        private Logger logger = Logger.Instance;

        private long processStartTime = 0;
        private long resumeTime = 0;

        private System.Timers.Timer updateTimer = null;

        private Task<string> stdoutTask;
        private Task<string> stderrTask;

        public InvokedProcess() {
            process = new Process();
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            process.EnableRaisingEvents = true;
            process.Exited += new EventHandler(OnProcessExited);      
        }

        public InvokedProcess(int processId, int suspend)
        {
            process = Process.GetProcessById(processId);
            process.EnableRaisingEvents = true;
            process.Exited += new EventHandler(OnProcessExited);
            attachedToExistingProcess = true;
            if (suspend > 0)
            {
                isSuspended = true;
            }
        }

        private void OnProcessExited(object source, EventArgs e)
        {
            isExited = true;
            if (updateTimer != null)
            {
                updateTimer.Stop();
                updateTimer.Dispose();
                updateTimer = null;
            }

            if( ProcessType != String.Empty && PathToDataFile != String.Empty )
            {
                logger.Write("path to data file is {0}", pathToDataFile);
                try
                {
                    if (File.Exists(pathToDataFile))
                    {
                        logger.Write("{0} exists", pathToDataFile);

                        File.Delete(pathToDataFile);

                        logger.Write("{0} deleted", pathToDataFile);
                    }
                }
                catch (IOException ex)
                {
                    logger.Write("Can't delete file {0}", pathToDataFile);
                    logger.Write("Exception! \nSource: {0} \nMessage: {1} ", ex.Source, ex.Message);
                }
                catch (Exception ex)
                {
                    logger.Write("ERROR: Exception! \nSource: {0} \nMessage: {1} ", ex.Source, ex.Message);
                }
            }
        }

        private void OnUpdateTimer(object source, EventArgs e)
        {
            long currentTime = DateTime.UtcNow.Ticks;
            logger.Write("[{0}] Current time {1}, waiting for {2}", PID, currentTime, resumeTime);
            if (isSuspended && currentTime >= resumeTime)
            {
                logger.Write("Resume process {0} ", PID);
                Resume();
            }
        }

        public string ProcessType {
            get { return processType; }
            set { processType = value; }
        }

        public string PathToDataFile {
            get { return pathToDataFile; }
            set { pathToDataFile = value; }
        }

        public bool IsSuspended
        {
            get { return isSuspended; }
        }

        public long SuspendTime
        {
            get { return processStartTime; }
        }

        public long ResumeTime
        {
            set
            {
                if (value > 0)
                {
                    resumeTime = DateTime.UtcNow.AddSeconds(value).Ticks;
                }
            }
            get
            {
                return resumeTime;
            }
        }

        public bool IsExited {
            get {
                return isExited;
            }
        }

        public string ExitCode {
            get {
                if (IsExited) {
                    return process.ExitCode.ToString();
                }
                return null;
            } 
        }

        public bool IsKilled {
            get {
                return isKilled;
            }
        }

        public bool IsResultReturned {
            get {
                return resultReturned;
            }
        }

        public string FileName {
            get {
                // if attached to existing process the filename is not available
                if(attachedToExistingProcess)
                {
                    return process.ProcessName;
                }
                return process.StartInfo.FileName;
            }
            set {
                process.StartInfo.FileName = value;
            }
        }

        public string Arguments {
            get {
                return process.StartInfo.Arguments;
            }
			set {
				process.StartInfo.Arguments = value;
			}       
		}
        
        public int PID {
            get {
                return process.Id;
            }
        }

        private void Suspend()
        {
            if (process == null) return;
            if (isSuspended || process.ProcessName == String.Empty) return;

            foreach (ProcessThread pthread in process.Threads)
            {
                IntPtr pOpenThread = OpenThread(ThreadAccess.SUSPEND_RESUME, false, (uint)pthread.Id);

                if (pOpenThread == IntPtr.Zero)
                {
                    continue;
                }

                SuspendThread(pOpenThread);
                CloseHandle(pOpenThread);
            }
            isSuspended = true;
        }

        public void Resume()
        {
            if (process == null) return;
            if (!isSuspended || process.ProcessName == String.Empty) return;

            foreach (ProcessThread pthread in process.Threads)
            {
                var pOpenThread = OpenThread(ThreadAccess.SUSPEND_RESUME, false, (uint)pthread.Id);

                if (pOpenThread == IntPtr.Zero)
                {
                    continue;
                }

                ResumeThread(pOpenThread);
                CloseHandle(pOpenThread);
            }
            isSuspended = false;
        }

        public void Start() {

            processStartTime = DateTime.UtcNow.Ticks;
            if( !attachedToExistingProcess )
            {
                process.Start();
                // read while it runs, so that a full pipe can't block the process
                stdoutTask = process.StandardOutput.ReadToEndAsync();
                stderrTask = process.StandardError.ReadToEndAsync();
            }

            if (resumeTime > 0 && resumeTime > processStartTime)
            {
                logger.Write("Need to suspend process {0} until {1}", PID, resumeTime);
                Suspend();

                updateTimer = new System.Timers.Timer();
                updateTimer.Interval = 500;
                
                updateTimer.Elapsed +=
                    new System.Timers.ElapsedEventHandler(OnUpdateTimer);
                updateTimer.Start();

            }
            logger.Write("Process {0} started at {1}, resume at {2}", PID, processStartTime, resumeTime);
        }

        public void Kill() {
            process.Kill();
            isKilled = true;
        }

        public ProcessExecutionResult GetProcessOutput() {
            ProcessExecutionResult result = null;
            if (isExited) {
                result = new ProcessExecutionResult();
                if (attachedToExistingProcess) {
                    result.Stdout = "No results";
                    result.Stderr = "";
                }
                else {
                    result.Stdout = stdoutTask.Result;
                    result.Stderr = stderrTask.Result;
                }
                result.ExitCode = process.ExitCode;
                resultReturned = true;
            }
            return result;
        }

        public class ProcessExecutionResult {

            private string stdout;
            private string stderr;
            private int exitCode;

            public ProcessExecutionResult() {
            }

            public string Stdout {
                get {
                    return stdout;
                }
                set {
                    stdout = value;
                }
            }

            public string Stderr {
                get {
                    return stderr;
                }
                set {
                    stderr = value;
                }
            }

            public int ExitCode {
                get {
                    return exitCode;
                }
                set {
                    exitCode = value;
                }
            }
        }
    }
}
