/*
 * Holds the race being played and, on a win, advances saved progress to unlock the next race.
 */
using UnityEngine;

public class MyCommon  {

	public static int playingRace;
	public static string progressKey = "GameProgress";

	public static void ARaceComplete(){
		int prg = 0;

		if (PlayerPrefs.HasKey (progressKey)) {
			prg = PlayerPrefs.GetInt(progressKey);
		}
		//unlock next
		if (playingRace >= prg) {
			prg++;
			PlayerPrefs.SetInt (progressKey, prg);
			PlayerPrefs.Save ();
		}
	}
}
