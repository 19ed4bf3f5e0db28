// Stand-in for the Steam client (not Steam): its state on this machine, and the host side for the start and tests.
using System;
using System.Collections.Generic;
using System.IO;

namespace Steamworks
{
	public static class SteamStandIn
	{
		static string folder;
		static readonly Dictionary<Type, List<Action<object>>> handlers = new Dictionary<Type, List<Action<object>>>();
		static readonly List<object> queue = new List<object>();
		internal static readonly Dictionary<string, int> Stats = new Dictionary<string, int>();
		internal static readonly HashSet<string> Achievements = new HashSet<string>();
		internal static readonly List<string> NewAchievements = new List<string>();
		internal static SteamAPIWarningMessageHook_t WarningHook;

		// Env STEAM_STANDIN_PATH, default <LocalApplicationData>/steam-standin; created on use.
		public static string Folder
		{
			get
			{
				folder ??= Environment.GetEnvironmentVariable("STEAM_STANDIN_PATH")
					?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "steam-standin");
				Directory.CreateDirectory(folder);
				return folder;
			}
			set { folder = value; }
		}

		// Queues ScreenshotRequested_t, as the Steam overlay's screenshot key would.
		public static void RequestScreenshot() { Queue(new ScreenshotRequested_t()); }

		// Forgets handlers, queued callbacks and in-memory stats; the next Init reloads stats from Folder.
		public static void Reset()
		{
			handlers.Clear();
			queue.Clear();
			Stats.Clear();
			Achievements.Clear();
			NewAchievements.Clear();
			WarningHook = null;
		}

		internal static ulong GameID { get { return (ulong)new CGameID(SteamUtils.GetAppID()); } }
		static string StatsFile { get { return Path.Combine(Folder, "stats.txt"); } }

		internal static string Dir(string name) { return Directory.CreateDirectory(Path.Combine(Folder, name)).FullName; }

		internal static void Register(Type type, Action<object> handler)
		{
			if (!handlers.TryGetValue(type, out var list)) handlers[type] = list = new List<Action<object>>();
			list.Add(handler);
		}

		internal static void Queue(object callback) { queue.Add(callback); }

		internal static void RunCallbacks()
		{
			object[] pending = queue.ToArray();
			queue.Clear();
			foreach (object callback in pending)
				if (handlers.TryGetValue(callback.GetType(), out var list))
					foreach (var handler in list.ToArray()) handler(callback);
		}

		// stats.txt: "stat <name> <value>" and "achievement <name>" lines.
		internal static void LoadStats()
		{
			Stats.Clear();
			Achievements.Clear();
			NewAchievements.Clear();
			// Stats and achievements persist only in this folder's stats.txt, whereas Steam keeps
			// them for each user on its servers; with no file, every stat and achievement starts
			// out empty.
			if (!File.Exists(StatsFile)) return;
			foreach (string line in File.ReadAllLines(StatsFile))
			{
				string[] w = line.Split(' ');
				if (w[0] == "stat") Stats[w[1]] = int.Parse(w[2]);
				else if (w[0] == "achievement") Achievements.Add(w[1]);
			}
		}

		internal static void SaveStats()
		{
			var lines = new List<string>();
			foreach (var pair in Stats) lines.Add("stat " + pair.Key + " " + pair.Value);
			foreach (string name in Achievements) lines.Add("achievement " + name);
			File.WriteAllLines(StatsFile, lines);
		}

		internal static uint NextScreenshot(out string file)
		{
			string dir = Dir("screenshots");
			uint n = 1;
			while (File.Exists(file = Path.Combine(dir, "screenshot_" + n + ".png"))) n++;
			return n;
		}

		internal static ScreenshotHandle ScreenshotReady(uint n)
		{
			var handle = new ScreenshotHandle(n);
			Queue(new ScreenshotReady_t { m_hLocal = handle, m_eResult = EResult.k_EResultOK });
			return handle;
		}
	}
}
