// Stand-in for the Steam API binding (not Steam): ids, results, callback structs and Callback<T>.
using System.Text;

namespace Steamworks
{
	public struct AppId_t
	{
		public uint m_AppId;
		public AppId_t(uint value) { m_AppId = value; }
		public override string ToString() { return m_AppId.ToString(); }
	}

	public struct CGameID
	{
		public ulong m_GameID;
		public CGameID(AppId_t appId) { m_GameID = appId.m_AppId; }
		public static explicit operator ulong(CGameID id) { return id.m_GameID; }
		public override string ToString() { return m_GameID.ToString(); }
	}

	public struct ScreenshotHandle
	{
		public uint m_ScreenshotHandle;
		public ScreenshotHandle(uint value) { m_ScreenshotHandle = value; }
		public override string ToString() { return m_ScreenshotHandle.ToString(); }
	}

	/// <summary>
	/// Only two of Steam's result codes, with Steam's values.
	/// </summary>
	public enum EResult { k_EResultOK = 1, k_EResultInvalidParam = 8 }

	public struct UserStatsReceived_t { public ulong m_nGameID; public EResult m_eResult; }
	public struct UserStatsStored_t { public ulong m_nGameID; public EResult m_eResult; }
	public struct UserAchievementStored_t
	{
		public ulong m_nGameID;
		public string m_rgchAchievementName;
		public uint m_nCurProgress;
		public uint m_nMaxProgress;
	}
	public struct ScreenshotReady_t { public ScreenshotHandle m_hLocal; public EResult m_eResult; }
	public struct ScreenshotRequested_t { }

	public delegate void SteamAPIWarningMessageHook_t(int nSeverity, StringBuilder pchDebugText);

	// As with the binding, a Callback stops dispatching once disposed, or once collected while nothing holds it.
	public class Callback<T>
	{
		public delegate void DispatchDelegate(T param);
		readonly bool[] registered = { true };
		public Callback(DispatchDelegate func) { bool[] live = registered; SteamStandIn.Register(typeof(T), o => { if (live[0]) func((T)o); }); }
		~Callback() { Dispose(); }
		public void Dispose() { registered[0] = false; }
	}
}
