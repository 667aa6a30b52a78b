using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the scene Unity would load: every object built inactive, its fields set, then
/// activated, as the engine does when it loads a scene. The example and the tests use it.
/// </summary>
public class Scene
{
    public GameScene game;
    public UIManager ui;
    public GameObject background;
    public UIStateManager stateManager;

    readonly List<GameObject> roots = new List<GameObject>();

    public static Scene Build()
    {
        var scene = new Scene();
        scene.Create();
        foreach (GameObject root in scene.roots)
            root.SetActive(true);
        // Start runs in the first frame.
        Host.Frame();
        return scene;
    }

    /// <summary>Roots are built inactive and, unless they start hidden, activated once all is wired.</summary>
    GameObject Make(string name, GameObject parent = null, bool startActive = true)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        else
        {
            go.SetActive(false);
            if (startActive)
                roots.Add(go);
        }
        return go;
    }

    T Add<T>(string name, GameObject parent = null) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    void Create()
    {
        Add<AdHelper>("AdHelper");

        var sounds = Add<SoundManager>("SoundManager");
        sounds.soundIds = (SoundIds[])System.Enum.GetValues(typeof(SoundIds));
        sounds.audioSources = sounds.soundIds.Select(id => Add<AudioSource>(id.ToString(), sounds.gameObject)).ToArray();

        Add<UIEventManager>("UIEventManager");
        stateManager = Add<UIStateManager>("UIStateManager");
        GameObject dialogObject = Make("DialogDemo", null, false);
        dialogObject.AddComponent<DialogDismissListener>();
        var dialog = dialogObject.AddComponent<DialogDemo>();
        Add<Animation>("DialogPanel", dialog.gameObject).AddClip("open", 0.3f);
        dialog.buttonClose = Add<UIButton>("ButtonClose", dialog.gameObject);
        stateManager.dialogs = new Dialog[] { dialog };

        var camera = Add<Camera>("Main Camera");
        camera.orthographicSize = 6.4f;
        camera.transform.position = new Vector3(0, 2, -10);
        camera.gameObject.AddComponent<FastBlur>();

        background = Make("Background");
        var colors = background.AddComponent<ColorChangableBackground>();
        background.AddComponent<Renderer>().sharedMaterial = new Material(Shader.Find(colors.shaderName));
        colors.colorChangeA.changeSpeed = colors.colorChangeB.changeSpeed = 30;

        var planePrefab = Make("Platform", null, false);
        GameObject planeTexture = Make("Texture", planePrefab);
        planeTexture.AddComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
        planePrefab.AddComponent<Platform>().textureObject = planeTexture;
        planePrefab.AddComponent<BoxCollider>();

        var bottlePrefab = Make("Bottle", null, false);
        bottlePrefab.transform.localScale = new Vector3(0.5f, 1, 0.5f);
        bottlePrefab.AddComponent<Rigidbody>();
        bottlePrefab.AddComponent<BoxCollider>();
        bottlePrefab.AddComponent<SelfDisable>();

        GameObject root = Make("Game");
        game = root.AddComponent<GameScene>();
        ui = root.AddComponent<UIManager>();
        root.AddComponent<ObjectPooling>().prefab = bottlePrefab;
        root.AddComponent<UIRoot>();

        game.cameraBlurEffect = new[] { camera.GetComponent<FastBlur>() };
        game.planePrefab = planePrefab;
        game.sceneBackGround = background;
        game.colorA = new[] { new Color(1, 0.5f, 0.5f), new Color(0.5f, 1, 0.5f), new Color(0.5f, 0.5f, 1), new Color(1, 1, 0.5f) };
        game.colorB = new[] { new Color(1, 1, 0.5f), new Color(0.5f, 1, 1), new Color(1, 0.5f, 1), new Color(0.5f, 0.5f, 1) };

        ui.buttonSound = Button(ButtonId.Button_Sound_Mute, root);
        ui.buttonMoreGame = Button(ButtonId.Button_More_Game, root);
        ui.buttonShare = Button(ButtonId.Button_Share, root);
        ui.buttonRate = Button(ButtonId.Button_Rate, root);
        ui.buttonPreBottle = Button(ButtonId.Button_Previous_Bottle, root);
        ui.buttonNextBottle = Button(ButtonId.Button_Next_Bottle, root);
        ui.buttonFreeVideoCoin = Button(ButtonId.Button_Get_Coins, root);
        ui.panelReborn = Make("PanelReborn", root);
        ui.buttonRebornYes = Button(ButtonId.Button_BuyLife, ui.panelReborn);
        ui.buttonRebornNo = Button(ButtonId.Button_Retry, ui.panelReborn);
        ui.scoreCurrent = Add<UILabel>("Score", root);
        ui.scoreHighest = Add<UILabel>("Best", root);
        ui.scoreHigh = ui.scoreHighest.gameObject.AddComponent<Animation>();
        ui.scoreHigh.AddClip("rotate", 0.5f);
        ui.textDiamond = Add<UILabel>("Coins", root);
        ui.winAnimation = Make("WinBanner", root);
        ui.title = Make("Title", root);
        ui.panelTutorial = Make("PanelTutorial", root);
        ui.tutorialHand = Add<UISprite>("TutorialHand", ui.panelTutorial).gameObject;
    }

    GameObject Button(int id, GameObject parent)
    {
        return Add<UIButton>(ButtonIds.GetButtonName(id), parent).gameObject;
    }

    /// <summary>A press on the background, five frames of drag moves adding up to (dx, dy), and the release.</summary>
    public void Drag(float dx, float dy)
    {
        background.SendMessage("OnPress", true);
        for (int i = 0; i < 5; i++)
        {
            Host.Frame();
            background.SendMessage("OnDrag", new Vector2(dx / 5, dy / 5));
        }
        Host.Frame();
        background.SendMessage("OnPress", false);
        Host.Frame();
    }

    /// <summary>A tap on a shown object; false when no object of that name shows.</summary>
    public bool Click(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null)
            return false;
        go.SendMessage("OnClick");
        Host.Frame();
        return true;
    }

    public string Status()
    {
        var shown = new[] { ui.title, ui.panelTutorial, ui.panelReborn, ui.buttonFreeVideoCoin }.Where(go => go.activeInHierarchy).Select(go => go.name);
        string dialogs = string.Join(",", stateManager.ShownDialogs.Select(d => d.Key()));
        return "score " + ui.scoreCurrent.text + (ui.scoreCurrent.gameObject.activeInHierarchy ? "" : " (hidden)")
            + " | " + ui.scoreHighest.text + " | coins " + ui.textDiamond.text
            + " | shows: " + string.Join(",", shown) + " | dialogs: " + (dialogs == "" ? "none" : dialogs)
            + " | bottle " + game.bottleCurrent.transform.position;
    }
}
