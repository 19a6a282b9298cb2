using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace DravaVio.Tests
{
    // Joins the commands as the service does and sends them key=value pairs.
    class Agent
    {
        /// <summary>
        /// Tools folder that start paths are resolved against.
        /// </summary>
        public static readonly string ToolsDir = Path.Combine(AgentConfig.Instance.InstallDir, AgentConfig.Instance.ToolsFolderName);

        /// <summary>
        /// Same wiring as OnStart but without HTTP, so calls return the JSON reply directly.
        /// </summary>
        private readonly CommandManager manager = new CommandManager(new ProcessManager(), AgentConfig.Instance);

        /// <summary>
        /// Arguments alternate key and value. An odd count throws, and a repeated key keeps its
        /// last value.
        /// </summary>
        public string Call(params string[] pairs) {
            var keyValues = new Dictionary<string, string>();
            for (int i = 0; i < pairs.Length; i += 2) {
                keyValues[pairs[i]] = pairs[i + 1];
            }
            return manager.ProcessCommand(keyValues);
        }

        public int Start(string path, string args) {
            string json = Call("cmd", "start", "path", path, "args", args);
            // The whole reply must be {"success":<digits>}.
            Match m = Regex.Match(json, "^{\"success\":(\\d+)}$");
            Assert.True(m.Success, json);
            return Int32.Parse(m.Groups[1].Value);
        }

        /// <summary>
        /// Polls every 100 ms up to 200 times, about 20 seconds, before failing.
        /// </summary>
        public static void WaitFor(Func<bool> condition) {
            for (int i = 0; i < 200; i++) {
                if (condition()) {
                    return;
                }
                Thread.Sleep(100);
            }
            Assert.Fail("timed out");
        }
    }
}
