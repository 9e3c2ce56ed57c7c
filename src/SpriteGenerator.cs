using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's controller on the main camera: holds the chosen picture, size and rotation setting,
/// opens the difficulty panel for a picked picture, starts, continues and leaves a puzzle, and
/// hands the pieces' events to AudioManager.
/// </summary>
public class SpriteGenerator : MonoBehaviour
{
    public static SpriteGenerator Instance;

    public static int keys;
    /// <summary>
    /// The set's name and the picture's index, e.g. "Nature3": the key of that picture's save.
    /// </summary>
    public static string selectedImage;
    public static int dificult;
    public static bool useRotation;
    /// <summary>
    /// The rotation setting saved with the selected picture's puzzle.
    /// </summary>
    public static bool useRotForSliderCheck;

    public static event System.Action GameStarted;

    public Text keysDisplay;
    public Transform topY, botY;
    public GameObject continuePuzzleButton, rotationCheckmark;
    public GameObject menuPanel, difficultyPanel, puzzlePanel;
    public GameObject[] getGemsButtons;
    public SliderScript slider;
    public PieceGenerator pieceGenerator;
    public Image preview;

    bool edgesOnly;

    /// <summary>
    /// Once per run, so a reloaded scene does not hand the same event on twice.
    /// </summary>
    static SpriteGenerator()
    {
        DragScript.InitAtStart();
        DragScript.OnPieceInPlace += pos => AudioManager.Instance.PlayPuzzleInPlaceSound();
        DragScript.OnPuzzleDone += () => AudioManager.Instance.PlayPuzzleDoneSound();
    }

    void Awake()
    {
        Instance = this;
        keys = PlayerPrefs.GetInt("keys");
        keysDisplay.text = keys.ToString();
    }

    public static bool IsThereVideo()
    {
        return RewardedVideo.IsReady();
    }

    public void ActivateGetGemsButtons()
    {
        foreach (GameObject button in getGemsButtons)
        {
            button.SetActive(IsThereVideo());
        }
    }

    public void PlayClickAudio()
    {
        AudioManager.Instance.PlayButtonClick();
    }

    /// <summary>
    /// A picture button of the menu: opens the difficulty panel for that picture of the imported
    /// set.
    /// </summary>
    public void OpenPicture(int index)
    {
        PlayClickAudio();
        Set set = FindObjectOfType<AssetsScript>().importedSet;
        selectedImage = set.name + index;
        pieceGenerator.tex = set.images[index];
        useRotForSliderCheck = PlayerPrefs.GetInt(selectedImage + "Rotation") == 1;
        // Off first, so the panel's OnEnable loads this picture's save even when it is open.
        difficultyPanel.SetActive(false);
        difficultyPanel.SetActive(true);
    }

    public void ToggleRotation()
    {
        rotationCheckmark.SetActive(!rotationCheckmark.activeSelf);
        slider.CheckIfContinueIsAvailable();
    }

    public void StartNewPuzzle()
    {
        StartPuzzle(false);
    }

    public void ContinuePuzzle()
    {
        StartPuzzle(true);
    }

    void StartPuzzle(bool isContinue)
    {
        useRotation = rotationCheckmark.activeSelf;
        edgesOnly = false;
        difficultyPanel.SetActive(false);
        menuPanel.SetActive(false);
        puzzlePanel.SetActive(true);
        preview.sprite = pieceGenerator.tex;

        if (GameStarted != null)
            GameStarted();

        pieceGenerator.GeneratePuzzle(dificult, isContinue);
    }

    /// <summary>
    /// Saves the pieces, the size and the rotation setting for the picture, then leaves the puzzle.
    /// </summary>
    public void BackToMenu()
    {
        PieceGenerator.SavePiecesPositions();
        PlayerPrefs.SetInt(selectedImage + "LastDiff", dificult);
        PlayerPrefs.SetInt(selectedImage + "Rotation", useRotation ? 1 : 0);
        PieceGenerator.DestroyPieces();
        puzzlePanel.SetActive(false);
        menuPanel.SetActive(true);
    }

    public void ToggleEdgesOnly()
    {
        edgesOnly = !edgesOnly;
        if (edgesOnly)
            PieceGenerator.ShowEdgesOnly();
        else
            PieceGenerator.ShowAll();
    }
}
