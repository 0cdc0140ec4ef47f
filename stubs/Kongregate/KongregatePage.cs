// Stand-in for the web page around the Unity WebGL player, with Kongregate's JavaScript API: gets Application.ExternalEval/ExternalCall, logs them, answers initAPI and purchases.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Kongregate
{
    public static class Page
    {
        // The Kongregate user who is signed in on the page; unset: a guest.
        public const string UserVariable = "KONGREGATE_USER";
        // Every call the page got, one line each (whitespace squashed), for tests.
        public static readonly List<string> calls = new List<string>();

        public static void Eval(string script)
        {
            Log("eval " + Regex.Replace(script ?? "", @"\s+", " ").Trim());
            if (script == null || !script.Contains("kongregate.mtx.purchaseItems")) return;
            // Nothing is ever paid: the script's failure message is sent back.
            foreach (Match m in Regex.Matches(script, @"SendMessage\(\s*'([^']*)'\s*,\s*'([^']*)'\s*,\s*'([^']*)'\s*\)"))
                if (m.Groups[2].Value.Contains("Failed"))
                {
                    string obj = m.Groups[1].Value, method = m.Groups[2].Value, arg = m.Groups[3].Value;
                    Player.Post(() => Send(obj, method, arg));
                    return;
                }
        }

        public static void Call(string functionName, object[] args)
        {
            args ??= new object[0];
            Log("call " + functionName + "(" + string.Join(", ", args) + ")");
            if (functionName != "kongregateUnitySupport.initAPI" || args.Length < 2) return;
            string user = Environment.GetEnvironmentVariable(UserVariable);
            if (string.IsNullOrEmpty(user)) return;  // a guest: no answer
            string obj = Convert.ToString(args[0]), method = Convert.ToString(args[1]);
            string answer = UserId(user) + "|" + user + "|" + Token(user);
            Player.Post(() => Send(obj, method, answer));
        }

        // Stable numbers derived from the username.
        public static long UserId(string user) => (long)(Hash("id:" + user) % 90000000UL) + 10000000L;
        static string Token(string user) => Hash("token:" + user).ToString("x16");

        static ulong Hash(string s)
        {
            ulong h = 14695981039346656037UL;
            foreach (char c in s) { h ^= c; h *= 1099511628211UL; }
            return h;
        }

        // Answers come like the page's unityInstance.SendMessage: to an active GameObject of that name.
        static void Send(string obj, string method, string arg)
        {
            Debug.Log("[Kongregate] answer " + obj + "." + method + "('" + arg + "')");
            var go = GameObject.Find(obj);
            if (go == null) Debug.LogError("[Kongregate] SendMessage: no active GameObject named '" + obj + "'");
            else go.SendMessage(method, arg);
        }

        static void Log(string line)
        {
            calls.Add(line);
            Debug.Log("[Kongregate] " + line);
        }
    }
}
