// The start: it does Unity's part as the scripts' host. It builds the scene that the scripts
// expect, activates it, runs frames of 0.02 s and reads typed commands from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the console version of the game's scene, wires the scripts' fields to the objects it
/// makes, and turns each typed command into the calls that Unity would make for a click, a drag or
/// passing time. The root and the tray pieces' Movement scripts are kept so that show can walk the
/// tree and replay can reset every piece.
/// </summary>
public class Scene
{
    /// <summary>
    /// Printed once at start, and again for an unknown command or a command whose arguments fail to
    /// parse.
    /// </summary>
    const string usage = "commands: click NAME | drag NAME X Y | wait SECONDS | show";
    /// <summary>
    /// The field initializer runs when the constructor starts, after Load has cleared PlayerLoop,
    /// so the root is registered with the new scene's objects. Every object hangs under it, and
    /// show starts its walk here.
    /// </summary>
    public readonly GameObject root = new GameObject("Scene");
    /// <summary>
    /// Filled by the constructor's parts loop with one Movement per tray piece, so the replay
    /// action can reset each of them.
    /// </summary>
    readonly List<Movement> pieces = new List<Movement>();

    public static void Main()
    {
        Console.WriteLine(usage);
        var scene = Load();
        // ReadLine returns null at the end of input, which ends the loop and the program.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            try
            {
                scene.Run(line);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                // A FormatException comes from a bad number in drag or wait, and an
                // IndexOutOfRangeException from missing arguments. For example, a bare "click"
                // finds no target, reaches the second click case and reads word[1]. Any other
                // exception leaves Main.
                Console.WriteLine(usage);
            }
        }
    }

    /// <summary>
    /// Loads the scene as a new run does: no objects or timers from before and the scripts'
    /// statics at their defaults, so that this scene's objects register; then every object
    /// wakes and one frame runs.
    /// </summary>
    public static Scene Load()
    {
        // Without this, objects from an earlier scene could still be found by GameObject.Find, and
        // their pending invokes would still fire in the new scene's frames.
        PlayerLoop.Clear();
        // Every writable static of the scripts' assembly goes back to its default: value types get
        // a new default instance (an int counter becomes 0) and references become null. Constants
        // and readonly fields are skipped. Nulling the singletons matters: SoundManager's Awake,
        // for example, keeps the first new object as _instance instead of destroying it as a
        // second copy.
        foreach (var field in typeof(MainMenu).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            if (!field.IsLiteral && !field.IsInitOnly)
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        // Every component is added while the root is inactive, so no script wakes before all the
        // fields are wired.
        var scene = new Scene();
        // Activating the root walks the tree in child order and calls Awake and OnEnable on the
        // scripts of each object that is active itself. Objects made inactive, and everything
        // under them, stay asleep until they are shown.
        scene.root.SetActive(true);
        // This first frame calls Start and then Update on every live script.
        PlayerLoop.Frame();
        return scene;
    }

    /// <summary>Runs one typed command.</summary>
    public void Run(string line)
    {
        // RemoveEmptyEntries lets repeated spaces pass, and a blank line does nothing.
        var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 0)
            return;
        // Find matches only objects that are active in the hierarchy, so a name that is hidden, or
        // does not exist, gives null and falls through to the message case.
        var target = word.Length > 1 ? GameObject.Find(word[1]) : null;
        switch (word[0])
        {
            // A button that is hidden or not interactable gets the message instead. The frame
            // after the handler lets Start, Update and any invokes that are due react before the
            // next command.
            case "click" when target?.GetComponent<Button>() is Button button && button.interactable:
                button.onClick?.Invoke();
                PlayerLoop.Frame();
                break;
            case "click":
                Console.WriteLine(word[1] + " is no button on screen that can be clicked");
                break;
            // Imitates a mouse drag on an object with an enabled BoxCollider2D. The one frame
            // between OnMouseDrag and OnMouseUp lets Physics and Update run once while the pointer
            // is at the new point.
            case "drag" when target?.GetComponent<BoxCollider2D>() is BoxCollider2D collider && collider.enabled:
                PlayerLoop.Send(target, "OnMouseDown");
                // Parsed with the invariant culture, so "36.5" reads the same in any locale.
                // Camera maps screen to world one to one, so these are world coordinates.
                Input.mousePosition = new Vector3(float.Parse(word[2], CultureInfo.InvariantCulture), float.Parse(word[3], CultureInfo.InvariantCulture), 0);
                PlayerLoop.Send(target, "OnMouseDrag");
                PlayerLoop.Frame();
                PlayerLoop.Send(target, "OnMouseUp");
                break;
            case "drag":
                Console.WriteLine(word[1] + " is no piece on screen that can be grabbed");
                break;
            case "wait":
                // The number of frames is the seconds divided by the 0.02 s frame, rounded: "wait
                // 1" runs 50 frames and "wait 0.9" runs 45. A zero or negative time runs none.
                for (int i = (int)Math.Round(double.Parse(word[1], CultureInfo.InvariantCulture) / PlayerLoop.frameTime); i > 0; i--)
                    PlayerLoop.Frame();
                break;
            case "show":
                Show(root.transform, "");
                break;
            default:
                Console.WriteLine(usage);
                break;
        }
    }

    /// <summary>Prints the active objects, indented by hierarchy.</summary>
    void Show(Transform transform, string indent)
    {
        var target = transform.gameObject;
        // Returning before the child loop hides the whole subtree of an inactive object, even
        // children that are active themselves.
        if (!target.activeSelf)
            return;
        var image = target.GetComponent<Image>();
        var button = target.GetComponent<Button>();
        // Prints, for example, "wheel (20, 8) size 8x8". The invariant culture and "0.##" keep at
        // most two decimals with a dot. The rotation, size and button parts appear only for a
        // nonzero z angle, an Image and a Button.
        Console.WriteLine(FormattableString.Invariant($"{indent}{target.name} ({transform.position.x:0.##}, {transform.position.y:0.##})")
            + (transform.eulerAngles.z == 0 ? "" : FormattableString.Invariant($" turned {transform.eulerAngles.z:0.##}"))
            + (image == null ? "" : FormattableString.Invariant($" size {image.rectTransform.sizeDelta.x:0.##}x{image.rectTransform.sizeDelta.y:0.##}"))
            + (button == null ? "" : button.interactable ? " interactable" : " not interactable"));
        // Each level deeper adds two spaces of indent.
        for (int i = 0; i < transform.childCount; i++)
            Show(transform.GetChild(i), indent + "  ");
    }

    /// <summary>The scene as the editor would have saved it, built under an inactive root.</summary>
    Scene()
    {
        // The root is deactivated before anything is added, because AddComponent wakes a script at
        // once on an object that is active in the hierarchy.
        root.SetActive(false);
        // Every manager script sits on this one object. Activate and Frame walk the components
        // list in order, so the order of these adds is the order of their Awake, Start and Update
        // calls.
        var manager = Make("GameManager", root);
        var menu = manager.AddComponent<MainMenu>();
        var locks = manager.AddComponent<LockButton>();
        var balloons = manager.AddComponent<BalloonController>();
        var finish = manager.AddComponent<PuzzleCompleteButtonIntractive>();
        var puzzle = manager.AddComponent<PuzzleGameObjectManager>();
        // The manager's own AudioSource, whose Play prints "GameManager sound plays".
        manager.AddComponent<AudioSource>();
        var sound = manager.AddComponent<SoundManager>();
        var police = manager.AddComponent<PoliceLightOnOff>();

        menu.backGroundMainMenu = Make("backGroundMainMenu", root);
        Button("firstCarPuzzle", menu.backGroundMainMenu, menu.FirstCarPuzzleBtn);
        Button("secondCarPuzzle", menu.backGroundMainMenu, menu.SecondCarPuzzleBtn);
        // Placed at (90, 55) on the main menu background.
        Make("sun", menu.backGroundMainMenu, 90, 55).AddComponent<Rotate>();

        menu.settingButton = Button("settingButton", root, menu.SettingButtonPanel);
        // The setting button starts hidden.
        menu.settingButton.SetActive(false);
        menu.settingPanel = Make("settingPanel", root, active: false);
        menu.rateButton = Button("rateButton", menu.settingPanel, menu.RateButton);
        Button("moreGamesButton", menu.settingPanel, menu.MoreGames);
        menu.doneButton = Button("doneButton", menu.settingPanel, menu.DoneButton);

        locks.unlockPanelReuest = Make("unlockPanelReuest", root, active: false);
        // UnlockPanelRequest shows the OK button of the open set.
        locks.okButton = new[] { Button("okButtonFirst", locks.unlockPanelReuest, locks.ClickOkay), Button("okButtonSecond", locks.unlockPanelReuest, locks.CkickOkaySecond) };
        // Both OK buttons start hidden.
        Array.ForEach(locks.okButton, okButton => okButton.SetActive(false));
        Button("crossButton", locks.unlockPanelReuest, locks.Cross);

        menu.gameScene = Make("gameScene", root, active: false);
        // Bound to the reset buttons of both sets: it resets the menu first, then each tray piece.
        Action replay = () =>
        {
            menu.Reset();
            foreach (var piece in pieces)
                piece.Reset();
        };
        // Each pass declares fresh locals, so every open and back closure acts on its own set's
        // selection and car puzzle.
        foreach (var set in new[] { "First", "Second" })
        {
            // A level of the set opens its car puzzle with the board; its back buttons go back.
            var select = Make("selectScene" + set, root, active: false);
            var carPuzzle = Make("carPuzzle" + set, root, active: false);
            // Both sets open the same shared board, menu.gameScene.
            Action open = () =>
            {
                select.SetActive(false);
                carPuzzle.SetActive(true);
                menu.gameScene.SetActive(true);
            };
            Action back = () =>
            {
                carPuzzle.SetActive(false);
                menu.gameScene.SetActive(false);
                select.SetActive(true);
            };
            Button("level" + set + "1", select, open);
            // One-element arrays, because the lock script's fields are arrays. The lock icon sits
            // beside level 2 and asks to unlock it.
            var lockedLevel = new[] { Button("level" + set + "2", select, open) };
            var lockIcon = new[] { Button("lock" + set + "2", select, locks.UnlockPanelRequest) };
            var backButton = Button("backButtonGameScene" + set, carPuzzle, back);
            // The two sets' panels are named differently: "resetpanel" and "resetpanel1".
            var panel = Make(set == "First" ? "resetpanel" : "resetpanel1", carPuzzle, active: false);
            // The handler is null, so clicking next only runs a frame, because Run invokes onClick
            // through ?..
            var next = Button("nextButton" + set, panel, null);
            var reset = Button("resetButton" + set, panel, replay);
            var backFinish = Button("backButton" + set, panel, back);
            // The finish buttons rest disabled until a confirm or the fourth star enables them.
            foreach (var finishButton in new[] { next, reset, backFinish })
                finishButton.GetComponent<Button>().interactable = false;
            // Five hidden stars named, for example, "starFirst1" to "starFirst5".
            var stars = Enumerable.Range(1, 5).Select(i => Make("star" + set + i, panel, active: false)).ToArray();
            if (set == "First")
            {
                (menu.selectSceneFirst, menu.carPuzzleFirst, menu.backButtonGameSceneFirst, menu.resetpanel, menu.starResetButton) = (select, carPuzzle, backButton, panel, stars);
                (locks.lockButtonFirst, locks.interctableButtonFirst) = (lockIcon, lockedLevel);
                (finish.nextButtonFirst, finish.resetButtonFirst, finish.backButtonFirst) = (next, reset, backFinish);
            }
            else
            {
                (menu.selectSceneSecond, menu.carPuzzleSecond, menu.backButtonGameSceneSecond, menu.resetpanel1, menu.starResetButton1) = (select, carPuzzle, backButton, panel, stars);
                (locks.lockButtonSecond, locks.interctableButtonSecond) = (lockIcon, lockedLevel);
                (finish.nextButtonSecond, finish.resetButtonSecond, finish.backButtonSecond) = (next, reset, backFinish);
            }
        }

        // Everything from here on is built once and shared by both sets.
        var board = menu.gameScene;
        puzzle.upperPanelFirstPuzzle = Make("upperPanelFirstPuzzle", board, 50, 70);
        var tween = puzzle.upperPanelFirstPuzzle.AddComponent<TweenPosition>();
        (tween.from, tween.to, tween.duration, tween.enabled) = (new Vector3(50, 70, 0), new Vector3(50, 55, 0), 1, false);
        puzzle.startEngine = Make("startEngine", board, active: false);
        puzzle.Lights1 = Make("Lights1", board, active: false);
        puzzle.Light2 = Make("Light2", board, active: false, tag: "1");
        police.policeLight = Make("policeLight", board, active: false);
        puzzle.HornSOund = Make("HornSOund", board, active: false);
        // The same three objects also fill the balloon controller's three fields.
        menu.BaloonSpwan = new[] { "First", "Second", "Third" }.Select(n => Make("balloon" + n, board, active: false)).ToArray();
        (balloons.particleBallonFirst, balloons.particleBallonSecond, balloons.particleBallonThird) = (menu.BaloonSpwan[0], menu.BaloonSpwan[1], menu.BaloonSpwan[2]);
        sound.giveAwardWords = Enumerable.Range(1, 5).Select(i => Make("awardWord" + i, board, active: false)).ToArray();

        // Each part: the size it takes in play, its slot (with one child), the part that shows
        // on the car, and the piece in the tray, all with one tag.
        var parts = new[] { ("wheel", 20f, 8f, 8f, 35f, 25f, 10f), ("body", 80f, 8f, 16f, 60f, 30f, 20f) };
        var inPlay = new List<GameObject>();
        var slots = new List<GameObject>();
        var onCar = new List<GameObject>();
        foreach (var (tag, x, y, width, slotX, slotY, playWidth) in parts)
        {
            inPlay.Add(Make(tag + "InPlay", board, active: false, tag: tag));
            // The object in play takes the in-play width and a height of 10.
            inPlay.Last().GetComponent<RectTransform>().sizeDelta = new Vector2(playWidth, 10);
            var slot = Make(tag + "Slot", board, slotX, slotY, tag: tag);
            // The slot's collider has the size of the part in play.
            slot.AddComponent<BoxCollider2D>().size = new Vector2(playWidth, 10);
            slot.AddComponent<ColliderEnable>();
            // The slot's one child is given the slot's own coordinates, because Make sets world
            // positions directly and a parent adds no offset.
            Make(tag + "SlotGlow", slot, slotX, slotY);
            slots.Add(slot);
            // The part on the car sits where its slot is. Its AudioSource prints, for example,
            // "wheelOnCar sound plays".
            onCar.Add(Make(tag + "OnCar", board, slotX, slotY, active: false, tag: tag));
            onCar.Last().AddComponent<AudioSource>();
            var piece = Make(tag, board, x, y, tag: tag);
            // The tray image is the part's width by 8.
            piece.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(width, 8);
            piece.AddComponent<CollisionDetection>();
            pieces.Add(piece.AddComponent<Movement>());
        }
        (puzzle.gamePlayElements, puzzle.bottomElemetns, puzzle.puzzleObject) = (inPlay.ToArray(), slots.ToArray(), onCar.ToArray());
    }

    static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, bool active = true, string tag = "Untagged")
    {
        // Transform.position here is a plain world position, so x and y place the object on screen
        // whatever its parent.
        var made = new GameObject(name) { tag = tag };
        made.transform.position = new Vector3(x, y, 0);
        // The parent is set before SetActive, so the new object's active state follows its parent:
        // under the inactive root, deactivating it wakes or stops nothing.
        made.transform.SetParent(parent.transform);
        made.SetActive(active);
        return made;
    }

    static GameObject Button(string name, GameObject parent, Action onClick)
    {
        var made = Make(name, parent);
        // Returns the GameObject, not the Button, because the scripts' fields hold GameObjects.
        made.AddComponent<Button>().onClick = onClick;
        return made;
    }
}
