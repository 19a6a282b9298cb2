using System;
using System.IO;
using Xunit;

namespace DravaVio.Tests
{
    // The stand-ins go into the tools folder from stubs/, as the README says.
    public class BenchmarkTests
    {
        private readonly Agent agent = new Agent();
        /// <summary>
        /// The tests expect the root "/" to be the drive chosen for the cfg and data files.
        /// </summary>
        private readonly string cfgFile = Path.Combine("/", AgentConfig.Instance.SqlioCfgFileName);
        private readonly string dataFile = Path.Combine("/", AgentConfig.Instance.SqlioTestFileName);

        public BenchmarkTests() {
            // The stubs folder lies four levels above the build output.
            string stubs = Path.GetFullPath(Path.Combine(AgentConfig.Instance.InstallDir, "../../../../stubs"));
            Directory.CreateDirectory(Agent.ToolsDir);
            foreach (string stub in Directory.GetFiles(stubs)) {
                // Overwrite so each run uses the current copies.
                File.Copy(stub, Path.Combine(Agent.ToolsDir, Path.GetFileName(stub)), true);
            }
        }

        [Fact]
        public void SqlioRunsWithCfgFileAndItsDataFileIsDeletedOnExit() {
            int pid = agent.Start("sqlio.exe", "-kR -s2");
            // The cfg file holds the data path, the fixed "4 0x0" fields and the size in MB.
            Assert.Equal(dataFile + " 4 0x0 " + AgentConfig.Instance.SqlioTestFileSizeMB + Environment.NewLine, File.ReadAllText(cfgFile));
            Agent.WaitFor(() => File.Exists(dataFile));
            string json = null;
            // getresult keeps failing with "still running" until the process ends.
            Agent.WaitFor(() => !(json = agent.Call("cmd", "getresult", "pid", pid.ToString())).Contains("still running"));
            // The serialiser writes "/" as "\/", so the expected path is escaped the same way.
            Assert.Contains("ran 2 seconds with: -kR -s2 -F" + cfgFile.Replace("/", "\\/"), json);
            Agent.WaitFor(() => !File.Exists(dataFile));
        }

        [Fact]
        public void DynamoKillsRunningSqlioAndItsTestFileIsDeletedOnExit() {
            // A 30-second run keeps sqlio alive while dynamo starts.
            int sqlio = agent.Start("sqlio.exe", "-s30");
            Agent.WaitFor(() => File.Exists(dataFile));
            int dynamo = agent.Start("dynamo.exe", "2");
            string list = agent.Call("cmd", "getprocesslist");
            // The trailing comma stops the pid matching a longer one.
            Assert.DoesNotContain("\"pid\":" + sqlio + ",", list);
            Assert.Contains("\"pid\":" + dynamo + ",", list);
            // Stopping sqlio removes its data file.
            Agent.WaitFor(() => !File.Exists(dataFile));
            Agent.WaitFor(() => File.Exists(@"C:\iobw.tst"));
            Agent.WaitFor(() => !agent.Call("cmd", "getresult", "pid", dynamo.ToString()).Contains("still running"));
            Agent.WaitFor(() => !File.Exists(@"C:\iobw.tst"));
        }
    }
}
