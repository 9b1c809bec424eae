// Stand-in for the Facebook SDK for Unity (FB, FBResult, FacebookDelegate).
// Sign-in is not rebuilt: the player is logged out at start and stays so. Every call answers
// through its callback, synchronously: with no network (Application.internetReachability is
// NotReachable) with an error, otherwise with a plain "cancelled" result.
using System.Collections.Generic;
using UnityEngine;

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	private string text;
	private string error;

	public FBResult(string text, string error = null)
	{
		this.text = text;
		this.error = error;
	}

	public string Error { get { return error; } }
	public string Text { get { return text; } }
}

public sealed class FB
{
	private static bool isLoggedIn = false;

	public static bool IsLoggedIn { get { return isLoggedIn; } }

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		Answer(callback);
	}

	public static void Logout()
	{
		isLoggedIn = false;
	}

	public static void Feed(
		string toId = "",
		string link = "",
		string linkName = "",
		string linkCaption = "",
		string linkDescription = "",
		string picture = "",
		string mediaSource = "",
		string actionName = "",
		string actionLink = "",
		string reference = "",
		Dictionary<string, string[]> properties = null,
		FacebookDelegate callback = null)
	{
		Answer(callback);
	}

	public static void AppRequest(
		string message,
		string[] to = null,
		string filters = "",
		string[] excludeIds = null,
		int? maxRecipients = null,
		string data = "",
		string title = "",
		FacebookDelegate callback = null)
	{
		Answer(callback);
	}

	private static void Answer(FacebookDelegate callback)
	{
		if (callback == null)
			return;
		if (Application.internetReachability == NetworkReachability.NotReachable)
			callback(new FBResult("", "Network is not reachable"));
		else
			callback(new FBResult("{\"cancelled\":\"true\"}"));
	}
}
