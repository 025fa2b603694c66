using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using JalreTia;
using UnityEngine;

// The scene's part of a test: a clean game state, the objects a panel would hold, and frames.
static class Scene
{
	static Dictionary<FieldInfo, object> s_initial;

	// no objects, no saved data, an empty server, and every static of the game as it first was
	public static void Reset()
	{
		Engine.Reset();
		RestoreStatics(true);
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "bricks-tests", Guid.NewGuid().ToString("N"));
		UnityEngine.Random.seed = 1;
		RalrevikServer.Reset();
	}

	// the game started again on the same device: the server and the saved data stay
	public static void Restart()
	{
		string saved = Application.persistentDataPath;
		Engine.Reset();
		RestoreStatics(false);
		Application.persistentDataPath = saved;
	}

	static void RestoreStatics(bool server)
	{
		IEnumerable<FieldInfo> fields = typeof(GameManager).Assembly.GetTypes()
			.Where(t => !t.ContainsGenericParameters && t != typeof(Engine))
			.Concat(SingletonTypes())
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			.Where(f => !f.IsLiteral && !f.IsInitOnly);
		if (s_initial == null)
		{
			s_initial = new Dictionary<FieldInfo, object>();
			foreach (FieldInfo f in fields) s_initial[f] = Copy(f.GetValue(null));
		}
		foreach (KeyValuePair<FieldInfo, object> pair in s_initial)
			if (server || pair.Key.DeclaringType != typeof(RalrevikServer)) pair.Key.SetValue(null, Copy(pair.Value));
	}

	// the closed Singleton<T> types, whose statics hold the instance
	static IEnumerable<Type> SingletonTypes()
	{
		return typeof(GameManager).Assembly.GetTypes()
			.Where(t => t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>))
			.Select(t => t.BaseType);
	}

	static object Copy(object value)
	{
		if (value is Array a) return a.Clone();
		if (value is IList || value is IDictionary)
		{
			object copy = Activator.CreateInstance(value.GetType());
			if (value is IList list) foreach (object o in list) ((IList)copy).Add(o);
			else foreach (DictionaryEntry e in (IDictionary)value) ((IDictionary)copy).Add(e.Key, e.Value);
			return copy;
		}
		return value;
	}

	public static GameObject Obj(string name, GameObject parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (tag != null) go.tag = tag;
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	public static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	// the scene's GameManager and cm_sound, and the login panel's prefab with its few objects
	public static GameManager Boot()
	{
		Prefab("prefabs/000_Login_Panel", root =>
		{
			Obj("loading_icon", root, "LOADING_ICON");
			Add<tk2dSprite>("00_titleback", root);
			login_script login = root.AddComponent<login_script>();
			login.day_blackBg = Obj("day_blackBg", root);
			login.lormelinLogo = Obj("lormelinLogo", root);
		});
		ConfirmPopup();
		return Program.Boot().GetComponent<GameManager>();
	}

	// logs in and lets the title's Initialize run
	public static void LogIn(GameManager manager)
	{
		Until(() => manager.GetCurMainMode() == ChangeModeOption.MAIN_MODE.MODE_TITLE);
		Engine.RunFrames(2);
	}

	// a player logged in through the login panel, at the title; the mode machine's GameManager
	public static GameManager LoggedIn()
	{
		GameManager manager = Boot();
		Title();
		LogIn(manager);
		return manager;
	}

	// the title panel's prefab: clouds, the background button, the night objects and the logo
	public static void Title()
	{
		Prefab("prefabs/001_Title_Panel", root =>
		{
			root.tag = "TITLE_PANEL";
			title_script title = root.AddComponent<title_script>();
			title.day_blackBg = Obj("day_blackBg", root);
			title.lormelinLogo = Obj("lormelinLogo", root);
			title.cloud_ = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
				title.cloud_[i] = Obj("cloud_" + i, root);
				title.cloud_[i].AddComponent<tk2dSprite>();
				title.cloud_[i].AddComponent<TweenPosition>();
				title.cloud_[i].AddComponent<cloud>();
			}
			Add<tk2dButton>("00_title_back", root).gameObject.AddComponent<tk2dSprite>();
			Obj("01_night_obj", root);
			Add<tk2dSprite>("00_title_name", root);
			Obj("00_touch_start", root);
		});
	}

	// the top bar on the given root: its menu_top with the gold, ruby, level and exp widgets
	public static menu_top TopBar(GameObject root)
	{
		root.tag = "ITEM_TABLE";
		menu_top top = root.AddComponent<menu_top>();
		top.gold_Label = Add<UILabel>("gold", root);
		top.ruby_Label = Add<UILabel>("ruby", root);
		top.level_textmesh = Add<tk2dTextMesh>("level", root);
		top.exp_Label = Add<UILabel>("exp", root);
		top.expgauge = Add<UISprite>("expgauge", root);
		return top;
	}

	// a prefab built in code where the art would be: build fills the inactive root
	public static GameObject Prefab(string path, Action<GameObject> build)
	{
		GameObject root = new GameObject(Path.GetFileName(path));
		root.SetActive(false);
		build(root);
		Resources.Add(path, root);
		return root;
	}

	// the confirm popup that Popmessage shows
	public static void ConfirmPopup()
	{
		Prefab("Prefabs/popup_confirm", root =>
		{
			popup_confirm popup = root.AddComponent<popup_confirm>();
			popup.context = Add<tk2dTextMesh>("context", root);
			popup.ButtonYes = Obj("ButtonYes", root);
			popup.ButtonNo = Obj("ButtonNo", root);
			popup.ButtonOK = Obj("ButtonOK", root);
		});
	}

	// the text of the confirm popup that is open, or null
	public static string PopupText()
	{
		popup_confirm popup = UnityEngine.Object.FindObjectOfType(typeof(popup_confirm)) as popup_confirm;
		return popup == null ? null : popup.context.text;
	}

	// a private field that the scene (a prefab, the inspector) would have filled
	public static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	public static void Frames(int count) { Engine.RunFrames(count); }

	// runs frames until the condition holds; fails after the given count
	public static void Until(Func<bool> done, int maxFrames = 600)
	{
		for (int i = 0; i < maxFrames && !done(); i++) Engine.RunFrame();
		if (!done()) throw new Exception("not reached within " + maxFrames + " frames; log:\n" + string.Join("\n", Engine.Log.Distinct().TakeLast(30)));
	}

	// the lines that scripts threw
	public static string[] Exceptions() { return Engine.Log.Where(l => l.StartsWith("Exception:")).ToArray(); }
}
