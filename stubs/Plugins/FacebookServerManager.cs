// Stand-in for FacebookServerManager, the client of the game's social server (on the object
// tagged ServerManager). The server is not rebuilt: nothing is ever downloaded, so
// downloadingprogress stays -1, and the messages sent to it are received and recorded.
using System.Collections.Generic;
using UnityEngine;

public class FacebookServerManager : MonoBehaviour {

	public static int downloadingprogress = -1;

	public List<string> Received = new List<string>();

	void LocatePicture () {
		Received.Add("LocatePicture");
	}

	void UploadScore (int level) {
		Received.Add("UploadScore " + level);
	}

	void GetUserData (FBResult result) {
		Received.Add("GetUserData " + result.Text);
	}

	void Message (string msg) {
		Received.Add("Message " + msg);
	}
}
