// Stand-in for the Unity engine's platform services and devices: the social platform (sign-in
// succeeds, scores are kept), the Android bridge (calls are printed) and the vibrator (prints).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback(true);
            }
        }

        static LocalUser user = new LocalUser();
        static readonly List<(string board, long score)> scores = new List<(string, long)>();

        public static ILocalUser localUser => user;

        /// <summary>The scores reported so far.</summary>
        public static IEnumerable<(string board, long score)> Scores => scores;

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            scores.Add((board, score));
            callback(true);
        }

        public static void ShowLeaderboardUI() =>
            Console.WriteLine("Leaderboard: " + string.Join(", ", scores.Select(s => s.board + " " + s.score)));

        internal static void Reset()
        {
            user = new LocalUser();
            scores.Clear();
        }
    }

    public class AndroidJavaObject
    {
        protected readonly string name;

        public AndroidJavaObject(string name) { this.name = name; }

        public override string ToString() => name;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        /// <summary>
        /// No Java field is read here, unlike Unity: the result is only an object named after the
        /// class and field.
        /// </summary>
        public T GetStatic<T>(string field) where T : AndroidJavaObject => (T)new AndroidJavaObject(name + "." + field);

        public void CallStatic(string method, params object[] args) =>
            Console.WriteLine(name + "." + method + "(" + string.Join(", ", args) + ")");
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("Vibrate");
    }
}
