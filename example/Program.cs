// The engine's part: builds the scene from the game's classes, runs its frames, and delivers the
// clicks, touches and triggers typed on stdin. Arguments KEY=VALUE are the player's saved PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Scene
{
    // Starts the ad server stand-in, points the game at it, then builds the scene: its objects
    // inactive, wired, then activated, as a scene loads.
    public static void Build()
    {
        // The server is started before the URL is set, so AdManagerNew finds it listening when its
        // Awake or Start first asks for the channel configuration; it serves files from the ads
        // folder beside the program.
        AdServer.Start();
        AdManagerNew.url = AdServer.Url + "channelall/channel.php";
        // Naming layer 8 makes LayerMask.NameToLayer("AdvGUI") return 8, which matches the
        // targetMask of 1 << 8 = 256 set on the UIManager below.
        LayerMask.layerNames[8] = "AdvGUI";
        GameObject dropLabel = new GameObject("DropLabel");
        dropLabel.AddComponent<UILabel>();
        // Resources.Add takes the object out of Engine.objects, so the drop label never gets
        // frames and GameObject.Find never returns it. It only serves as the template that
        // Resources.Load("Prefabs/DropLabel") hands to Instantiate.
        Resources.Add("Prefabs/DropLabel", dropLabel);

        // Each root starts inactive, so none of its components get Awake until the loop at the end
        // of Build, after every field below is wired. Children made with the default active = true
        // wake together with their root.
        GameObject ui = Root("UI Root");
        MainLobbyUIController lobbyUI = ui.AddComponent<MainLobbyUIController>();
        lobbyUI.mainLobbySoundSource = ui.AddComponent<AudioSource>();
        lobbyUI.ClickSound = new AudioClip { name = "ClickSound" };
        lobbyUI.MainLobbyUI = Child(ui, "MainLobbyUI");
        lobbyUI.AwakenLevelLabel = Child(lobbyUI.MainLobbyUI, "AwakenLevelLabel").AddComponent<UILabel>();
        ui.AddComponent<LuckySpinManager>().rewardSound = new AudioClip { name = "rewardSound" };
        LobbyMenuManager lobby = ui.AddComponent<LobbyMenuManager>();
        // Windows passed false stay inactive after the roots are activated, until game code calls
        // SetActive on them.
        lobby.Window = Child(ui, "FantasyCoinsWindow", false);
        lobby.FantasyCoinsLabel = Child(lobby.Window, "FantasyCoinsLabel").AddComponent<UILabel>();
        lobby.StageFantasyWindow = Child(ui, "StageFantasyWindow", false);
        lobby.StageFantasyCoinsLabel = Child(lobby.StageFantasyWindow, "StageFantasyCoinsLabel").AddComponent<UILabel>();
        lobby.AwakenButton = Child(ui, "AwakenButton", false);
        lobby.AwakeWindow = Child(ui, "AwakeWindow", false);
        lobby.AwakenWindowBGTexture = Child(lobby.AwakeWindow, "AwakenWindowBG").AddComponent<UITexture>();
        lobby.AwakenChipTextures = new List<Texture> { new Texture2D(1, 1) { name = "HeroChipBG" }, new Texture2D(1, 1) { name = "SuperHeroChipBG" } };
        lobby.HeroChipPurchaseWindow = Child(ui, "HeroChipPurchaseWindow", false);
        lobby.SuperHeroChipPurchaseWindow = Child(ui, "SuperHeroChipPurchaseWindow", false);
        lobby.unlockSound = new AudioClip { name = "unlockSound" };
        SignManager sign = ui.AddComponent<SignManager>();
        sign.Window = Child(ui, "SignWindow");
        // The sprites of Day1 to Day7 land at indexes 0 to 6 of the list, in that order.
        sign.SignTextureIcon = Enumerable.Range(1, 7).Select(i => Child(sign.Window, "Day" + i).AddComponent<UISprite>()).ToList();
        sign.getBtn = Child(sign.Window, "GetButton").AddComponent<UISprite>();
        sign.getBtn.gameObject.AddComponent<UIButton>();
        UIManager uiManager = ui.AddComponent<UIManager>();
        uiManager.DCamera = Child(ui, "DCamera", false);
        uiManager.DCamera.AddComponent<Camera>();
        uiManager.FirstPanel = Child(ui, "FirstPanel");
        // 1 << 8 is 256, the mask for the layer named "AdvGUI" above.
        uiManager.targetMask = 1 << 8;
        ui.AddComponent<RareBoxPanel>().Window = Child(ui, "RareBoxWindow", false);
        ui.AddComponent<PlayerDataManager>();

        GameObject stage = Root("ManagerStage");
        StageManager stageManager = stage.AddComponent<StageManager>();
        stageManager.HeroChipPurchaseWindow = Child(stage, "StageHeroChipWindow", false);
        stageManager.SuperHeroChipPurchaseWindow = Child(stage, "StageSuperHeroChipWindow", false);
        stageManager.FantasyCoinsWindow = Child(stage, "StageCoinsWindow", false);
        NPCDropManager npcDrops = stage.AddComponent<NPCDropManager>();
        npcDrops.Level = 1;
        npcDrops.KillCountPlus = 10;
        stage.AddComponent<PlayerDataManager>();

        GameObject ads = Root("AdManager");
        GameObject cameraAdv = Child(Child(ads, "GameAdvUI"), "CameraAdv");
        cameraAdv.AddComponent<Camera>();
        GameObject fakeAdv = Child(cameraAdv, "FakeAdv");
        FakeAdvController fake = fakeAdv.AddComponent<FakeAdvController>();
        fake.advSprite = fakeAdv.AddComponent<SpriteRenderer>();
        fake.closeSpriteObj = Child(fakeAdv, "CloseButton");
        ads.AddComponent<AdManagerNew>();

        GameObject mainCamera = Root("Main Camera");
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        // The "enter" command passes this object's Collider as the argument of OnTriggerEnter, so
        // Player must stay active for triggers to work.
        Root("Player").AddComponent<Collider>();
        foreach (int bonus in new[] { -1, 1, 10, 50, 100 })
        {
            // A bonus of -1 gives the object named "Drop"; the others get names such as "Drop50"
            // for a BonusDrop of 50, which the "enter" command can name.
            Root(bonus < 0 ? "Drop" : "Drop" + bonus).AddComponent<ItemDropTrigger>().BonusDrop = bonus;
        }
        GameObject button2 = Root("Button2");
        button2.AddComponent<GUIQuadObj>();
        button2.AddComponent<Button2>();
        Root("Button4").AddComponent<Button4>();

        // The roots are copied to an array first because SetActive runs Awake at once, and an
        // Awake that creates an object would change Engine.objects during the loop. Roots wake in
        // creation order, so the UI Root's scripts wake before ManagerStage's.
        foreach (GameObject root in Engine.objects.Where(o => o.transform.parent == null).ToArray())
        {
            root.SetActive(true);
        }
    }

    /// <summary>
    /// Returns an inactive object with no parent, so its components wait for SetActive(true) before
    /// Awake.
    /// </summary>
    static GameObject Root(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Parents the new object before setting its active state, so Wake sees the real
    /// activeInHierarchy: an active child of an inactive root is not woken yet.
    /// </summary>
    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        // Split with a count of 2 keeps any further '=' in the value: "name=a=b" stores the string
        // "a=b" under "name", while "Gold=500" stores the int 500.
        foreach (string[] pref in args.Select(a => a.Split('=', 2)))
        {
            int number;
            if (int.TryParse(pref[1], out number)) PlayerPrefs.SetInt(pref[0], number);
            else PlayerPrefs.SetString(pref[0], pref[1]);
        }
        Scene.Build();
        // This first second runs every Start and prints the scene before any input is read.
        RunSecond();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A blank line is neither echoed nor followed by a second of game time.
            if (line.Trim() == "") continue;
            Console.WriteLine("> " + line);
            // A failing command only prints its message; the loop goes on, and a second of game
            // time still runs after it.
            try
            {
                Command(line.Trim());
            }
            catch (Exception e)
            {
                Console.WriteLine("Can't do that: " + e.Message);
            }
            RunSecond();
        }
    }

    // "<object> <method> [value]", "touch <object>" or "enter <object>".
    static void Command(string line)
    {
        // Only the first space splits the line, so the object name after "touch" or "enter" may
        // contain spaces, as in "touch UI Root".
        string[] words = line.Split(' ', 2);
        if (words[0] == "touch" || words[0] == "enter")
        {
            GameObject target = GameObject.Find(words.Last());
            if (target == null)
            {
                Console.WriteLine("No active object " + words.Last());
            }
            else if (words[0] == "touch")
            {
                // A touch is a press and a release sent back to back with an empty Touch, so both
                // reach the object's scripts before the next frame.
                target.SendMessage("onGUIDown", new Touch());
                target.SendMessage("onGUIUp", new Touch());
            }
            else
            {
                // GameObject.Find returns the first active object with that name in creation
                // order, so the trigger goes to that object only.
                target.SendMessage("OnTriggerEnter", GameObject.Find("Player").GetComponent<Collider>());
            }
            return;
        }
        // Object names may contain spaces, so the receiver is the active object whose name
        // followed by a space starts the line. When several match, the longest name wins: "UI Root
        // Close" goes to "UI Root" even if an object named "UI" is active.
        GameObject receiver = Engine.objects.Where(o => o.activeInHierarchy && line.StartsWith(o.name + " "))
            .OrderByDescending(o => o.name.Length).FirstOrDefault();
        if (receiver == null)
        {
            Console.WriteLine("No active object at the start of: " + line);
            return;
        }
        // The rest of the line is split once: "UI Root SetManagerLobbyUI false" gives the method
        // SetManagerLobbyUI and the argument "false".
        string[] message = line.Substring(receiver.name.Length + 1).Split(' ', 2);
        if (message.Length == 1)
        {
            // With no argument, SendMessage passes null and calls each component's method of that
            // name.
            receiver.SendMessage(message[0]);
            return;
        }
        int number;
        bool flag;
        // The argument is read as an int first, then as a bool, and otherwise passed as a string:
        // "5" arrives as 5, "True" as true, "abc" as "abc".
        if (int.TryParse(message[1], out number)) receiver.SendMessage(message[0], number);
        else if (bool.TryParse(message[1], out flag)) receiver.SendMessage(message[0], flag);
        else receiver.SendMessage(message[0], message[1]);
    }

    // About one second of game time, then what the player sees.
    static void RunSecond()
    {
        // Twenty frames of 0.05 s make one second of game time. Each frame is preceded by a real
        // 50 ms sleep, so downloads from the ad server have time to finish between frames.
        for (int i = 0; i < 20; i++)
        {
            Thread.Sleep(50);
            Engine.Frame(0.05f);
        }
        // The status line shows Time.timeScale, the gold that UIManager displays and every stored
        // pref.
        Console.WriteLine("== timeScale " + Time.timeScale + ", gold shown " + UIManager.Instance.Gold
            + ", PlayerPrefs: " + string.Join(", ", PlayerPrefs.all.Select(p => p.Key + "=" + p.Value)));
        // The roots are copied to an array before printing, so changes to Engine.objects cannot
        // disturb the loop.
        foreach (GameObject root in Engine.objects.Where(o => o.transform.parent == null).ToArray())
        {
            Print(root, "");
        }
    }

    static void Print(GameObject go, string indent)
    {
        // An object that is inactive is skipped together with its whole subtree; an active child
        // of an active parent is printed one level deeper.
        if (!go.activeSelf) return;
        UILabel label = go.GetComponent<UILabel>();
        UISprite sprite = go.GetComponent<UISprite>();
        UIButton button = go.GetComponent<UIButton>();
        UITexture texture = go.GetComponent<UITexture>();
        Camera camera = go.GetComponent<Camera>();
        SpriteRenderer picture = go.GetComponent<SpriteRenderer>();
        GUIQuadObj quad = go.GetComponent<GUIQuadObj>();
        // Each object takes one line with its name, then a part for each widget it carries: label
        // text, sprite name and colour, button state, texture name, camera mask, picture size and
        // quad frame.
        Console.WriteLine(indent + go.name
            + (label != null ? " text \"" + label.text + "\"" : "")
            + (sprite != null ? " sprite " + sprite.spriteName + " " + sprite.color : "")
            + (button != null ? " button " + (button.enabled ? "on" : "off") : "")
            + (texture != null && texture.mainTexture != null ? " texture " + texture.mainTexture.name : "")
            + (camera != null ? " cullingMask " + camera.cullingMask : "")
            + (picture != null && picture.sprite != null ? " picture " + picture.sprite.texture.width + "x" + picture.sprite.texture.height : "")
            + (quad != null ? " frame " + quad.currentFrame : ""));
        foreach (Transform child in go.transform)
        {
            Print(child.gameObject, indent + "  ");
        }
    }
}
