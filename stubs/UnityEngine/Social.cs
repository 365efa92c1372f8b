// Stand-in for the Unity engine: Social and the SocialPlatforms interfaces, with Unity's desktop behaviour: a local
// platform whose user always signs in and whose achievements stay on this machine (a small file under
// Application.persistentDataPath). GameCenterPlatform (iOS only) does nothing here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// The interfaces have only a few of the members Unity's have. Social sends its calls to
    /// LocalPlatform, which keeps the highest progress reported for each achievement as a
    /// tab-separated line and counts the achievement as completed at 100 or more.
    /// </summary>
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; set; }
        bool completed { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
    }

    /// <summary>The platform Unity uses where no other is active.</summary>
    internal sealed class LocalPlatform : ISocialPlatform
    {
        const string FileName = "LocalAchievements.txt";
        readonly LocalUser user = new LocalUser();

        public ILocalUser localUser { get { return user; } }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Dictionary<string, double> all = Load();
            double old;
            all[achievementID] = all.TryGetValue(achievementID, out old) ? Math.Max(old, progress) : progress;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, double> a in all) lines.Add(a.Key + "\t" + a.Value.ToString(CultureInfo.InvariantCulture));
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(Path.Combine(Application.persistentDataPath, FileName), lines);
            if (callback != null) callback(true);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            List<IAchievement> list = new List<IAchievement>();
            foreach (KeyValuePair<string, double> a in Load()) list.Add(new Achievement { id = a.Key, percentCompleted = a.Value });
            if (callback != null) callback(list.ToArray());
        }

        static Dictionary<string, double> Load()
        {
            Dictionary<string, double> all = new Dictionary<string, double>();
            string path = Path.Combine(Application.persistentDataPath, FileName);
            if (!File.Exists(path)) return all;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                double value;
                if (parts.Length == 2 && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value)) all[parts[0]] = value;
            }
            return all;
        }

        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                if (callback != null) callback(true);
            }
        }

        sealed class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed { get { return percentCompleted >= 100.0; } }
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform
    {
        public static void ShowDefaultAchievementCompletionBanner(bool value) { }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;

        /// <summary>The platform in use; setting null brings back the local one.</summary>
        public static ISocialPlatform Active
        {
            get { if (active == null) active = new LocalPlatform(); return active; }
            set { active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
    }
}
