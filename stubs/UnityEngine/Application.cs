// Stand-in for the Unity engine: Application (a WebGL player; ExternalEval/ExternalCall go to the Kongregate page stand-in), RuntimePlatform and Debug.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, WebGLPlayer = 17 }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.WebGLPlayer;
        public static void ExternalEval(string script) => Kongregate.Page.Eval(script);
        public static void ExternalCall(string functionName, params object[] args) => Kongregate.Page.Call(functionName, args);
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(Str(message));
        public static void LogError(object message) => Console.WriteLine("Error: " + Str(message));
        static string Str(object message) => message?.ToString() ?? "Null";
    }
}
