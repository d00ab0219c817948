using UnityEngine;

/// <summary>
/// Plays a full-screen movie, skippable by a touch or not.
/// </summary>
[System.Serializable]
public class MovieUtils : MonoBehaviour {

	public static void Play(string movieFile, bool skippable) {
		iPhoneUtils.PlayMovie(movieFile, new Color(0, 0, 0, 1),
			skippable ? iPhoneMovieControlMode.CancelOnInput : iPhoneMovieControlMode.Hidden);
	}
}
