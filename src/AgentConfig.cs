using System;
using System.Configuration;
using System.IO;

namespace DravaVio
{
    /// <summary>
    /// Process-wide settings read once from the app config file. A missing or non-numeric size or
    /// port value makes Parse throw, so the first access to Instance fails.
    /// </summary>
    class AgentConfig
    {
        private static readonly AgentConfig instance = new AgentConfig();
        private string sqlioTestFilePath = "";

        private AgentConfig() {
            InstallDir = Path.GetDirectoryName(typeof(AgentConfig).Assembly.Location);
            ToolsFolderName = ConfigurationManager.AppSettings["ToolsFolderName"];
            SqlioTestFileName = ConfigurationManager.AppSettings["SqlioTestFileName"];
            SqlioCfgFileName = ConfigurationManager.AppSettings["SqlioCfgFileName"];
            SqlioTestFileSizeMB = UInt64.Parse(ConfigurationManager.AppSettings["SqlioTestFileSizeMB"]);
            Port = Int32.Parse(ConfigurationManager.AppSettings["Port"]);
        }

        public static AgentConfig Instance {
            get {
                return instance;
            }
        }

        public string InstallDir { get; private set; }

        public string ToolsFolderName { get; private set; }

        public string SqlioTestFileName { get; private set; }

        public string SqlioCfgFileName { get; private set; }

        public ulong SqlioTestFileSizeMB { get; private set; }

        public ulong SqlioTestFileSize {
            get {
                // Size in bytes, e.g. 1024 MB gives 1,073,741,824 bytes.
                return SqlioTestFileSizeMB * 1024 * 1024;
            }
        }

        /// <summary>
        /// Empty until a sqlio start writes its cfg file, which sets it to the data file path on
        /// the chosen drive.
        /// </summary>
        public string SqlioTestFilePath {
            get {
                return sqlioTestFilePath;
            }
            set {
                sqlioTestFilePath = value;
            }
        }

        public int Port { get; private set; }
    }
}
