using System.Runtime.Serialization;

namespace DravaVio.CommandResults
{
    /// <summary>
    /// Empty base for success replies. Each subclass adds its own typed "success" member.
    /// </summary>
    [DataContract]
    class Success
    {
    }
}
