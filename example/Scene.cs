// The host's part, as the Unity editor and physics engine would do it: builds the scene that the scripts
// look up, fills the inspector's fields with blank placeholder art and registers placeholder prefabs with
// the parts that the scripts find by name.
using System;
using System.Reflection;
using UnityEngine;

public static class Scene
{
	/// <summary>
	/// Build puts these pages under Screen in this order. Each name is also looked up as a type, so
	/// a page whose type exists gets that component.
	/// </summary>
	public static readonly string[] Screens = { "GUIHomePage", "GUISelectMoto", "GUISelectRoad", "GUIMainPage", "GUIGameOver", "GUIShowInfo" };

	/// <summary>Starts the program: a new scene over the saved data in dataFolder.</summary>
	public static void Build(string dataFolder)
	{
		// The engine is reset over the data folder first. The prefabs are then registered before
		// any of the four roots below is activated.
		Engine.Reset(dataFolder);
		RegisterPrefabs();

		GameObject sounds = Root("GameSounds");
		Fill(sounds.AddComponent<GameSounds>());

		GameObject camera = Root("Main Camera");
		// Unity's Camera.main looks up the camera by this tag.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<SmoothFollow>();
		camera.AddComponent<RecordBuyToHZ>();
		camera.AddComponent<CheckForUpdates>();
		camera.AddComponent<AdMob>();

		GameObject listener = Root("EventListener");
		listener.AddComponent<EventListener>();
		listener.AddComponent<EventListenerIAB>();

		GameObject screen = Root("Screen");
		foreach (string name in Screens)
		{
			GameObject page = Child(screen, name, Vector3.zero);
			// Only the home page and the info overlay start active. Every other page stays
			// inactive until something activates it.
			page.SetActive(name == "GUIHomePage" || name == "GUIShowInfo");
			// The name is qualified with the Game assembly, and GetType returns null when no such
			// type exists there. The page object is still created, so Find can reach it.
			Type type = Type.GetType(name + ", Game");
			if (type != null) Fill(page.AddComponent(type));
		}

		// The roots are activated only after all four are built and filled, in this order.
		foreach (GameObject root in new[] { sounds, camera, listener, screen }) root.SetActive(true);
	}

