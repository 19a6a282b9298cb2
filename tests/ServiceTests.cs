using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using Xunit;

namespace DravaVio.Tests
{
    public class ServiceTests
    {
        [Fact]
        public void ServiceStartedByMonoServiceAnswersAliveOverHttp() {
            // A unique lock file keeps leftover or parallel runs from stopping mono-service from
            // starting.
            string lockFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".lock");
            Process service = Process.Start(new ProcessStartInfo("mono-service",
                "--no-daemon -l:" + lockFile + " -d:" + AgentConfig.Instance.InstallDir + " DravaVio.exe") { UseShellExecute = false });
            try {
                string json = null;
                // Retries until the listener is up; connection errors count as not ready.
                Agent.WaitFor(() => {
                    try {
                        json = new WebClient().DownloadString("http://127.0.0.1:" + AgentConfig.Instance.Port + "/?cmd=alive");
                        return true;
                    }
                    catch (WebException) {
                        return false;
                    }
                });
                Assert.Equal("{\"success\":\"1\"}", json);
            }
            finally {
                // Always stops the service and removes the lock file, even when the assertion
                // fails.
                service.Kill();
                File.Delete(lockFile);
            }
        }
    }
}
