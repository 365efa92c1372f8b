using System;
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;

public class AchievementEngine {

	private static Hashtable localAchievementList = new Hashtable();

	private static Hashtable remoteAchievementList = new Hashtable();

	public static void Start() {
		if (Device.GetIsAmazon()) {
			Social.Active = GameCircleSocial.Instance;
		}

		if (Device.GetIsGoogle()) {
			GooglePlayGames.PlayGamesPlatform.Activate();
		}

		Social.localUser.Authenticate(ProcessAuthentication);
	}

	public static void Clear() {
		localAchievementList.Clear();

		if (!Application.isEditor) {
			UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
		}
	}

	public static void Add(string id) {
		if (id == null) { return; }

		// Record the local achievement
		if (!localAchievementList.ContainsKey(id)) {
			localAchievementList.Add(id, 0);
		}

		// Record local achievement remotely
		if (!remoteAchievementList.ContainsKey(id) && Social.localUser.authenticated) {
			if (!Application.isEditor) {
				string achievementID = GetRemoteAchievementID(id);
				if (achievementID != null) {
					Social.ReportProgress(achievementID, 100.0, ProcessAdd);
				}
			}
		}
	}

	private static void ProcessAuthentication(bool result) {
		if (result) {
			UnityEngine.Social.LoadAchievements(ProcessLoadAchievements);
		}
	}

	// Populate remoteAchievementList with remote achievements
	private static void ProcessLoadAchievements(UnityEngine.SocialPlatforms.IAchievement[] achievements) {
		remoteAchievementList.Clear();
		foreach (IAchievement remoteAchievement in achievements) {
			if (remoteAchievement.completed && !remoteAchievementList.ContainsKey(remoteAchievement.id)) {
				remoteAchievementList.Add(remoteAchievement.id, 0);
			}
		}
		SynchronizeAchievements();
	}

	private static void ProcessAdd(bool result) {
		// Dummy method to satisfy callback
	}

	public static void OnSaveData() {
		// Save all our achievement cache IDs to the game
		ByteStream stream = new ByteStream();

		stream.WriteInt(localAchievementList.Count);

		foreach (string localID in localAchievementList.Keys) {
			stream.WriteString(localID);
		}

		Game.SetObjectData("_Achievements", stream.ToArray());
	}

	public static void OnLoadData() {
		int version;
		byte[] buffer;
		if (Game.GetObjectData(null, "_Achievements", out version, out buffer)) {
			ByteStream stream = new ByteStream(buffer);

			int count = stream.ReadInt();
			for (int i = 0; i < count; i++) {
				string localID = stream.ReadString();
				Add(localID);
			}
		}
		SynchronizeAchievements();
	}

	// Post any missing achievements to the remote service
	private static void SynchronizeAchievements() {
		if (Social.localUser.authenticated) {
			foreach (string localID in localAchievementList.Keys) {
				string remoteID = GetRemoteAchievementID(localID);
				if (remoteID != null) {
					if (!remoteAchievementList.ContainsKey(remoteID)) {
						Add(localID);
					}
				}
			}
		}
	}

	// Translate ID to remote service ID
	private static string GetRemoteAchievementID(string localID) {
		if (Device.GetIsGoogle()) {
			return GetGooglePlayAchievementID(localID);
		} else {
			return localID;
		}
	}

	private static string GetGooglePlayAchievementID(string localID) {
		if (localID == "AC100") {	// There once was a scavenger from Fahnstock...
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_AC100";
		} else if (localID == "AC101") {	// Totally set for life
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_AC101";
		} else if (localID == "AC102") {	// Master at Arms
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_AC102";
		} else if (localID == "AC103") { // Let the half-troll battles begin!
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_AC103";
		} else if (localID == "AC104") {	// Memory Lane
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_AC104";
		} else if (localID == "AC105") {	// Bring the rain!
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_AC105";
		} else if (localID == "AC106") { // Explorationist
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_AC106";
		} else if (localID == "AC107") {	// Thumper Punjab
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_AC107";
		} else if (localID == "AC109") { // Family Matters
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_AC109";
		} else if (localID == "AC110") {	// My how you’ve grown!
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_AC110";
		} else if (localID == "MQ302") {	// The Journey’s End
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_MQ302";
		} else if (localID == "SQ001") {	// Bad Apples
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_SQ001";
		} else if (localID == "SQ002") { // Fahnstock Keepsakes
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_SQ002";
		} else if (localID == "SQ003") {	// The Wayward Guide
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_SQ003";
		} else if (localID == "SQ004") {	// Bullyville
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_SQ004";
		} else if (localID == "SQ005") {	// An Imposing Collector
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_SQ005";
		} else if (localID == "SQ006") { // Big Trouble in Little Wanstock
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_SQ006";
		} else if (localID == "SQ007") {	// Wendar’s Treasure
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_SQ007";
		} else if (localID == "SQ008") { // Dolar for Delgar
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_SQ008";
		} else if (localID == "SQ011") {	// Night of the Long Knives
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_SQ011";
		} else if (localID == "SQ012") {	// Compensation
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_SQ012";
		} else if (localID == "SQ013") {	// Love and War and Love
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_SQ013";
		} else if (localID == "SQ014") {	// The Perilous Grand Pricksips
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_SQ014";
		} else if (localID == "SQ015") {	// Tuk of Skal
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_SQ015";
		} else if (localID == "SQ016") {	// Buck’s Bar
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_SQ016";
		} else if (localID == "SQ017") {	// The End of Argent
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_SQ017";
		} else if (localID == "SQ018") {	// The Lost Seed
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_SQ018";
		} else if (localID == "SQ019") {	// The Siren’s Keepsake
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_SQ019";
		} else if (localID == "SQ020") {	// The Freedom Society of Guardians…and Cats
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_SQ020";
		} else if (localID == "SQ021") {	// An Adventurer’s Guide to the Jewels of Legend
			return "GOOGLE_PLAY_ACHIEVEMENT_ID_SQ021";
		}
		return null;
	}

}
