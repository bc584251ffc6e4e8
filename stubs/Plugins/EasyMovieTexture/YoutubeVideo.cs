// Stand-in for the YoutubeVideo resolver component (turns a YouTube link into a playable stream URL): there is no
// network here. GetYoutubeID really extracts the id from a link; the Request methods print what was asked and
// answer the video's watch URL built from the id.
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class YoutubeVideo : MonoBehaviour
{
	// youtu.be/ID, youtube.com/watch?v=ID (v anywhere in the query), /embed/ID, /v/ID, /shorts/ID, or a bare 11-character id.
	private static readonly Regex IdPattern = new Regex(
		@"(?:youtu\.be/|youtube(?:-nocookie)?\.com/(?:.*[?&]v=|embed/|v/|shorts/))([A-Za-z0-9_-]{11})|^([A-Za-z0-9_-]{11})$");

	public string GetYoutubeID(string url)
	{
		if (string.IsNullOrEmpty(url))
		{
			return null;
		}
		Match match = IdPattern.Match(url.Trim());
		if (!match.Success)
		{
			return null;
		}
		return match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Value;
	}

	public string RequestStreamVideo(string videoID)
	{
		Debug.Log("[YoutubeVideo] RequestStreamVideo " + videoID);
		return "https://www.youtube.com/watch?v=" + videoID;
	}

	public string RequestVideo(string videoID, int videoQuality)
	{
		Debug.Log("[YoutubeVideo] RequestVideo " + videoID + " " + videoQuality + "p");
		return "https://www.youtube.com/watch?v=" + videoID;
	}
}
