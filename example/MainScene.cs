/*
 * Builds the Main scene for the engine host. Build makes each root through Root, so that the root
 * is listed and starts inactive. It then adds components and fills their fields. Only its last
 * loop activates the roots, so the scripts' Awake and OnEnable run after every reference they read
 * is in place. Reflection fills each AssetImporter type's public Set fields from Pictures and
 * binds that set's import method to a menu button; it also stores the twelve edge templates in
 * PieceGenerator fields named by side and kind. bundleAddress must be set before Build runs, as
 * Program.Start does.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the game's one scene in code, as the engine would load it: the objects, their fields
/// and the buttons' wiring, with blank placeholder art (sprites, edge meshes, sounds) and twelve
/// pictures in each of the 25 sets. Objects are built inactive and activated at the end.
/// </summary>
public static class MainScene
{
    public const string Name = "Main";

    /// <summary>Where GetBundle downloads the promo bundle from.</summary>
    public static string bundleAddress;

    public static void Build()
    {
        // Collects every object made without a parent so the closing loop can activate it;
        // children are not listed, because they wake along with their root.
        var roots = new List<GameObject>();
        GameObject Root(string name, bool rect = false)
        {
            GameObject root = Make(name, null, rect);
            roots.Add(root);
            return root;
        }

        // The camera is the first root, so on activation its SpriteGenerator gets Awake before the
        // other roots' scripts. The MainCamera tag is what Unity's Camera.main looks up, and
        // Program uses Camera.main to turn piece positions into screen points.
        GameObject cameraObject = Root("Main Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0, 0, -10);
        cameraObject.AddComponent<Camera>();
        SpriteGenerator game = cameraObject.AddComponent<SpriteGenerator>();

        GameObject audioObject = Root("AudioManager");
        AudioManager audio = audioObject.AddComponent<AudioManager>();
        audio.musicAsrc = audioObject.AddComponent<AudioSource>();
        audio.musicAsrc.clip = new AudioClip { name = "Music" };
        audio.musicAsrc.playOnAwake = true;
        audio.effectsAsrc = audioObject.AddComponent<AudioSource>();
        audio.buttonClickSound = new AudioClip { name = "ButtonClick" };
        audio.puzzleInPlaceSound = new AudioClip { name = "PieceInPlace" };
        audio.puzzleDoneSound = new AudioClip { name = "PuzzleDone" };
        audio.beginDragSound = new AudioClip { name = "BeginDrag" };
        audio.endDragSound = new AudioClip { name = "EndDrag" };

        // Every button made here plays the click sound through game before its own calls, which
        // run in the order given; game already holds the camera's SpriteGenerator by the time this
        // is first called.
        Button MakeButton(string name, Transform parent, params UnityAction[] calls)
        {
            Button button = Make(name, parent, true).AddComponent<Button>();
            button.onClick.AddListener(game.PlayClickAudio);
            foreach (UnityAction call in calls)
                button.onClick.AddListener(call);
            return button;
        }

        // Never active: the prefabs and the edge templates.
        GameObject prefabs = Make("Prefabs", null);
        // Prefabs is never listed in roots, so it and its children stay inactive and their scripts
        // never get Awake; a copy made with Instantiate is woken as it is made.
        GameObject pictureButton = Make("PictureButton", prefabs.transform, true);
        pictureButton.AddComponent<Button>();
        Make("Icon", pictureButton.transform, true).AddComponent<Image>();
        Make("New", pictureButton.transform, true).AddComponent<Image>();
        GameObject piece = Make("Piece", prefabs.transform);
        piece.AddComponent<BoxCollider2D>();
        // mFilter points at the piece's own MeshFilter; when the piece is copied with Instantiate,
        // that reference is redirected to the copy's filter, so each copy holds its own.
        piece.AddComponent<DragScript>().mFilter = piece.AddComponent<MeshFilter>();
        GameObject promoEntry = Make("PromoEntry", prefabs.transform, true);
        promoEntry.AddComponent<Button>();
        Make("Icon", promoEntry.transform, true).AddComponent<Image>();

        GameObject canvasObject = Root("Canvas", true);
        // The canvas is placed at the screen's centre in pixels; Program takes a UI object's
        // transform.position directly as the pointer's screen position.
        canvasObject.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f);
        Canvas canvas = canvasObject.AddComponent<Canvas>();

        Transform menu = Make("Menu", canvasObject.transform, true).transform;
        GameObject assets = Root("Assets");
        assets.AddComponent<AssetsScript>();
        foreach (Type type in new[] { typeof(AssetImporter), typeof(AssetImporter2), typeof(AssetImporter3), typeof(AssetImporter4) })
        {
            Component importer = assets.AddComponent(type);
            type.GetField("menuPrefab").SetValue(importer, pictureButton);
            foreach (FieldInfo field in type.GetFields())
            {
                if (field.FieldType != typeof(Set))
                    continue;
                // For a field named naturePuzzle (12 characters), Substring(1, 12 - 6 - 1) gives
                // ature, and the upper-cased first letter makes Nature. The set, its button and
                // the import method are all found by that name, and a field name shorter than
                // seven characters makes Substring throw.
                string setName = char.ToUpper(field.Name[0]) + field.Name.Substring(1, field.Name.Length - "Puzzle".Length - 1);
                field.SetValue(importer, Pictures(setName));
                // Takes the first public method whose name starts with Impor and ends with the set
                // name plus Puzzle, such as ImportNaturePuzzle; if there is none, import is null
                // and creating the delegate below throws.
                MethodInfo import = Array.Find(type.GetMethods(), method => method.Name.StartsWith("Impor") && method.Name.EndsWith(setName + "Puzzle"));
                // After the click sound, the set's button runs the importer's DeleteAll and then
                // its import method, both bound to this importer instance.
                MakeButton(setName, menu, (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), importer, "DeleteAll"), (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), importer, import));
            }
        }
        ((RectTransform)Make("ButtonParent", menu, true).transform).offsetMin = new Vector2(0, -4550);
        // Set before activation because SpriteGenerator's Awake writes the saved key count into
        // this Text.
        game.keysDisplay = Make("Keys", menu, true).AddComponent<Text>();
        MakeButton("MusicOff", menu, audio.MuteMusic);
        MakeButton("MusicOn", menu, audio.EnableMusic);
        MakeButton("EffectsOff", menu, audio.MuteEffects);
        MakeButton("EffectsOn", menu, audio.EnableEffects);
        MakeButton("SwitchScene", menu).gameObject.AddComponent<switch_scenes>().sceneName = Name;
        GameObject promoButton = MakeButton("CrossPromoButton", menu).gameObject;
        promoButton.SetActive(false);
        Transform promoButtons = Make("PromoButtons", menu, true).transform;

        game.menuPanel = menu.gameObject;
        game.difficultyPanel = Make("DifficultyPanel", canvasObject.transform, true);
        // Starts off, so OpenPicture's off-then-on toggle sends OnEnable through the panel's
        // children, the slider's SliderScript among them, on every opening.
        game.difficultyPanel.SetActive(false);
        Transform difficulty = game.difficultyPanel.transform;
        Text pieces = Make("Pieces", difficulty, true).AddComponent<Text>();
        GameObject sliderObject = Make("Slider", difficulty, true);
        Slider slider = sliderObject.AddComponent<Slider>();
        slider.minValue = 9;
        slider.maxValue = 225;
        game.slider = sliderObject.AddComponent<SliderScript>();
        game.slider.difDisplay = pieces;
        slider.onValueChanged.AddListener(game.slider.SliderChange);
        Button rotation = MakeButton("Rotation", difficulty, game.ToggleRotation);
        // The checkmark's activeSelf is the rotation setting itself: ToggleRotation flips it and
        // StartPuzzle copies it into useRotation.
        game.rotationCheckmark = Make("RotationCheckmark", rotation.transform, true);
        game.rotationCheckmark.SetActive(false);
        MakeButton("NewPuzzle", difficulty, game.StartNewPuzzle);
        game.continuePuzzleButton = MakeButton("Continue", difficulty, game.ContinuePuzzle).gameObject;

        game.puzzlePanel = Make("PuzzlePanel", canvasObject.transform, true);
        game.puzzlePanel.SetActive(false);
        Transform puzzle = game.puzzlePanel.transform;
        MakeButton("Back", puzzle, game.BackToMenu);
        MakeButton("Edges", puzzle, game.ToggleEdgesOnly);
        GameObject preview = Make("Preview", puzzle, true);
        game.preview = preview.AddComponent<Image>();
        preview.AddComponent<PreviewDragScript>().parentCanvasOfImageToMove = canvas;
        game.getGemsButtons = new[] { MakeButton("GetGemsMenu", menu).gameObject, MakeButton("GetGemsPuzzle", puzzle).gameObject };
        foreach (GameObject getGems in game.getGemsButtons)
            getGems.SetActive(false);

        GameObject daily = Make("DailyReward", canvasObject.transform, true);
        MakeButton("Collect", daily.transform, daily.AddComponent<DailyChallangeScript>().CollectReward);

        PieceGenerator generator = game.pieceGenerator = Root("PieceGenerator").AddComponent<PieceGenerator>();
        generator.sourceMat = new Material { name = "PuzzleMaterial" };
        generator.bgRend = Root("Background").AddComponent<SpriteRenderer>();
        generator.puzzleGrid = Root("PuzzleGrid").transform;
        generator.piecePrefab = piece;
        // Twelve edge templates go under Prefabs, one per side and kind. Each is turned -90
        // degrees per side step (top 0, right -90, bot -180, left -270) and gets a four-vertex
        // mesh whose second vertex sits at y equal to tip: I 0.75, R 0.5, U 0.25. The object name,
        // such as rightU, is also the PieceGenerator field the filter is stored in.
        string[] sides = { "top", "right", "bot", "left" };
        for (int side = 0; side < sides.Length; side++)
        {
            foreach ((string kind, float tip) in new[] { ("I", 0.75f), ("R", 0.5f), ("U", 0.25f) })
            {
                GameObject edge = Make(sides[side] + kind, prefabs.transform);
                edge.transform.eulerAngles = new Vector3(0, 0, -90 * side);
                MeshFilter filter = edge.AddComponent<MeshFilter>();
                filter.sharedMesh = new Mesh { vertices = new[] { new Vector3(-0.5f, 0.5f), new Vector3(0, tip), new Vector3(0.5f, 0.5f), Vector3.zero } };
                typeof(PieceGenerator).GetField(sides[side] + kind).SetValue(generator, filter);
            }
        }
        game.topY = Root("TopY").transform;
        game.topY.position = new Vector3(0, 2.4f);
        game.botY = Root("BotY").transform;
        game.botY.position = new Vector3(0, -2.1f);

        GetBundle bundle = Root("GetBundle").AddComponent<GetBundle>();
        bundle.bundleWebLocation = bundleAddress;
        bundle.buttonParent = (RectTransform)promoButtons;
        bundle.crossPromoButton = promoButton;
        bundle.crossPrefab = promoEntry;

        foreach (GameObject root in roots)
            root.SetActive(true);
    }

    /// <summary>A root is made inactive; a child stays active under its parent.</summary>
    static GameObject Make(string name, Transform parent, bool rect = false)
    {
        GameObject obj = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // An inactive root keeps AddComponent from waking a component before Build has set its
        // fields; within Build every parent descends from such a root, so a child stays asleep
        // until its root is activated.
        if (parent == null)
            obj.SetActive(false);
        else
            obj.transform.SetParent(parent, false);
        return obj;
    }

    /// <summary>Twelve blank pictures and their menu icons, e.g. "Nature0" and "Nature0Icon".</summary>
    static Set Pictures(string setName)
    {
        var set = new Set { name = setName, images = new Sprite[12], menuIcons = new Sprite[12] };
        for (int i = 0; i < 12; i++)
        {
            set.images[i] = new Sprite { name = setName + i, texture = new Texture2D { name = setName + i } };
            set.menuIcons[i] = new Sprite { name = setName + i + "Icon" };
        }
        return set;
    }
}
