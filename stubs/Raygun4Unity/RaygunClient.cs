// Replacement for the Raygun4Unity crash-reporting client: no report leaves this machine; the client
// keeps every message it was sent, in order, for the host to read.
using System.Collections.Generic;
using Mindscape.Raygun4Unity.Messages;

namespace Mindscape.Raygun4Unity
{
    public class RaygunClient
    {
        public RaygunClient(string apiKey) { ApiKey = apiKey; }

        public string ApiKey { get; }
        public string ApplicationVersion { get; set; }
        public RaygunIdentifierMessage UserInfo { get; set; }

        /// <summary>Every report sent through any client, oldest first.</summary>
        public static readonly List<RaygunReport> Sent = new List<RaygunReport>();

        public void Send(string message, string stackTrace, IList<string> tags, IDictionary<string, string> userCustomData)
        {
            Sent.Add(new RaygunReport(message, stackTrace, new List<string>(tags), UserInfo, ApplicationVersion));
        }
    }

    public class RaygunReport
    {
        public RaygunReport(string message, string stackTrace, List<string> tags, RaygunIdentifierMessage user, string version)
        {
            Message = message; StackTrace = stackTrace; Tags = tags; User = user; ApplicationVersion = version;
        }

        public string Message { get; }
        public string StackTrace { get; }
        public List<string> Tags { get; }
        public RaygunIdentifierMessage User { get; }
        public string ApplicationVersion { get; }
    }
}

namespace Mindscape.Raygun4Unity.Messages
{
    public class RaygunIdentifierMessage
    {
        public RaygunIdentifierMessage(string user) { Identifier = user; }
        public string Identifier { get; }
        public bool IsAnonymous { get; set; }
    }
}
