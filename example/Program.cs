// The host: a short console program that does the engine's part for the game's scripts. It builds
// the scene and the prefabs (only the children and components that the scripts look up), then reads
// commands, one a line, from standard input. Arguments: the screen's width and height.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using MyLibrary.MyDataType;

public static class Host {
	public static void Main(string[] args) {
		// Exactly two arguments are parsed as width and height; any other count gives 640 by 960.
		// A non-number throws here, before the command loop, so nothing catches it.
		buildScene(args.Length == 2 ? int.Parse(args[0]) : 640, args.Length == 2 ? int.Parse(args[1]) : 960);
		string strLine;
		// ReadLine gives null at the end of input, which ends the program.
		while ((strLine = Console.ReadLine()) != null) {
			try {
				run(strLine);
			} catch (Exception e) {
				// A failing command prints its message and the loop goes on with the next line.
				// Exceptions from script methods reach here with their own type and message, since
				// EngineHost.call rethrows the inner exception.
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	/// <summary>
	/// The scene as the game's scene holds it: the Manager, the panels and the objects GameMng's
	/// fields point at; the prefabs and blank placeholder sounds as Resources assets.
	/// </summary>
	public static void buildScene(int iWidth, int iHeight) {
		// reset clears the scene, pending destroys, starts, coroutines and PlayerPrefs. Resources
		// registrations survive it; registering a path again replaces the old asset.
		EngineHost.reset();
		// Set before the first frame, because GameMng.Start reads Screen to pick the Scalable
		// direction and width size.
		Screen.width = iWidth;
		Screen.height = iHeight;
		foreach (string strSound in "BGM1 BGM4 BGM5 BGM5_a BGM7 BGM8 BGM10 ED3BGM rain thunder button book cancel coin coin_fall coin_get".Split(' ')) {
			Resources.register("Sounds/" + strSound, new AudioClip { name = strSound });
		}
		// Must follow the sound registration: prefabs such as StoryOp's rainBGM load their clips
		// from Resources while they are built. Loading an unregistered sound with no matching file
		// gives null and leaves the clip empty.
		registerPrefabs();

		// add returns the GameObject, so components chain. playOnAwake is off so the music source
		// stays silent until GameMng.setBgm plays it.
		GameObject goManager = node(null, "Manager").add<AudioSource>(a => a.playOnAwake = false).add<PPMng>();
		// BtnMng finds the manager with FindWithTag, which only sees active objects in the scene.
		goManager.tag = "Manager";
		GameMng gcGm = goManager.AddComponent<GameMng>();
		gcGm.goPanel2 = node(null, "Panel2");
		gcGm.goPanel5 = node(null, "Panel5");
		gcGm.goCoinParticle = node(null, "CoinParticle", false).add<ParticleSystem>().add<Renderer>();
		// The level-up text reader sends clickTextLvUp to itself and its parents when tapped.
		gcGm.goLvUpText = textReader(gcGm.goPanel2, "LvUpText", "clickTextLvUp");
		gcGm.goLvUpText.tag = "LvUpText";
		gcGm.goAllNoneActiveHalf = node(gcGm.goPanel2, "AllNoneActiveHalf", false).add<UISprite>(s => s.color = new Color(0, 0, 0, 0.5f));
		gcGm.goStoryBall = node(gcGm.goPanel2, "StoryBall").add<UISprite>(s => s.spriteName = "StoryBall");
		gcGm.goIcons = node(gcGm.goPanel2, "Icons");
		// The child must be named "Coin" for changeIconScale("Coin"). The tween starts disabled;
		// ResetToBeginning sets the scale to 1.3 and PlayForward shrinks it to 1 over 0.3 s.
		node(gcGm.goIcons, "Coin").add<UISprite>(s => s.spriteName = "icon_coin")
			.add<TweenScale>(t => { t.from = new Vector3(1.3f, 1.3f, 1); t.duration = 0.3f; t.enabled = false; });
		gcGm.goHelpArrow = node(gcGm.goPanel2, "HelpArrow");
		node(gcGm.goHelpArrow, "Arrow1", false).add<UISprite>(s => s.spriteName = "arrow");
		gcGm.goMainMenu = node(gcGm.goPanel2, "MainMenu", false);
		gcGm.goGallery = node(gcGm.goPanel2, "Gallery", false);
		// closeStoryItemPopUp with a third argument "Page1" activates this child.
		node(gcGm.goGallery, "Page1", false);
		GameObject goWall = node(null, "Wall").add<BoxCollider>();
		goWall.tag = "Wall";

		// Only the roots are loaded, because load walks each tree. Prefabs are never loaded, so
		// they stay assets: find and FindWithTag skip them, and their Awake never runs.
		foreach (GameObject go in new[] { goManager, gcGm.goPanel2, gcGm.goPanel5, gcGm.goCoinParticle, goWall }) {
			EngineHost.load(go);
		}
		// A zero-length frame runs the Start methods queued by the loads, such as GameMng.Start
		// reading the CSV tables, before the first command.
		EngineHost.step(0f);
	}

	static void registerPrefabs() {
		// The tween is enabled with to left at 1, so an instance fades in from alpha 0.
		prefab(node(null, "Fade").add<UISprite>().add<TweenAlpha>(t => t.from = 0f));
		prefab(node(null, "FadeInOut").add<UISprite>().add<TweenAlpha>(t => t.from = 0f));
		prefab(node(null, "Help").add<UILabel>(l => l.text = "Help"));

		GameObject goOp = node(null, "StoryOp").add<StoryOp>();
		// Images is inactive and holds Img1.
		node(node(goOp, "Images", false), "Img1").add<UISprite>().add<TweenAlpha>(t => t.enabled = false);
		node(goOp, "TextLabel", false).add<UILabel>();
		// A PopUp target sends nextText upwards, so it reaches the StoryOp component on the
		// parent.
		button(goOp, "NextBtn", EnumBtnTarget.PopUp, "nextText");
		node(goOp, "rainBGM", false).add<AudioSource>(a => { a.clip = (AudioClip)Resources.Load("Sounds/rain"); a.loop = true; });
		prefab(goOp);

		GameObject goLv = node(null, "StoryLv01_01").add<StoryLv01_01>();
		goLv.tag = "Story";
		// Sends closeStoryItemPopUp(["Story"]) to the manager, which destroys every active object
		// tagged Story, this pop-up included.
		button(goLv, "Close", EnumBtnTarget.Manager, "closeStoryItemPopUp", "Story");
		button(goLv, "Next", EnumBtnTarget.PopUp, "nextStory").add<UISprite>(s => s.spriteName = "Button_Next");
		node(node(goLv, "TextBox"), "Text").add<UILabel>();
		prefab(goLv);

		GameObject goText = textReader(null, "StoryLvText", "clickText");
		goText.tag = "Story";
		button(goText, "Close", EnumBtnTarget.Manager, "closeStoryItemPopUp", "Story");
		prefab(goText);

		// The fields are set on the prefab asset. Instantiate later points them at the copy's own
		// children.
		StoryPreED gcPre = ending<StoryPreED>("StoryPreED");
		gcPre.goWhite = white(gcPre.gameObject);
		gcPre.goChoiceBtn = node(gcPre.gameObject, "ChoiceBtn");
		StoryED1 gcED1 = ending<StoryED1>("StoryED1");
		gcED1.goWhite = white(gcED1.gameObject);
		gcED1.goED1Last = node(gcED1.gameObject, "ED1Last").add<UISprite>(s => s.spriteName = "ED1Last");
		gcED1.goCancelBtn = button(gcED1.gameObject, "CancelBtn", EnumBtnTarget.PopUp, "closeThisObj");
		StoryED2 gcED2 = ending<StoryED2>("StoryED2");
		gcED2.gameObject.AddComponent<UISprite>();
		gcED2.goWhite = white(gcED2.gameObject);
		gcED2.goED2Last = node(gcED2.gameObject, "ED2Last").add<UISprite>(s => s.spriteName = "ED2Last");
		gcED2.goCancelBtn = button(gcED2.gameObject, "CancelBtn", EnumBtnTarget.PopUp, "closeThisObj");
		StoryED3 gcED3 = ending<StoryED3>("StoryED3");
		gcED3.goWhite = white(gcED3.gameObject);
		gcED3.goED3Last = node(gcED3.gameObject, "ED3Last").add<UISprite>(s => s.spriteName = "ED3Last");
		gcED3.goCancelBtn = button(gcED3.gameObject, "CancelBtn", EnumBtnTarget.PopUp, "closeThisObj");
		gcED3.goStoryED3BGM = node(gcED3.gameObject, "ED3BGM", false).add<AudioSource>(a => { a.clip = (AudioClip)Resources.Load("Sounds/ED3BGM"); a.loop = true; });
		// Each button opens StoryED1, StoryED2 or StoryED3 through GameMng.openPopUp, which takes
		// the prefab name from the first argument.
		for (int i = 1; i <= 3; i++) {
			button(gcPre.goChoiceBtn, "ED" + i, EnumBtnTarget.Manager, "openPopUp", "StoryED" + i);
		}

		prefab(node(null, "Money").add<UISprite>(s => s.spriteName = "coin").add<AudioSource>(a => a.playOnAwake = false)
			.add<Rigidbody>().add<BoxCollider>().add<Money>());
		prefab(node(null, "Trump").add<UISprite>(s => s.spriteName = "trump").add<UISpriteAnimation>()
			.add<TweenPosition>().add<TweenAlpha>(t => t.enabled = false).add<Trump>());
		prefab(node(null, "Smog").add<UISprite>(s => s.spriteName = "smog").add<TweenPosition>(t => t.enabled = false).add<SmogScroll>());
		GameObject goSocial = node(null, "PopUpSocial").add<PopUpSocial>();
		button(goSocial, "Close", EnumBtnTarget.PopUp, "closeThisObj");
		prefab(goSocial);
	}

	/// <summary>
	/// An ending's pop-up with Next, Text and Img, tagged as closeStoryItemPopUp finds it.
	/// </summary>
	static T ending<T>(string strName) where T : StoryED, new() {
		GameObject go = node(null, strName);
		// Matches EnumObjName.EDStory, the tag that resetGameData closes.
		go.tag = "EDStory";
		button(go, "Next", EnumBtnTarget.PopUp, "nextText").add<UISprite>(s => s.spriteName = "button_next")
			.add<TweenScale>(t => { t.to = new Vector3(1.2f, 1.2f, 1); t.duration = 0.8f; t.enabled = false; });
		node(go, "Text").add<UILabel>().add<TweenAlpha>(t => t.enabled = false);
		node(go, "Img").add<UISprite>().add<TweenAlpha>(t => t.enabled = false);
		// Registration keeps the reference, so the component added on the next line is still on
		// the registered prefab.
		prefab(go);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The white flash of lightning, with its thunder.
	/// </summary>
	static GameObject white(GameObject goParent) {
		// Inactive and disabled until a script uses it; the alpha tween runs from the default 1
		// down to 0 in 0.3 s.
		return node(goParent, "White", false).add<UISprite>()
			.add<TweenAlpha>(t => { t.to = 0f; t.duration = 0.3f; t.enabled = false; })
			.add<AudioSource>(a => { a.clip = (AudioClip)Resources.Load("Sounds/thunder"); a.playOnAwake = false; });
	}

	/// <summary>
	/// A text reader: TextChange with its label, tapped as a whole to send strFuncName to itself.
	/// </summary>
	static GameObject textReader(GameObject goParent, string strName, string strFuncName) {
		GameObject go = button(goParent, strName, EnumBtnTarget.PopUp, strFuncName);
		// add returns the Label object, so AddComponent there yields its UILabel for TextChange.
		UILabel uilText = node(go, "Label").add<TypewriterEffect>().AddComponent<UILabel>();
		go.AddComponent<TextChange>().uilObj = uilText;
		return go;
	}

	static void prefab(GameObject go) {
		// Keyed as "Prefabs/" plus the object's name, which matches strGameResPath plus the name
		// given to open or openPopUp.
		Resources.register("Prefabs/" + go.name, go);
	}

	static GameObject node(GameObject goParent, string strName, bool bActive = true) {
		GameObject go = new GameObject(strName);
		// Objects built here are outside the scene, so SetActive wakes nothing yet.
		if (goParent != null) go.transform.parent = goParent.transform;
		go.SetActive(bActive);
		return go;
	}

	static GameObject add<T>(this GameObject go, Action<T> setup = null) where T : Component, new() {
		T c = go.AddComponent<T>();
		// setup runs after AddComponent. For these unloaded objects that is before any Awake,
		// which only runs on EngineHost.load.
		if (setup != null) setup(c);
		return go;
	}

	/// <summary>
	/// With no extra arguments strArrArg is an empty array, so BtnMng sends the message without
	/// arguments. The BoxCollider is what lets UICamera.touch reach it.
	/// </summary>
	static GameObject button(GameObject goParent, string strName, EnumBtnTarget target, string strFuncName, params string[] strArrArg) {
		return node(goParent, strName).add<BoxCollider>().add<BtnMng>(b => {
			b.BtnTarget = target;
			b.strFuncName = strFuncName;
			b.strArrArg = strArrArg;
		});
	}

	/// <summary>
	/// The scene object at the path: its name, or the end of its path from the root ("A/B").
	/// </summary>
	public static GameObject find(string strPath) {
		foreach (GameObject go in EngineHost.objects) {
			string strFull = pathOf(go);
			// The first match in scene entry order wins. "LvUpText/Label" matches
			// "Panel2/LvUpText/Label", while a bare "Label" matches whichever Label entered first.
			// Copies are named "X(Clone)".
			if (strFull == strPath || strFull.EndsWith("/" + strPath)) return go;
		}
		return null;
	}

	static string pathOf(GameObject go) {
		return go.transform.parent == null ? go.name : pathOf(go.transform.parent.gameObject) + "/" + go.name;
	}

	static GameObject need(string strPath) {
		GameObject go = find(strPath);
		if (go == null) throw new ArgumentException("no object " + strPath);
		return go;
	}

	/// <summary>
	/// One command: open, tap, send, collide, set, adjust, wait or show.
	/// </summary>
	public static void run(string strLine) {
		// At most five words, so the fifth keeps its spaces: "set Text UILabel text Hello there"
		// sets the text to "Hello there".
		string[] strArrWord = strLine.Trim().Split(new[] { ' ' }, 5, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and "#" comments run no frame.
		if (strArrWord.Length == 0 || strArrWord[0].StartsWith("#")) return;
		switch (strArrWord[0]) {
		case "open":
			// The copy stays at the scene root; unlike openPopUp, it is not parented under panel
			// 5.
			MyLibrary.MyMethod.setInstantiate(need("Manager").GetComponent<GameMng>().strGameResPath + strArrWord[1]);
			break;
		case "tap":
			if (!UICamera.touch(need(strArrWord[1]))) Console.WriteLine("(the tap reaches nothing)");
			break;
		case "send":
			// A fourth word is passed as one string. Receivers are matched by parameter count
			// only.
			if (strArrWord.Length > 3) need(strArrWord[1]).SendMessage(strArrWord[2], strArrWord[3]);
			else need(strArrWord[1]).SendMessage(strArrWord[2]);
			break;
		case "collide":
			// The Collision carries only the other object.
			need(strArrWord[1]).SendMessage("OnCollisionEnter", new Collision { gameObject = need(strArrWord[2]) });
			break;
		case "set":
			// The component is matched by its simple type name. A missing one gives null, and the
			// next line then throws.
			Component c = need(strArrWord[1]).GetComponent(strArrWord[2]);
			// GetField without flags finds public fields only.
			System.Reflection.FieldInfo fi = c.GetType().GetField(strArrWord[3]);
			// A string[] field takes a comma list, an enum takes a member name, and any other type
			// is converted with the invariant culture, so "0.5" becomes 0.5f.
			fi.SetValue(c, fi.FieldType == typeof(string[]) ? strArrWord[4].Split(',')
				: fi.FieldType.IsEnum ? Enum.Parse(fi.FieldType, strArrWord[4])
				: Convert.ChangeType(strArrWord[4], fi.FieldType, CultureInfo.InvariantCulture));
			break;
		case "adjust":
			MyNgui.Scalable.execAdjustPos(need(strArrWord[1]), strArrWord[2]);
			break;
		case "wait":
			// wait steps the time itself and returns, so the zero-length frame at the end is
			// skipped.
			EngineHost.step(float.Parse(strArrWord[1], CultureInfo.InvariantCulture));
			return;
		case "show":
			foreach (GameObject go in EngineHost.objects) {
				if (go.transform.parent == null) show(go, 0);
			}
			break;
		default:
			// Unknown commands print the usage and run no frame.
			Console.WriteLine("commands: open NAME, tap PATH, send PATH METHOD [ARG], collide PATH OTHER, set PATH COMPONENT FIELD VALUE, adjust PATH TYPE, wait SECONDS, show");
			return;
		}
		// The zero-length frame runs the Start of components woken by the command, any due
		// destroys, and coroutines whose wait is over and that did not start in this frame.
		EngineHost.step(0f);
	}

	/// <summary>
	/// An active object and its active children, one a line: sprite, text, position, alpha,
	/// collider and sound.
	/// </summary>
	static void show(GameObject go, int iDepth) {
		// An inactive object hides its whole subtree.
		if (!go.activeSelf) return;
		StringBuilder sb = new StringBuilder(new string(' ', iDepth * 2) + go.name);
		UISprite uis = go.GetComponent<UISprite>();
		UILabel uil = go.GetComponent<UILabel>();
		UIWidget uiw = go.GetComponent<UIWidget>();
		BoxCollider bc = go.GetComponent<BoxCollider>();
		AudioSource aso = go.GetComponent<AudioSource>();
		// The implicit bool makes destroyed components count as missing.
		if (uis && uis.spriteName != null) sb.Append(" sprite=" + uis.spriteName);
		if (uil) sb.Append(" text=\"" + uil.text.Replace("\n", "/") + "\"");
		// The position is printed only when x or y is not zero.
		if (go.transform.localPosition.x != 0 || go.transform.localPosition.y != 0) sb.Append(" pos=" + go.transform.localPosition);
		if (uiw && uiw.alpha < 1f) sb.Append(" alpha=" + uiw.alpha.ToString("0.##", CultureInfo.InvariantCulture));
		if (bc) sb.Append(bc.enabled ? " [tap]" : " [tap off]");
		// isPlaying is false on an inactive object, so sounds under hidden objects are not listed.
		if (aso && aso.isPlaying) sb.Append(" ♪" + (aso.clip ? aso.clip.name : "-") + " vol=" + aso.volume.ToString("0.##", CultureInfo.InvariantCulture));
		Console.WriteLine(sb);
		// Children are listed in scene entry order, not transform order.
		foreach (GameObject goChild in EngineHost.objects) {
			if (goChild.transform.parent == go.transform) show(goChild, iDepth + 1);
		}
	}
}
