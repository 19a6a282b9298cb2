using System;
using System.IO;

namespace DravaVio
{
    /// <summary>
    /// Appends timestamped lines to DravaVio.log in the install folder. Building it reads
    /// AgentConfig, so config errors also surface here.
    /// </summary>
    class Logger
    {
        private static readonly Logger instance = new Logger();
        private readonly object writeLock = new object();
        private string logPath;

        private Logger() {
            logPath = Path.Combine(AgentConfig.Instance.InstallDir, "DravaVio.log");
        }

        public static Logger Instance {
            get {
                return instance;
            }
        }

        public void Write(string format, params object[] args) {
            // Without args the text is written as is, so braces in it need no escaping.
            string text = (args != null && args.Length > 0) ? String.Format(format, args) : format;
            // Serialises appends from concurrent callers to the same file.
            lock (writeLock) {
                File.AppendAllText(logPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + text + Environment.NewLine);
            }
        }
    }
}
