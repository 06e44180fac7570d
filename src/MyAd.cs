/*
 * Cross-promotion panel that, each time it is enabled, shows the next icon and description from a
 * fixed list and remembers the store link for that entry, so the pick button opens it. The index
 * to show is kept in player prefs and advances by one per display, wrapping back to the start.
 * Descriptions, icons and links are matched by index, so all three lists must stay the same length
 * and order.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyAd : MonoBehaviour {

	public Image theIcon;
	public Text txtDes;
	private string[] gDes = { "A collection of game for Bangtan Boys, with 10 games in 1", 
		"Best game for Kpop fan with favorite idols, update songs, 12 mini games", 
		"Kpop Idols Rescue\nJoin the Kpop Avengers to rescue our idols",
		"Running Man Stress Race\nI'm a fan of Running Man show :)",
		"SNSD game\nEach member challenge you a game ( OT12 )",
		"An OT12 game for EXO. A journey to save the Tree Of Life",
		"A collection of mini games for BTOB!"};
	public Sprite[] gIcon;		// one per description
	private string[] gLink;		// have to be in order
	private string theKey = "AdGameShow";
	private string[] linkAndroid, linkiOS;
	private string currentGame;
	private int showGame;

	void Awake () {
		linkAndroid = new string[]{ "https://play.google.com/store/apps/details?id=com.syromex.bangtan",
			"https://play.google.com/store/apps/details?id=vn.syromex.bestkpopever",
			"https://play.google.com/store/apps/details?id=com.syromex.kpoprescue",
			"https://play.google.com/store/apps/details?id=com.kidding.runningman",
			"https://play.google.com/store/apps/details?id=com.syromex.snsd",
			"https://play.google.com/store/apps/details?id=com.syromex.exogame",
			"https://play.google.com/store/apps/details?id=com.syromex.btob"};

		linkiOS = new string[]{"https://itunes.apple.com/us/app/id1080889409",
			"https://itunes.apple.com/us/app/kpop-music-game/id944222617",
			"https://itunes.apple.com/us/app/kpop-idols-rescue/id1007534887",
			"https://itunes.apple.com/us/app/running-man-stress-race/id953075761",
			"https://itunes.apple.com/us/app/a-game-for-girls-generation/id993185259",
			"https://itunes.apple.com/us/app/exo-tree-of-life-game/id939491904",
			"https://itunes.apple.com/us/app/id1088741200"};

		// Links are chosen only on Android or iPhone; elsewhere gLink stays unset and is not
		// indexed.
		if (Application.platform == RuntimePlatform.Android) {
			gLink = linkAndroid;
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			gLink = linkiOS;
		}
	}

	void OnEnable () {
		if (PlayerPrefs.HasKey (theKey)) {
			showGame = PlayerPrefs.GetInt(theKey);
		}
		// past the last game, start over from the first
		if (showGame >= gDes.Length) {
			showGame = 0;
		}

		// E.g. with seven descriptions and a stored 7, the index wraps to 0, entry 0 is shown and
		// 1 is saved for next time.
		theIcon.sprite = gIcon [showGame];
		txtDes.text = gDes [showGame];
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			currentGame = gLink [showGame];
		}
		// increase the key
		showGame++;
		PlayerPrefs.SetInt (theKey, showGame);
	}

	/// <summary>
	/// Opens the link captured by the most recent OnEnable.
	/// </summary>
	public void pickMe(){
		Application.OpenURL (currentGame);
	}
}
