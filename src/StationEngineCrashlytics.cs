using System;
using System.Collections.Generic;

using Mindscape.Raygun4Unity;
using Mindscape.Raygun4Unity.Messages;
using UnityEngine;

public class StationEngineCrashlytics : AbstractStationEngineComponent
{
    List<string> sendedStackTraces;

    int logErrorCounter;

    RaygunClient client;
    string userID;

    void Awake()
    {
        logErrorCounter = 0;
        sendedStackTraces = new List<string>();
        userID = SystemInfo.deviceUniqueIdentifier.ToString();
        client = new RaygunClient("YOUR_RAYGUN_API_KEY");
        client.ApplicationVersion = Application.version;
        client.UserInfo = new RaygunIdentifierMessage(userID) { IsAnonymous = true};
    }

    void Start()
    {
        Application.logMessageReceived += HandleException;
    }

    void HandleException(string message, string stackTrace, LogType type)
    {
        if (type != LogType.Exception && type != LogType.Error && type != LogType.Warning)
            return;

        if (type == LogType.Warning && message.IndexOf("improper JSON formatting:") > -1)
            return;

        if (message.IndexOf("!!! [Play Games Plugin DLL]") > -1)
        {
            int index = message.IndexOf("WARNING");
            message = "[Play Games Plugin DLL] " +
                    message.Substring(index, message.Length - index);
        }
        else if (message.IndexOf("*** [Play Games Plugin DLL]") > -1)
        {
            int index = message.IndexOf("ERROR");
            message = "[Play Games Plugin DLL] " +
                      message.Substring(index, message.Length - index);
        }

        if (!sendedStackTraces.Contains(stackTrace))
        {
            string tag = type.ToString();
            string platform = "Unknown";
#if UNITY_ANDROID && !UNITY_EDITOR
            platform = "Android";
#endif
            string errorCount = "ErrorCount_" + IncreaseLogCounter(type).ToString();
            List<string> tags = new List<string>() { tag, errorCount, platform };
            var customData = new System.Collections.Generic.Dictionary<string, string>();
            client.Send(message, stackTrace, tags, customData);
            
            sendedStackTraces.Add(stackTrace);
        }
    }

    private int IncreaseLogCounter(LogType type)
    {
        int errorCount = logErrorCounter;
        if (type != LogType.Warning)
            logErrorCounter++;
        return errorCount;
    }
}
