// Stand-in for the Steam API binding (not Steam): the static API classes, working on this machine.
using System;
using System.IO;

namespace Steamworks
{
	public static class SteamAPI
	{
		/// <summary>
		/// Never asks for a relaunch; Steam returns true when the game must be restarted through
		/// its client.
		/// </summary>
		public static bool RestartAppIfNecessary(AppId_t unOwnAppID) { return false; }
		public static bool Init() { SteamStandIn.LoadStats(); return true; }
		public static void Shutdown() { }
		public static void RunCallbacks() { SteamStandIn.RunCallbacks(); }
	}

	public static class SteamClient
	{
		public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction) { SteamStandIn.WarningHook = pFunction; }
	}

	public static class SteamUtils
	{
		public static AppId_t GetAppID()
		{
			return new AppId_t(File.Exists("steam_appid.txt") ? uint.Parse(File.ReadAllText("steam_appid.txt").Trim()) : 0);
		}
	}

	public static class SteamUserStats
	{
		public static bool RequestCurrentStats()
		{
			SteamStandIn.Queue(new UserStatsReceived_t { m_nGameID = SteamStandIn.GameID, m_eResult = EResult.k_EResultOK });
			return true;
		}

		public static bool GetStat(string pchName, out int pData)
		{
			// An unknown name gives 0 and true here; Steam returns false.
			SteamStandIn.Stats.TryGetValue(pchName, out pData);
			return true;
		}

		public static bool SetStat(string pchName, int nData) { SteamStandIn.Stats[pchName] = nData; return true; }

		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = SteamStandIn.Achievements.Contains(pchName);
			return true;
		}

		public static bool SetAchievement(string pchName)
		{
			if (SteamStandIn.Achievements.Add(pchName)) SteamStandIn.NewAchievements.Add(pchName);
			return true;
		}

		public static bool StoreStats()
		{
			SteamStandIn.SaveStats();
			SteamStandIn.Queue(new UserStatsStored_t { m_nGameID = SteamStandIn.GameID, m_eResult = EResult.k_EResultOK });
			foreach (string name in SteamStandIn.NewAchievements)
				SteamStandIn.Queue(new UserAchievementStored_t { m_nGameID = SteamStandIn.GameID, m_rgchAchievementName = name });
			SteamStandIn.NewAchievements.Clear();
			return true;
		}

		public static bool IndicateAchievementProgress(string pchName, uint nCurProgress, uint nMaxProgress)
		{
			SteamStandIn.Queue(new UserAchievementStored_t { m_nGameID = SteamStandIn.GameID, m_rgchAchievementName = pchName, m_nCurProgress = nCurProgress, m_nMaxProgress = nMaxProgress });
			return true;
		}
	}

	public static class SteamRemoteStorage
	{
		static string PathOf(string name) { return Path.Combine(SteamStandIn.Dir("remote"), name); }

		public static bool FileExists(string pchFile) { return File.Exists(PathOf(pchFile)); }

		public static int FileRead(string pchFile, byte[] pvData, int cubDataToRead)
		{
			// A missing file throws here; Steam's FileRead returns 0.
			byte[] data = File.ReadAllBytes(PathOf(pchFile));
			int n = Math.Min(data.Length, cubDataToRead);
			Array.Copy(data, pvData, n);
			return n;
		}

		public static bool FileWrite(string pchFile, byte[] pvData, int cubData)
		{
			File.WriteAllBytes(PathOf(pchFile), pvData.AsSpan(0, cubData).ToArray());
			return true;
		}
	}

	public static class SteamScreenshots
	{
		public static ScreenshotHandle WriteScreenshot(byte[] pubRGB, uint cubRGB, int nWidth, int nHeight)
		{
			uint n = SteamStandIn.NextScreenshot(out string file);
			File.WriteAllBytes(file, pubRGB.AsSpan(0, (int)cubRGB).ToArray());
			return SteamStandIn.ScreenshotReady(n);
		}

		public static ScreenshotHandle AddScreenshotToLibrary(string pchFilename, string pchThumbnailFilename, int nWidth, int nHeight)
		{
			uint n = SteamStandIn.NextScreenshot(out string file);
			File.Copy(pchFilename, file);
			return SteamStandIn.ScreenshotReady(n);
		}
	}
}
