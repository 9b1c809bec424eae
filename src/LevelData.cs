using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

/// <summary>
/// One level, read from its map (Resources, path "Maps/Galvovex/c&lt;chapter&gt;_&lt;level&gt;"):
/// how it is cleared, its star ranges, the AI's pace, and the cells, walls and tutorials that
/// LevelLoader puts on the board.
/// </summary>
public class LevelData {

	public string path;
	public int levelIndex;

	// "normal": take every enemy cell; "defence": hold out for missionTime
	public string clearType = "normal";
	// seconds; Timer counts hundredths
	public int missionTime;
	// min and max seconds between a cell's AI turns
	public Vector2 defaultAIDelay;

	// Range i (x <= score < y) gives i+1 stars. A normal level's score is its time in seconds, so
	// its ranges run from slowest to fastest; a defence level's is the share of seeds in percent.
	public List<Vector2> scoreGapList = new List<Vector2>();

	// after this many fails Timer moves its star times easymodeTimeCount seconds
	public int easymodeFailCount;
	public int easymodeTimeCount;

	public List<CellBasedInformation> cellList = new List<CellBasedInformation>();
	// a cell's movement by its tID; cells without one are not in it
	public Dictionary<int, MovementInformation> cellMovementList = new Dictionary<int, MovementInformation>();
	public List<WallInformation> wallList = new List<WallInformation>();
	public List<CommentInformation> commentList = new List<CommentInformation>();
	public List<TutorialInformation> tutorialList = new List<TutorialInformation>();

	public LevelData(string path, int levelIndex) {
		this.path = path;
		this.levelIndex = levelIndex;
	}

	/// <summary>
	/// The key suffix of a level's score and best time.
	/// </summary>
	public static string GetLevelSigniture(int level) {
		return "Galvovex_" + level;
	}

	/// <summary>
	/// Reads the map and gives the game scene's window (LevelData, iLevelIndex), or null when
	/// there is no map.
	/// </summary>
	public WindowData LoadLevel() {
		TextAsset asset = (TextAsset) Resources.Load(path, typeof(TextAsset));
		if(asset == null) {
			return null;
		}

		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.Load(new StringReader(asset.ToString()));
		XmlElement root = doc.DocumentElement;

		clearType = root.GetAttribute("clearType");
		missionTime = int.Parse(root.GetAttribute("missionTime"));
		defaultAIDelay = new Vector2(GetFloat(root, "aiDelayMin"), GetFloat(root, "aiDelayMax"));
		easymodeFailCount = int.Parse(root.GetAttribute("easymodeFailCount"));
		easymodeTimeCount = int.Parse(root.GetAttribute("easymodeTimeCount"));

		foreach(XmlElement e in root.GetElementsByTagName("scoreGap")) {
			scoreGapList.Add(new Vector2(GetFloat(e, "x"), GetFloat(e, "y")));
		}

		foreach(XmlElement e in root.GetElementsByTagName("cell")) {
			CellBasedInformation info = new CellBasedInformation();
			info.tID = int.Parse(e.GetAttribute("tID"));
			info.position = new Vector3(GetFloat(e, "x"), GetFloat(e, "y"), 0f);
			info.tribe = (CellBase.Tribe) System.Enum.Parse(typeof(CellBase.Tribe), e.GetAttribute("tribe"));
			info.character = (CellBase.Character) System.Enum.Parse(typeof(CellBase.Character), e.GetAttribute("character"));
			info.initSeed = int.Parse(e.GetAttribute("seed"));
			info.king = e.GetAttribute("king");
			info.aiName = e.GetAttribute("ai");
			info.eventInterval = GetFloat(e, "eventInterval");
			info.appearMsg = e.GetAttribute("appearMsg");
			cellList.Add(info);

			MovementInformation movement = GetMovement(e);
			if(movement != null) {
				cellMovementList.Add(info.tID, movement);
			}
		}

		foreach(XmlElement e in root.GetElementsByTagName("wall")) {
			WallInformation info = new WallInformation();
			info.position = new Vector3(GetFloat(e, "x"), GetFloat(e, "y"), 0f);
			info.size = new Vector2(GetFloat(e, "width"), GetFloat(e, "height"));
			info.itemtype = e.GetAttribute("itemtype");
			info.movement = GetMovement(e);
			wallList.Add(info);
		}

		foreach(XmlElement e in root.GetElementsByTagName("comment")) {
			CommentInformation info = new CommentInformation();
			info.comment = e.GetAttribute("comment");
			info.appearMsg = e.GetAttribute("appearMsg");
			info.disappearMsg = e.GetAttribute("disappearMsg");
			info.subMsg = e.GetAttribute("subMsg");
			info.pause = e.GetAttribute("pause");
			info.eventMsg = e.GetAttribute("eventMsg");
			info.endPause = e.GetAttribute("endPause");
			info.position = new Vector3(GetFloat(e, "x"), GetFloat(e, "y"), 0f);
			info.basePosition = (TutorialComment.BasePosition) System.Enum.Parse(typeof(TutorialComment.BasePosition), e.GetAttribute("basePosition"));
			info.linkurl = e.GetAttribute("linkurl");
			commentList.Add(info);
		}

		foreach(XmlElement e in root.GetElementsByTagName("tutorial")) {
			TutorialInformation info = new TutorialInformation();
			info.image = e.GetAttribute("image");
			info.appearMsg = e.GetAttribute("appearMsg");
			info.disappearMsg = e.GetAttribute("disappearMsg");
			info.subMsg = e.GetAttribute("subMsg");
			info.position = new Vector3(GetFloat(e, "x"), GetFloat(e, "y"), 0f);
			tutorialList.Add(info);
		}

		WindowData data = new WindowData("Game_Type_01");
		data.Add("LevelData", this);
		data.Add("iLevelIndex", levelIndex);
		return data;
	}

	/// <summary>
	/// The element's move child, or null when it has none.
	/// </summary>
	MovementInformation GetMovement(XmlElement e) {
		XmlNodeList moves = e.GetElementsByTagName("move");
		if(moves.Count == 0) {
			return null;
		}

		XmlElement move = (XmlElement) moves[0];
		MovementInformation info = new MovementInformation();
		info.type = (Movement.Type) System.Enum.Parse(typeof(Movement.Type), move.GetAttribute("type"));
		info.appearMsg = move.GetAttribute("msg");
		info.speed = GetFloat(move, "speed");
		info.loop = move.GetAttribute("loop") == "yes";
		foreach(XmlElement point in move.GetElementsByTagName("point")) {
			info.path.Add(new Vector3(GetFloat(point, "x"), GetFloat(point, "y"), 0f));
		}
		return info;
	}

	// maps are written with a dot whatever the device's language
	static float GetFloat(XmlElement e, string name) {
		return float.Parse(e.GetAttribute(name), CultureInfo.InvariantCulture);
	}
}
