using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.ServiceProcess;
using System.Text;
using System.Threading;

namespace DravaVio
{
    /// <summary>
    /// Windows service hosting the HTTP command endpoint. Each request's query string becomes the
    /// command input, and the reply is JSON.
    /// </summary>
    class AgentService : ServiceBase
    {
        private Logger logger = Logger.Instance;
        private ProcessManager processManager;
        private CommandManager commandManager;
        private HttpListener listener;

        public AgentService() {
            ServiceName = "EllaTra";
        }

        protected override void OnStart(string[] args) {
            AgentConfig config = AgentConfig.Instance;
            processManager = new ProcessManager();
            commandManager = new CommandManager(processManager, config);

            listener = new HttpListener();
            // The "+" wildcard accepts any host name on this port.
            listener.Prefixes.Add("http://+:" + config.Port + "/");
            listener.Start();
            logger.Write("Service started, listening on port {0}", config.Port);

            // A background thread does not keep the process alive after the service stops.
            Thread listenerThread = new Thread(Listen);
            listenerThread.IsBackground = true;
            listenerThread.Start();
        }

        protected override void OnStop() {
            listener.Stop();
            logger.Write("Service stopped");
        }

        private void Listen() {
            // Requests are served one at a time on this thread.
            while (listener.IsListening) {
                HttpListenerContext context;
                try {
                    // GetContext throws once OnStop closes the listener, which ends the loop.
                    context = listener.GetContext();
                }
                catch (Exception) {
                    return;
                }

                Dictionary<string, string> keyValues = new Dictionary<string, string>();
                foreach (string key in context.Request.QueryString.AllKeys) {
                    // AllKeys holds null for query parts without "=", and a Dictionary rejects a
                    // null key. A repeated key yields its values joined by commas.
                    if (key != null) {
                        keyValues[key] = context.Request.QueryString[key];
                    }
                }

                string json = commandManager.ProcessCommand(keyValues);
                processManager.Update();

                byte[] body = Encoding.UTF8.GetBytes(json);
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = body.Length;
                // Disposing the output stream sends the response.
                using (Stream output = context.Response.OutputStream) {
                    output.Write(body, 0, body.Length);
                }
            }
        }
    }
}
