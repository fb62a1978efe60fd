/*
 * Keeps one persistent clock object whose static time value other code reads through
 * CurrentDateTime or Now. The value is set by GetNistTime when the object starts and again when
 * the application resumes. Between those refreshes, a coroutine adds one second for each real
 * second. gotDateTime records whether the last refresh succeeded. GetNistTime returns the device's
 * local DateTime.Now and always reports success.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Net.Sockets;

public class UnbiasedTime : MonoBehaviour
{
	private static DateTime currentTime;
	public static UnbiasedTime Instance { get; private set; }
	public static bool gotDateTime { get; private set; }
	public static DateTime CurrentDateTime { get { return currentTime; } }
	public DateTime Now { get { return currentTime; } }

	private static string[] timerServerArray = new string[]{
		"time-a.nist.gov",
		"time-b.nist.gov",
		"time-a.timefreq.bldrdoc.gov",
		"time-b.timefreq.bldrdoc.gov",
		"time-c.timefreq.bldrdoc.gov",
		"utcnist.colorado.edu",
		"time.nist.gov",
		"time-nw.nist.gov",
		"nist1.symmetricom.com",
		"nist1-dc.glassey.com",
		"nist1-ny.glassey.com",
		"nist1-sj.glassey.com",
		"nist1.aol-ca.truetime.com",
		"nist1.aol-va.truetime.com",
	};

	private void Awake ()
	{
		// A later duplicate destroys its own GameObject and returns before it can replace
		// Instance, so the first instance survives.
		if (Instance != null && Instance != this) {
			Destroy (this.gameObject);
			return;
		}

		Instance = this;
		DontDestroyOnLoad (this.gameObject);
	}

	void Start ()
	{
		StartCoroutine (TimeCor ());
	}

	IEnumerator TimeCor ()
	{
		UpdateTime ();
		while (true) {
			// WaitForSecondsRealtime ignores Time.timeScale, so the clock still advances while the
			// game is slowed or paused.
			yield return new WaitForSecondsRealtime (1);
			currentTime = currentTime.AddSeconds (1d);
		}
	}

	public void UpdateTime ()
	{
		gotDateTime = GetNistTime(out currentTime);
	}
		
	public void OnApplicationPause (bool pause)
	{
		// Coroutines do not tick while the application is suspended, so resuming resyncs the
		// clock.
		if (!pause) {
			UpdateTime ();
		}
	}

	public static bool GetUTCInternetTime(out DateTime dateTime)
	{
		dateTime = DateTime.MinValue;
		string reply = string.Empty;
		// Hosts are tried in order on port 13, and an exception moves on to the next host.
		for (int i = 0; i < timerServerArray.Length; ++i) {
			try {
				// Both are disposed when the try block is left, also when the read throws.
				using TcpClient client = new TcpClient (timerServerArray [i], 13);
				NetworkStream netstream = client.GetStream ();
				using StreamReader reader = new StreamReader (netstream);
				reply = reader.ReadToEnd ();
				reader.Close ();

				// The fields are read at fixed offsets, so any reply without "UTC(NIST)" at offset
				// 38 is skipped.
				if (reply.Length > 47 && reply.Substring (38, 9).Equals ("UTC(NIST)")) {

					int modifiedJulianDay = int.Parse (reply.Substring (1, 5));
					int year = int.Parse (reply.Substring (7, 2));
					int month = int.Parse (reply.Substring (10, 2));
					int day = int.Parse (reply.Substring (13, 2));
					int hour = int.Parse (reply.Substring (16, 2));
					int minute = int.Parse (reply.Substring (19, 2));
					int second = int.Parse (reply.Substring (22, 2));
					// The two-digit year is widened by the first field: with 23 and a value above
					// 51544, the year becomes 2023.
					year = modifiedJulianDay <= 51544 ? 1999 + year : 2000 + year;

					dateTime = new DateTime(year, month, day, hour, minute, second).ToLocalTime();
					Debug.Log ("Got time from: " + timerServerArray [i]);
					return true;
				}
			} catch(Exception) {

			}
		}
		// Reached only when no host gave an accepted reply, so dateTime is still MinValue and this
		// returns false.
		return dateTime != DateTime.MinValue;
	}

    public static bool GetNistTime(out DateTime dateTime)
    {
        dateTime = DateTime.Now;
        return true;
    }
}
