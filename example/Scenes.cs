// The two scenes as the game's Unity scenes hold them, with the UI events wired as the Inspector
// would. Art is missing: the prefabs and clips are named empty placeholders.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Builds each scene's objects, components and listeners in code; Host calls Build through the
	/// sceneBuilder hook that Session sets, once a LoadLevel takes effect.
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// Session.Label prints a star as lit only when its Image color equals StarOn exactly;
		/// every other color prints as unlit.
		/// </summary>
		public static readonly Color StarOn = new Color(1f, 0.8f, 0f, 1f);
		public static readonly Color StarOff = new Color(0.3f, 0.3f, 0.3f, 1f);
		/// <summary>
		/// Order matters: kugelAuswahl[i] gets ShapeTags[i], so the default kugelnImSpiel below,
		/// entries 1 and 3, are the Fuenfeck and Kugel_RED prefabs.
		/// </summary>
		public static readonly string[] ShapeTags = { "Dreieck_RED", "Fuenfeck", "Kugel_BLACK", "Kugel_RED", "Quadrat_BLACK" };

		/// <summary>
		/// Index 0 is the level selection; every other index builds the same level scene.
		/// </summary>
		public static void Build(int index)
		{
			if (index == 0) LevelSelection();
			else Level();
		}

		static void LevelSelection()
		{
			MultiplayerSystem multiplayer = NewMultiplayerSystem();
			Canvas canvas = NewCanvas("LevelSelection", null, true);
			levelAuswahl selection = canvas.gameObject.AddComponent<levelAuswahl>();
			selection.starOn = StarOn;
			selection.starOff = StarOff;
			selection.button = new Button[16];
			selection.buttonLevel = new Text[16];
			selection.buttonText = new Text[16];
			selection.stars = new Image[80];
			// There are sixteen slots, each with two texts and five star images; slot i owns stars
			// i*5 to i*5+4, so Slot3 (i = 2) has stars 10 to 14.
			for (int i = 0; i < 16; i++)
			{
				// Slot names are 1-based, Slot1 to Slot16, and these are the names the click
				// command looks up.
				string slot = "Slot" + (i + 1);
				// Slot buttons get no listener here.
				selection.button[i] = NewButton(slot, canvas.transform, null);
				selection.buttonLevel[i] = NewText(slot + "Level", selection.button[i].transform);
				selection.buttonText[i] = NewText(slot + "Time", selection.button[i].transform);
				for (int s = 0; s < 5; s++)
					selection.stars[i * 5 + s] = Add<Image>(slot + "Star" + (s + 1), selection.button[i].transform);
			}
			selection.buttonBack = NewButton("Back", canvas.transform, null);
			selection.buttonFor = NewButton("Forward", canvas.transform, null);
			selection.buttonLeader = NewButton("Leaderboard", canvas.transform, null);
			// The lambda captures this scene's MultiplayerSystem; its menu GameObject starts
			// inactive, so the match buttons stay off the screen until this click activates it.
			NewButton("Multiplayer", canvas.transform, () => multiplayer.MultiplayerMenu.gameObject.SetActive(true));
			Toggle sound = Add<Toggle>("Sound", canvas.transform);
			controlSound control = sound.gameObject.AddComponent<controlSound>();
			control.toggleSoundButton = sound;
			// Changes to the toggle's value reach controlSound.toggleSound through this listener,
			// as the Inspector wiring would.
			sound.onValueChanged.AddListener(control.toggleSound);
			// Created disabled and at the root, so neither Screen nor Click sees it until the
			// canvas is enabled.
			selection.loadingCanvas = NewCanvas("Loading", null, false);
		}

		static void Level()
		{
			GameObject master = new GameObject("GameMaster");
			// Session.Screen finds the level by this tag; the level selection has no such object.
			master.tag = "gameMaster";
			levelGenerator generator = master.AddComponent<levelGenerator>();
			gameMaster game = master.AddComponent<gameMaster>();
			master.AddComponent<AudioSource>();

			generator.kugelAuswahl = new GameObject[5];
			// Every prefab passes through Prefab, which takes it out of Host's scene, so these
			// shapes are neither found by tag nor counted on the screen; only Instantiate copies
			// enter play.
			for (int i = 0; i < 5; i++) generator.kugelAuswahl[i] = Shape(ShapeTags[i], true);
			generator.glasAuswahl = new GameObject[55];
			for (int i = 0; i < 55; i++) generator.glasAuswahl[i] = Prefab("Glass" + i);
			// The Inspector values, used by a level without a case.
			generator.kugelAuswahlAnzahl = 2;
			// These are two shapes picked by index from kugelAuswahl; kugelAnzahl and
			// kugelIstWichtig below have the same two-entry length.
			generator.kugelnImSpiel = new GameObject[] { generator.kugelAuswahl[1], generator.kugelAuswahl[3] };
			generator.kugelAnzahl = new int[] { 6, 14 };
			generator.kugelIstWichtig = new bool[] { true, false };
			generator.glasImSpiel = generator.glasAuswahl[0];
			generator.kugelZielAnzahl = 3;

			game.kugelAddonAuswahl = new GameObject[5];
			// Addon shapes get a collider and a rigidbody but no kugel or KugelPosition, and are
			// tagged Kugel_Addon_0 to Kugel_Addon_4.
			for (int i = 0; i < 5; i++) game.kugelAddonAuswahl[i] = Shape("Kugel_Addon_" + i, false);
			game.explosion = Prefab("Explosion");
			// Clips carry only a name; the stub AudioSource prints that name when one is played.
			game.cheering = new AudioClip { name = "cheering" };
			game.shoot = new AudioClip { name = "shoot" };
			game.changeGravitySound = new AudioClip { name = "changeGravity" };

			Canvas normal = NewCanvas("NormalGUI", null, true);
			normal.gameObject.AddComponent<UI_GUI_Normal>();
			// The in-game menu canvas starts disabled, so Click refuses its buttons until the
			// canvas is enabled.
			Canvas menu = NewCanvas("InGameMenu", null, false);
			InGameMenu inGameMenu = menu.gameObject.AddComponent<InGameMenu>();
			// The InGameMenu component must exist before this call, because its method is bound as
			// the listener here.
			Button menuButton = NewButton("Menu", normal.transform, inGameMenu.showInGameMenu);
			inGameMenu.inGameMenuCanvas = menu;
			inGameMenu.NormalGUIMenuButton = menuButton;
			inGameMenu.inGameMenuText = NewText("BestTime", menu.transform);
			NewButton("Resume", menu.transform, inGameMenu.playLevel);
			inGameMenu.restartButton = NewButton("Restart", menu.transform, inGameMenu.restartLevel);
			NewButton("Exit", menu.transform, inGameMenu.exitLevel);
			// The win and game-over canvases also start disabled; their back buttons reuse
			// exitLevel.
			Canvas win = NewCanvas("WinTheLevel", null, false);
			NewButton("WinBack", win.transform, inGameMenu.exitLevel);
			Canvas over = NewCanvas("GameOver", null, false);
			gameOver store = over.gameObject.AddComponent<gameOver>();
			NewButton("Store", over.transform, store.goToPlaystore);
			NewButton("GameOverBack", over.transform, inGameMenu.exitLevel);

			game.normalGUICanvas = normal;
			game.inGameMenuCanvas = menu;
			game.winTheLevelCanvas = win;
			game.gameOverCanvas = over;
			game.NormalGuiMenuButton = menuButton;
			// The flash image has no parent, so it sits under no canvas; it starts disabled.
			game.flashImage = Add<Image>("Flash", null);
			game.flashImage.enabled = false;
			Add<backgroundRotation>("Background", null);
			// Loading a scene destroys every scene object, so the level builds its own
			// MultiplayerSystem, tagged as in the selection scene.
			NewMultiplayerSystem();
		}

		/// <summary>
		/// The menu canvas is a child of the system object and its GameObject is inactive, so
		/// activeInHierarchy hides it and its five MatchButton children from Click and Screen until
		/// it is activated.
		/// </summary>
		static MultiplayerSystem NewMultiplayerSystem()
		{
			MultiplayerSystem multiplayer = Add<MultiplayerSystem>("MultiplayerSystem", null);
			multiplayer.gameObject.tag = "MultiplayerSystem";
			multiplayer.MultiplayerMenu = NewCanvas("MultiplayerMenu", multiplayer.transform, true);
			multiplayer.MultiplayerMenu.gameObject.SetActive(false);
			multiplayer.menuButtons = new Button[5];
			for (int i = 0; i < 5; i++)
				multiplayer.menuButtons[i] = NewButton("MatchButton" + (i + 1), multiplayer.MultiplayerMenu.transform, null);
			return multiplayer;
		}

		/// <summary>
		/// Host.Asset removes the object and its children from the scene list, so it remains only
		/// as a template for Instantiate.
		/// </summary>
		static GameObject Prefab(string name)
		{
			GameObject prefab = new GameObject(name);
			Host.Asset(prefab);
			return prefab;
		}

		/// <summary>
		/// The name doubles as the tag; every shape gets a Collider2D, which is what Session.Shapes
		/// and the shapes line of Screen count.
		/// </summary>
		static GameObject Shape(string tag, bool kugel)
		{
			GameObject shape = Prefab(tag);
			shape.tag = tag;
			if (kugel)
			{
				shape.AddComponent<kugel>();
				shape.AddComponent<KugelPosition>();
			}
			shape.AddComponent<Collider2D>();
			shape.AddComponent<Rigidbody2D>();
			return shape;
		}

		/// <summary>
		/// The GameObject constructor already adds the object to Host's scene; a null parent leaves
		/// it at the root.
		/// </summary>
		static T Add<T>(string name, Transform parent) where T : Component, new()
		{
			GameObject g = new GameObject(name);
			g.transform.parent = parent;
			return g.AddComponent<T>();
		}

		/// <summary>
		/// Disabling the Canvas component leaves the GameObject active: Screen skips the canvas and
		/// Click refuses its buttons, but its objects stay in the scene.
		/// </summary>
		static Canvas NewCanvas(string name, Transform parent, bool enabled)
		{
			Canvas canvas = Add<Canvas>(name, parent);
			canvas.enabled = enabled;
			return canvas;
		}

		/// <summary>
		/// The Image becomes button.image, which Session.Visible checks; a null onClick adds no
		/// listener.
		/// </summary>
		static Button NewButton(string name, Transform parent, UnityAction onClick)
		{
			Button button = Add<Button>(name, parent);
			button.image = button.gameObject.AddComponent<Image>();
			if (onClick != null) button.onClick.AddListener(onClick);
			return button;
		}

		static Text NewText(string name, Transform parent)
		{
			return Add<Text>(name, parent);
		}
	}
}
