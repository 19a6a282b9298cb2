using System;
using System.IO;
using Xunit;

namespace DravaVio.Tests
{
    public class CommandTests
    {
        private readonly Agent agent = new Agent();

        public CommandTests() {
            Directory.CreateDirectory(Agent.ToolsDir);
            string script = Path.Combine(Agent.ToolsDir, "tool.sh");
            // The script echoes its args to stdout and "err" to stderr, sleeps for the first arg
            // in seconds, then exits with 3.
            File.WriteAllText(script, "#!/bin/sh\necho out \"$@\"\necho err >&2\nsleep \"$1\"\nexit 3\n");
            // The script needs the executable bit to be started directly.
            System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
        }

        [Fact]
        public void AliveAnswers() {
            Assert.Equal("{\"success\":\"1\"}", agent.Call("cmd", "alive"));
        }

        [Fact]
        public void GetVersionGivesTheAssemblyVersion() {
            string version = typeof(CommandManager).Assembly.GetName().Version.ToString();
            Assert.Equal("{\"success\":\"" + version + "\"}", agent.Call("cmd", "getversion"));
        }

        [Fact]
        public void FileExistsTellsExistingFromMissing() {
            string existing = typeof(CommandManager).Assembly.Location;
            Assert.Equal("{\"success\":\"1\"}", agent.Call("cmd", "file_exists", "path", existing));
            Assert.Equal("{\"success\":\"0\"}", agent.Call("cmd", "file_exists", "path", existing + ".missing"));
            // A missing path gets its own message, with no quotes around the parameter name.
            Assert.Contains("\"failure\":\"Command file_exists. Parameter path not presented!\"", agent.Call("cmd", "file_exists"));
        }

        [Fact]
        public void StartRunsToolWithArgsAndGetResultGivesItsOutputOnceEnded() {
            int pid = agent.Start("tool.sh", "0 a b");
            string json = null;
            Agent.WaitFor(() => !(json = agent.Call("cmd", "getresult", "pid", pid.ToString())).Contains("still running"));
            // The exact reply shows member order exitcode, stderr, stdout, and newlines kept as
            // \n.
            Assert.Equal("{\"success\":{\"exitcode\":3,\"stderr\":\"err\\n\",\"stdout\":\"out 0 a b\\n\"}}", json);

            // more output than a pipe holds
            string big = new string('x', 70000);
            // 70000 bytes exceed a typical pipe buffer. The run ends only if output is read while
            // the process runs, since a full pipe blocks the writer.
            pid = agent.Start("tool.sh", "0 " + big);
            Agent.WaitFor(() => !(json = agent.Call("cmd", "getresult", "pid", pid.ToString())).Contains("still running"));
            Assert.Contains("\"stdout\":\"out 0 " + big + "\\n\"", json);
        }

        [Fact]
        public void GetResultOfRunningProcessIsFailure() {
            // The 30-second sleep keeps it running. It is killed at the end so it does not outlive
            // the test.
            int pid = agent.Start("tool.sh", "30");
            Assert.Contains("\"failure\":\"Command getresult. Process PID: " + pid + " is still running!\"", agent.Call("cmd", "getresult", "pid", pid.ToString()));
            agent.Call("cmd", "kill", "pid", pid.ToString());
        }

        [Fact]
        public void GetProcessListShowsStartedProcess() {
            int pid = agent.Start("tool.sh", "30 x");
            string json = agent.Call("cmd", "getprocesslist");
            // The path is the tools folder, a backslash and the name, then the args after a space.
            // "/" is escaped by the serialiser, and state is null.
            Assert.Contains("{\"path\":\"" + Agent.ToolsDir.Replace("/", "\\/") + "\\\\tool.sh 30 x\",\"pid\":" + pid + ",\"state\":null}", json);
            agent.Call("cmd", "kill", "pid", pid.ToString());
        }

        [Fact]
        public void KillStopsRunningProcessAndFailsForUnknownPid() {
            int pid = agent.Start("tool.sh", "30");
            Assert.Equal("{\"success\":\"1\"}", agent.Call("cmd", "kill", "pid", pid.ToString()));
            // Killed processes leave the list.
            Assert.DoesNotContain("\"pid\":" + pid, agent.Call("cmd", "getprocesslist"));
            // A second kill fails because the pid is no longer known.
            Assert.Equal("{\"failure\":\"No process with PID:" + pid + " found!\"}", agent.Call("cmd", "kill", "pid", pid.ToString()));
            Assert.Equal("{\"failure\":\"Command kill. Parameter 'pid' not valid!\"}", agent.Call("cmd", "kill", "pid", "x"));
            Assert.Equal("{\"failure\":\"Command getresult. Parameter 'pid' not presented!\"}", agent.Call("cmd", "getresult"));
        }

        [Fact]
        public void MissingOrUnknownCmdIsFailure() {
            Assert.Equal("{\"failure\":\"No command found\"}", agent.Call());
            // The unknown cmd text is echoed inside the message with its braces intact.
            Assert.Equal("{\"failure\":\"Command {x} not found\"}", agent.Call("cmd", "{x}"));
        }
    }
}
