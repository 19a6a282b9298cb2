using System;

namespace DravaVio
{
    /// <summary>
    /// Thrown for bad input or failed actions. Its message is the text of the failure reply.
    /// </summary>
    class CommandException : Exception
    {
        public CommandException(string message) : base(message) {
        }
    }
}
