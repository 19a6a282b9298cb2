using System;

namespace DravaVio
{
    class CommandEntry
    {
        private string name;
        private Type commandType;

        public CommandEntry(string cmdName, Type type) {
            name = cmdName;
            commandType = type;
        }

        public string Name {
            get {
                return name;
            }
            set {
                name = value;
            }
        }

        public Type CommandType {
            get {
                return commandType;
            }
            set {
                commandType = value;
            }
        }
    }
}
