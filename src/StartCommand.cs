using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using DravaVio.CommandResults;
using System.IO;

namespace DravaVio
{
    /// <summary>
    /// Starts a tool from the tools folder. Sqlio and dynamo runs first stop other running
    /// benchmarks, and sqlio also gets a cfg file.
    /// </summary>
    class StartCommand: Command
    {
        private AgentConfig config;

        public StartCommand() {
            config = AgentConfig.Instance;
        }

        public override object Process(
            ProcessManager processManager,
            Dictionary<string, string> keyValues)
        {
            var inputFile = "";

            logger.Write("Command 'start' executed");

            if (!keyValues.ContainsKey("path")) {

                throw new CommandException("Command start. Parameter 'path' not presented!");
            }

			string path = keyValues["path"];
			string args = "";
            if (keyValues.ContainsKey("args")) {
				args = keyValues["args"];
			}

            // Delay in seconds passed on as ResumeTime. Unparsable or negative values count as 0.
            int suspend = 0;
            if (keyValues.ContainsKey("suspend"))
            {
                try
                {
                    suspend = Int32.Parse(keyValues["suspend"]);
                }
                catch
                {
                }
            }
            suspend = (suspend > 0) ? suspend : 0;

            // Only the file name is kept, so any directory part in the request is dropped and the
            // tool resolves under the tools folder.
            path = Path.GetFileName(path);

            var commandPath = "";
            try
            {
                // Combine throws on characters invalid in paths, which is reported as an invalid
                // 'path'.
                commandPath = Path.Combine(config.InstallDir, config.ToolsFolderName + "\\" + path);
            }
            catch
            {
                throw new CommandException("Command start. Parameter 'path' not valid!");
            }

            InvokedProcess p = new InvokedProcess();

            // Contains, not equality, so any name holding "sqlio.exe" takes this branch.
            if (path.Contains("sqlio.exe"))
            {
                // find drive and create cfg file

                DriveInfo drive = SelectSQLIODisk();
                if (drive == null)
                {
                    throw new CommandException("Can't find fixed disk for SQLIO test or not enough space! SQLIO file requires at least " + config.SqlioTestFileSizeMB + "MB of free space");
                }

                // This sets SqlioTestFilePath, so it must run before the next line reads it.
                inputFile = CreateSQLIOCfgFile(drive);

                p.ProcessType = "sqlio";
                p.PathToDataFile = config.SqlioTestFilePath;

                // The cfg path follows -F with no space, e.g. "-kR -s2 -F/sqlio.cfg".
                args = args + " -F" + inputFile;
                // Other benchmarks are stopped only after the cfg file exists and before this one
                // starts.
                processManager.KillAllWorkingBenchmarks();
            } 

            if (path.Contains("dynamo.exe"))
            {
                p.ProcessType = "iometer";
                // Fixed data file location for iometer runs, which the tests wait on.
                p.PathToDataFile = @"C:\iobw.tst";
                processManager.KillAllWorkingBenchmarks();
            }
            
            logger.Write("Absolute command path is {0}", commandPath);
            logger.Write("'start' params: path={0}, args={1}, suspend={2} seconds", path, args, suspend);

            int PID = 0;

            try
            {
                p.FileName = commandPath;
                p.Arguments = args;
                p.ResumeTime = suspend;

                // Start throws on a missing or unrunnable file, and its message becomes the
                // failure reply.
                p.Start();

                processManager.Add(p);
                PID = p.PID;
            }

            catch(Exception ex)
            {
                throw new CommandException(ex.Message);
            }

            return new StartCommand_Result()
            {
                success = PID
            };
        }

        /// <summary>
        /// Returns the first ready fixed drive, in GetDrives order, that already holds the test
        /// file or has more free space than the test file size. Returns null when no drive
        /// qualifies.
        /// </summary>
        private DriveInfo SelectSQLIODisk() 
        {
            List<DriveInfo> DI_list = new List<DriveInfo>(DriveInfo.GetDrives());
            string testFileName = config.SqlioTestFileName;
            ulong diskRequired = config.SqlioTestFileSize;

            foreach (DriveInfo DI in DI_list)
            {
                if (DI.IsReady && DI.DriveType == DriveType.Fixed)
                {
                    string testFilePath = DI.Name + testFileName;
                    long diskAvailable = DI.AvailableFreeSpace;

                    // An existing test file needs no new space, so free space is not checked here.
                    if (File.Exists(testFilePath))
                    {
                        return DI;
                    }

                    // Free space must be strictly larger; an exactly equal amount does not
                    // qualify.
                    if ((ulong)diskAvailable > diskRequired)
                    {
                        return DI;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Writes a one-line cfg file in the drive root, replacing any earlier one, and returns its
        /// path.
        /// </summary>
        private string CreateSQLIOCfgFile(DriveInfo drive) 
        {
            string cfgFilePath = Path.Combine(drive.Name, config.SqlioCfgFileName);

            ulong testFileSize = config.SqlioTestFileSizeMB;

            logger.Write("Creating sqlio.cfg file");
            logger.Write("\tsqlio file path: {0} ", cfgFilePath);
            logger.Write("\tsqlio file size: {0} MB", testFileSize);
            logger.Write("");

            FileStream dataStream = File.Open(cfgFilePath, FileMode.Create, FileAccess.Write);
            // ASCII encoding writes no byte order mark ahead of the line.
            StreamWriter dataFile = new StreamWriter(dataStream, Encoding.ASCII);
            string testDataPath = Path.Combine(drive.Name, config.SqlioTestFileName);

            //  remember the path of the data file
            config.SqlioTestFilePath = testDataPath;

            // c:\sqlio_test.dat 4 0x0 100
            dataFile.WriteLine( testDataPath + " 4 0x0 " + testFileSize.ToString() );

            // close
            dataFile.Close();
            dataFile = null;
            dataStream.Close();

            return cfgFilePath;
        }
    }
}