	/// <summary>A scene object, built while inactive and activated when the scene loads, as Unity does.</summary>
	static GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		// The parent is set before localPosition, so the position is relative to the parent.
		go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		return go;
	}

	static Component AddComponent(this GameObject go, Type type)
	{
		// This calls the generic AddComponent<T> for a type that is only known at run time, by
		// closing the method over that type through reflection.
		return (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
	}

	/// <summary>The inspector's fields: blank placeholder art named after the field.</summary>
	static void Fill(Component c)
	{
		// Only public instance fields are filled, and fields of other types keep their defaults.
		// For example, a Texture field X on GUIHomePage gets art named "GUIHomePage.X".
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			string name = c.GetType().Name + "." + f.Name;
			if (f.FieldType == typeof(Texture) || f.FieldType == typeof(Texture2D)) f.SetValue(c, Art(name));
			else if (f.FieldType == typeof(GUIStyle)) f.SetValue(c, new GUIStyle { normal = new GUIStyleState { background = Art(name) } });
			else if (f.FieldType == typeof(Font)) f.SetValue(c, new Font { name = name });
			else if (f.FieldType == typeof(AudioClip)) f.SetValue(c, new AudioClip { name = name });
			else if (f.FieldType == typeof(Texture[]))
			{
				// Fields whose names start with "roads" get one texture per road plus one, and all
				// other arrays get 3. If roadCount were 12, that gives 13 textures named "…[0]" to
				// "…[12]".
				Texture[] array = new Texture[f.Name.StartsWith("roads") ? StaticConfig.roadCount + 1 : 3];
				for (int i = 0; i < array.Length; i++) array[i] = Art(name + "[" + i + "]");
				f.SetValue(c, array);
			}
		}
	}

	static Texture2D Art(string name)
	{
		// Every placeholder is 160 by 80, whatever the field is.
		return new Texture2D(160, 80) { name = name };
	}

	static GameObject Prefab(string path)
	{
		// The object is named after the last path segment, so "Props/explosion" becomes
		// "explosion". Without a slash, LastIndexOf gives -1 and the whole path is used.
		GameObject root = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		Resources.Register(path, root);
		return root;
	}

	static void RegisterPrefabs()
	{
		// The explosion is made first because the missile's explosion field refers to it.
		GameObject explosion = Prefab("Props/explosion");
		explosion.AddComponent<AudioSource>();

		GameObject missile = Prefab("Props/missile");
		missile.tag = "Missile";
		// The missile flies without gravity and hits through a trigger collider.
		missile.AddComponent<Rigidbody>().useGravity = false;
		missile.AddComponent<Collider>().isTrigger = true;
		Child(missile, "body", Vector3.zero);
		Missile m = missile.AddComponent<Missile>();
		m.explosion = explosion;
		m.missileLaunch = new AudioClip { name = "missileLaunch" };

		Prefab("Props/nitrogen").AddComponent<Nitrogen>();
		Ribbon(Prefab("Props/SpeedRibbon"));
		Box(Prefab("Props/PropBox"));
		Prefab("Misc/RoadFire").tag = "RoadFire";
		Prefab("GamePlay/CameraSmallMap").AddComponent<Camera>();

		// The "00" format pads to two digits, so i=1 gives "Moto/motuo_01" and i=12 gives
		// "Roads/saidao_12".
		for (int i = 1; i <= 6; i++) Moto(Prefab(string.Format("Moto/motuo_{0:00}", i)));
		for (int i = 1; i <= 12; i++) Road(Prefab(string.Format("Roads/saidao_{0:00}", i)));
	}

	static void Ribbon(GameObject ribbon)
	{
		ribbon.AddComponent<Rigidbody>();
		ribbon.AddComponent<Collider>();
		ribbon.AddComponent<SpeedRibbon>();
	}

	static void Box(GameObject box)
	{
		box.tag = "PropBox";
		box.AddComponent<Collider>().isTrigger = true;
		PropBox p = box.AddComponent<PropBox>();
		// The chest and aperture are empty children, and their transforms are wired into PropBox.
		p.chest = Child(box, "chest", Vector3.zero).transform;
		p.aperture = Child(box, "aperture", Vector3.zero).transform;
	}

	/// <summary>A motorbike with the parts that GameDeployment, MotoControl and Missile find.</summary>
	static void Moto(GameObject moto)
	{
		moto.AddComponent<Rigidbody>();
		GameObject colliders = Child(moto, "Collider", Vector3.zero);
		Child(colliders, "MainBody", new Vector3(0, 0.5f, 0)).AddComponent<Collider>();
		Child(colliders, "Avoid", new Vector3(0, 0.5f, 1)).AddComponent<Collider>().isTrigger = true;
		// The wheels sit 0.8 ahead of and behind the centre.
		WheelCollider front = Child(colliders, "WheelF", new Vector3(0, 0, 0.8f)).AddComponent<WheelCollider>();
		WheelCollider rear = Child(colliders, "WheelR", new Vector3(0, 0, -0.8f)).AddComponent<WheelCollider>();
		// The bikes stand on the road: the physics engine reports the wheels grounded.
		front.isGrounded = rear.isGrounded = true;
		Child(moto, "CenterMass", new Vector3(0, 0.3f, 0));
		Child(moto, "MotoShadow", Vector3.zero);
		Child(moto, "PlayerDriver", Vector3.zero);
		GameObject computerDriver = Child(moto, "ComputerDriver", Vector3.zero);
		computerDriver.AddComponent<Renderer>();
		// ComputerDriver and Overshield start inactive and MotoControl disabled, so a registered
		// bike does nothing on its own.
		computerDriver.SetActive(false);
		GameObject shield = Child(moto, "Overshield", Vector3.zero);
		Child(shield, "Plane", Vector3.zero).transform.localScale = Vector3.one * 0.1f;
		shield.AddComponent<Overshield>();
		shield.SetActive(false);
		MotoControl control = moto.AddComponent<MotoControl>();
		control.WheelF = front;
		control.WheelR = rear;
		control.enabled = false;
	}

	/// <summary>A track: a loop of waypoints starting at the starting line, behind which the grid stands.</summary>
	static void Road(GameObject road)
	{
		// The starting line is at z 5, the same point as waypoint_0.
		Child(road, "StartingLine", new Vector3(0, 0, 5)).AddComponent<Collider>().isTrigger = true;
		GameObject waypoints = Child(road, "waypoints", Vector3.zero);
		// The loop runs out to z 100, across to x 60, back to z -50 and home. Only waypoint_2
		// rises, to y 2.
		Vector3[] points = { new Vector3(0, 0, 5), new Vector3(0, 0, 100), new Vector3(60, 2, 100), new Vector3(60, 0, -50), new Vector3(0, 0, -50) };
		for (int i = 0; i < points.Length; i++) Child(waypoints, "waypoint_" + i, points[i]);
		GameObject rail = Child(road, "Hulanwang", new Vector3(-6, 0, 50));
		rail.tag = "Hulanwang";
		rail.AddComponent<Collider>();
		// The prop box at z 40, the rail at z 50 and the ribbon at z 60 all lie on the first
		// straight.
		GameObject box = Child(road, "PropBox", new Vector3(0, 0.5f, 40));
		Box(box);
		Ribbon(Child(road, "SpeedRibbon", new Vector3(0, 0, 60)));
		road.AddComponent<RoadControl>();
	}

	/// <summary>An object of the scene by name, or by path from a root ("Screen/GUISelectRoad").</summary>
	public static GameObject Find(string path)
	{
		// With a count of 2, "a/b/c" splits into "a" and "b/c", and the rest is passed whole to
		// FindChild. When several roots share the name, each is tried in turn, and null is
		// returned if none matches.
		string[] parts = path.Split(new[] { '/' }, 2);
		foreach (GameObject go in Engine.SceneObjects())
		{
			if (go.name != parts[0]) continue;
			if (parts.Length == 1) return go;
			Transform t = go.transform.FindChild(parts[1]);
			if (t != null) return t.gameObject;
		}
		return null;
	}
}
