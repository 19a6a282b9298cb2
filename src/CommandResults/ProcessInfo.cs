namespace DravaVio.CommandResults
{
    /// <summary>
    /// Plain row for the process list. It is copied into the list result before the reply is built.
    /// </summary>
    class ProcessInfo
    {
        public int PID { get; set; }

        public string PathAndArgs { get; set; }

        public string Status { get; set; }
    }
}
