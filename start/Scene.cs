// The start's scene: builds the objects that the game's scene would hold, names each after the field
// that refers to it, sets the fields that the scripts read, then activates them. Typed commands send
// the messages NGUI would send, and `screen` prints what a renderer would draw.
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// All members are static, and Start must run before Find, Show or Command have any objects to work
/// on.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Parenting at once puts the object in the tree, so Path can name it.
	/// </summary>
	static GameObject Make(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	static T Make<T>(string name, Transform parent) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	static UISprite Sprite(string name, Transform parent, string spriteName)
	{
		UISprite sprite = Make<UISprite>(name, parent);
		sprite.spriteName = spriteName;
		return sprite;
	}

	static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel label = Make<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	// A button with its sprite, and a "Label" child when it has a text.
	static Button Btn(string name, Transform parent, string spriteName, string text = null)
	{
		// The Button sits on the sprite's own object, and its text child is named "Label", the
		// child MessageBox.Show looks up.
		Button button = Sprite(name, parent, spriteName).gameObject.AddComponent<Button>();
		if (text != null) Label("Label", button.transform, text);
		return button;
	}

	// A label that can flash red and grow, as the dialogs' ClueAni plays it.
	static UILabel Flashing(string name, Transform parent)
	{
		// Both tweens start disabled and, once played forward, reach red and 1.2 times the size
		// within 0.2 seconds.
		UILabel label = Label(name, parent);
		TweenColor tc = label.gameObject.AddComponent<TweenColor>();
		tc.to = new Color(1, 0, 0);
		tc.duration = 0.2f;
		TweenScale ts = label.gameObject.AddComponent<TweenScale>();
		ts.to = Vector3.one * 1.2f;
		ts.duration = 0.2f;
		return label;
	}

	static AudioClip Clip(string name, float length)
	{
		return new AudioClip { name = name, length = length };
	}

	/// <summary>
	/// Cell i gets skill index 1000 + i and sprite k(i+1): i = 2 gives index 1002 and sprite k3.
	/// </summary>
	static void Skill(StoreUI store, int i, string itemName)
	{
		SkillCtr cell = Btn(itemName, store.transform, "cell").gameObject.AddComponent<SkillCtr>();
		SkillItem item = cell.gameObject.AddComponent<SkillItem>();
		item.itemName = itemName;
		item.spriteName = "k" + (i + 1);
		item.index = 1000 + i;
		item.lockDesc = "尚未开启";
		cell.icon = Sprite("icon", cell.transform, "");
		cell.lockFlag = Sprite("lockFlag", cell.transform, "lock").gameObject;
		cell.arraw = Sprite("arraw", cell.transform, "arraw").gameObject;
		cell.arraw.SetActive(false);
		cell.newFlag = Sprite("newFlag", cell.transform, "new").gameObject;
		cell.level = Label("level", cell.transform);
		// Writes slot i, so cells must be sized before the first call.
		store.cells[i] = cell;
	}

	// Builds the scene, activates it (Awake) and runs its first frame (Start).
	public static GameObject Start()
	{
		GameObject root = new GameObject("UI Root");
		// Kept inactive while it is built, so no Awake runs before every field below is set.
		root.SetActive(false);
		Transform r = root.transform;
		Make<Ratio>("Camera", r);
		Make<Main>("Main", r);
		Make<CoroutineSupport>("CoroutineSupport", r);

		SoundPlay sound = Make<SoundPlay>("SoundPlay", r);
		sound.click = Clip("click", 0.2f);
		sound.fuck = Clip("fuck", 1.5f);
		sound.common = Clip("common", 60);
		sound.eat = Clip("eat", 3);
		// Twelve one-minute clips, named mountain1 to mountain12.
		sound.movemoutain = Enumerable.Range(1, 12).Select(i => Clip("mountain" + i, 60)).ToArray();

		CoinShow coinShow = Make<CoinShow>("CoinShow", r);
		coinShow.buyBtn = Btn("buyBtn", coinShow.transform, "coin_add");
		coinShow.coinShow = Label("coinShow", coinShow.transform);

		// 五个面板
		UIScrollView scrollView = Make<UIScrollView>("Scroll View", r);
		GameUI gameUI = Make<GameUI>("gameUI", scrollView.transform);
		gameUI.total = Label("total", gameUI.transform);

		StoreUI store = Make<StoreUI>("storeUI", r);
		// Six slots, one per skill name below.
		store.cells = new SkillCtr[6];
		string[] skills = { "神之左手", "神赐神力", "添加暴击", "继续繁殖", "技能翻倍", "立即冷却" };
		for (int i = 0; i < skills.Length; i++) Skill(store, i, skills[i]);
		Transform items = Make("items", store.transform).transform;
		for (int i = 1; i <= 3; i++)
		{
			Item item = Make<Item>("item" + i, items);
			item.index = i;
			// Only item 3 carries limit 1, so it stays locked while Factory's limit 1 is in force.
			item.limit = i == 3 ? 1 : 0;
		}
		store.shareBtn = Btn("shareBtn", store.transform, "share");
		ShareInfo shareInfo = Make<ShareInfo>("shareInfo", store.transform);
		shareInfo.func = Label("func", shareInfo.transform);
		shareInfo.desc = Label("desc", shareInfo.transform);
		store.activateBtn = Btn("activateBtn", store.transform, "20500");
		Button openBtn = Btn("openBtn", store.transform, "60000");
		openBtn.gameObject.AddComponent<ChargeItemInfo>().func = Label("func", openBtn.transform);

		GameObject systemUI = Make("systemUI", r);
		sound.on_off = Btn("on_off", systemUI.transform, "60100_1");

		GameObject achiUI = Make("achiUI", r);
		GameObject reward = Sprite("reward", achiUI.transform, "21045_5").gameObject;
		reward.AddComponent<BoxCollider>();
		reward.AddComponent<RewardDesc>();
		Label("Label", Sprite("rewarddesc", achiUI.transform, "rewarddesc").transform);

		Mountain mountain = Make<Mountain>("mountainUI", r);
		mountain.levelLabel = Label("levelLabel", mountain.transform);
		mountain.scrollView = Make<UIScrollView>("scrollView", mountain.transform);
		// Fifty objects to match Factory's 50 mountains: obj[i] belongs to level i + 1.
		mountain.obj = new GameObject[50];
		for (int i = 0; i < 50; i++)
		{
			mountain.obj[i] = Make("mountain" + (i + 1), mountain.scrollView.transform);
			Sprite("newflag", mountain.obj[i].transform, "new");
		}
		MountainCtr mountainCtr = mountain.gameObject.AddComponent<MountainCtr>();
		// Four points in each array; hpUp[k] pairs with hpDown[k].
		mountainCtr.hpUp = new[] { new Vector3(-60, 120, 0), new Vector3(-20, 140, 0), new Vector3(20, 140, 0), new Vector3(60, 120, 0) };
		mountainCtr.hpDown = new[] { new Vector3(-90, 40, 0), new Vector3(-30, 20, 0), new Vector3(30, 20, 0), new Vector3(90, 40, 0) };

		// 选项卡, the mountain tab in the middle
		string[] tabs = { "gameBtn", "storeBtn", "systemBtn", "achiBtn", "mountainBtn" };
		// x follows the order of tabs: game at -256 on the left, system at 256 on the right,
		// mountain at 0 in the middle.
		float[] x = { -256, -128, 256, 128, 0 };
		Button[] buttons = new Button[5];
		for (int i = 0; i < 5; i++)
		{
			buttons[i] = Btn(tabs[i], r, "tab" + (i + 1));
			buttons[i].transform.localPosition = new Vector3(x[i], -440, 0);
		}
		GameObject eatFlag = Sprite("eatFlag", r, "flag").gameObject;
		eatFlag.SetActive(false);
		GameObject storeFlag = Sprite("storeFlag", buttons[1].transform, "flag").gameObject;
		GameObject achiFlag = Sprite("achiFlag", buttons[3].transform, "flag").gameObject;
		UILabel achiHitCount = Label("achiHitCount", achiFlag.transform);

		BuyDialog buy = Make<BuyDialog>("BuyDialog", r);
		buy.iconSprite = Sprite("icon", buy.transform, "");
		buy.titleLabel = Label("title", buy.transform);
		buy.costLabel = Flashing("cost", buy.transform);
		buy.totalLabel = Label("total", buy.transform);
		buy.descLabel = Label("desc", buy.transform);
		buy.close = Btn("close", buy.transform, "close");
		// Empty text still creates the "Label" child, so its text can be set later.
		buy.buy = Btn("buy", buy.transform, "button", "");

		ChargeDialog charge = Make<ChargeDialog>("ChargeDialog", r);
		charge.icon = Sprite("icon", charge.transform, "");
		charge.titleLable = Label("title", charge.transform);
		charge.descLabel = Flashing("desc", charge.transform);
		charge.closeBtn = Btn("close", charge.transform, "close");
		charge.submitBtn = Btn("submit", charge.transform, "button", "");
		charge.restoreBtn = Btn("restore", charge.transform, "button", "恢复购买");
		// The charge dialog shares the store's open button instead of making its own.
		charge.openBtn = openBtn;

		CoinShop coinShop = Make<CoinShop>("CoinShop", r);
		coinShop.coin_400 = Btn("coin_400", coinShop.transform, "coin_400");
		coinShop.coin_1200 = Btn("coin_1200", coinShop.transform, "coin_1200");
		coinShop.coin_3600 = Btn("coin_3600", coinShop.transform, "coin_3600");
		coinShop.close = Btn("close", coinShop.transform, "close");

		MessageBox box = Make<MessageBox>("MessageBox", r);
		box.iconSprite = Sprite("icon", box.transform, "");
		box.titleLabel = Label("title", box.transform);
		box.descLabel = Label("desc", box.transform);
		box.lockLabel = Label("lock", box.transform);
		// The empty text creates the "Label" child that MessageBox.Show writes the button text
		// into.
		box.ok = Btn("ok", box.transform, "button", "");

		NewBie newBie = Make<NewBie>("NewBie", r);
		// One pointer per NewBieStep name in enum order, so pointers[i] belongs to (NewBieStep)i,
		// as NewBie.Redraw expects.
		newBie.pointers = System.Enum.GetNames(typeof(NewBieStep)).Select(s => Sprite(s, newBie.transform, "finger").gameObject).ToArray();

		Operate operate = Make<Operate>("Operate", r);
		operate.gameBtn = buttons[0];
		operate.storeBtn = buttons[1];
		operate.systemBtn = buttons[2];
		operate.achiBtn = buttons[3];
		operate.mountainBtn = buttons[4];
		operate.gameUI = gameUI.gameObject;
		operate.storeUI = store.gameObject;
		operate.systemUI = systemUI;
		operate.achiUI = achiUI;
		operate.mountainUI = mountain.gameObject;
		operate.mainDragScrollView = scrollView.gameObject.AddComponent<UIDragScrollView>();
		operate.eatFlag = eatFlag;
		operate.storeFlag = storeFlag;
		operate.achiFlag = achiFlag;
		operate.achiHitCount = achiHitCount;

		// Each Awake runs as the hierarchy turns active, with every field already set.
		root.SetActive(true);
		Engine.Frame();
		return root;
	}

	// The active object whose path ends with name, such as "close" or "CoinShop/close".
	public static GameObject Find(string name)
	{
		// The leading slash stops partial names from matching: "close" matches "CoinShop/close"
		// but not "enclose"; among several active matches the first in Engine.Objects wins.
		return Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && ("/" + Path(o)).EndsWith("/" + name));
	}

	static string Path(GameObject go)
	{
		Transform parent = go.transform.parent;
		// Objects directly under the root leave its name out, so the path is "CoinShop/close"
		// rather than "UI Root/CoinShop/close".
		return parent == null || parent.parent == null ? go.name : Path(parent.gameObject) + "/" + go.name;
	}

	// Every active label's text and sprite's name, with a colour other than white: the renderer's
	// stand-in.
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy))
		{
			UISprite sprite = go.GetComponent<UISprite>();
			UILabel label = go.GetComponent<UILabel>();
			// When an object has both, the sprite is shown.
			UIWidget widget = sprite != null ? sprite : label;
			if (widget == null) continue;
			// Newlines become " / " so each widget takes one output line.
			sb.Append(Path(go)).Append(": ").Append(sprite != null ? "[" + sprite.spriteName + "]" : label.text.Replace("\n", " / "));
			// Only colours other than white are added, such as a label that a TweenColor is
			// turning red.
			if (!widget.color.Equals(Color.white)) sb.Append(" ").Append(widget.color);
			sb.AppendLine();
		}
		return sb.ToString();
	}

	// Runs one typed command and returns what it prints.
	public static string Command(string line)
	{
		// Splits at the first space only, so an object name with spaces arrives whole.
		string[] words = line.Trim().Split(new[] { ' ' }, 2);
		GameObject target = words.Length > 1 ? Find(words[1]) : null;
		switch (words[0])
		{
			case "click":
			case "press":
			case "release":
				if (target == null) return "no active object " + (words.Length > 1 ? words[1] : "") + "\n";
				// press sends OnPress(true) and release sends OnPress(false); one frame then runs
				// so Update-driven changes advance.
				if (words[0] == "click") target.SendMessage("OnClick");
				else target.SendMessage("OnPress", words[0] == "press");
				Engine.Frame();
				return "";
			case "wait":
				// A word that is not a number makes float.Parse throw FormatException, which
				// Program catches and reports.
				Engine.Run(float.Parse(words[1]));
				return "";
			case "screen":
				return Show();
			// A blank line prints nothing.
			case "":
				return "";
		}
		// Any unknown word prints the list of commands.
		return "commands: click NAME, press NAME, release NAME, wait SECONDS, screen, quit\n";
	}
}
