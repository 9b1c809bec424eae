// Stand-in for the Google Analytics Android plugin (GAAndroid): there is no tracker here, so every
// call is recorded in Sent, in the order sent, as name(arguments).
using System.Collections.Generic;

public class GAAndroid
{
	public static List<string> Sent = new List<string>();

	static void Record(string call)
	{
		Sent.Add(call);
	}

	public static void getVersion()
	{
		Record("getVersion()");
	}

	public static void setLogParam(bool debug, bool dryRun)
	{
		Record("setLogParam(" + debug + "," + dryRun + ")");
	}

	public static void setDispatchPeriod(int seconds)
	{
		Record("setDispatchPeriod(" + seconds + ")");
	}

	public static void setStartSession(bool start)
	{
		Record("setStartSession(" + start + ")");
	}

	public static void startTracker(params string[] trackingIds)
	{
		Record("startTracker(" + string.Join(",", trackingIds) + ")");
	}

	public static void sendView(string page)
	{
		Record("sendView(" + page + ")");
	}

	public static void sendEvent(string category, string action, string label)
	{
		Record("sendEvent(" + category + "," + action + "," + label + ")");
	}

	public static void setCustomMetric(int index, int value)
	{
		Record("setCustomMetric(" + index + "," + value + ")");
	}

	public static void setCustomDimension(int index, string value)
	{
		Record("setCustomDimension(" + index + "," + value + ")");
	}

	public static void dispatch()
	{
		Record("dispatch()");
	}
}
