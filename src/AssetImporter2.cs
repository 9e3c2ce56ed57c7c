/*
 * Builds the same kind of picture menu for a second group of six puzzle sets. Each Import method
 * turns one Set into a row of buttons under ButtonParent, each calling SpriteGenerator.OpenPicture
 * with its image index, and then stores that Set in AssetsScript.importedSet. The shared
 * references come from GetReferences, which is reached only through DeleteAll or
 * UnloadPreviousApp, so clearing the menu first is also what prepares an import. Calling an Import
 * twice without clearing adds a second row of buttons next to the first.
 */
using UnityEngine;
using UnityEngine.UI;

public class AssetImporter2 : MonoBehaviour
{
    public GameObject menuPrefab;

    public Set castlePuzzle, dragonPuzzle, forestPuzzle, horsePuzzle, oceanPuzzle, phantasyPuzzle;

    private AssetsScript assetsScript;

    private Transform mainMenu;
    private SpriteGenerator myScript;

    /// <summary>
    /// All three objects are looked up again on every call, so each clear picks up the current
    /// scene's objects. FindObjectOfType returns null when no active AssetsScript exists, and the
    /// later importedSet assignment would then throw.
    /// </summary>
    private void GetReferences()
    {
        mainMenu = GameObject.Find("ButtonParent").transform;
        myScript = Camera.main.GetComponent<SpriteGenerator>();
        assetsScript = FindObjectOfType<AssetsScript>();
    }


    public void DeleteAll()
    {
        GetReferences();
        // The array is sized from childCount and filled before anything is destroyed, so neither
        // loop depends on the hierarchy changing under it.
        GameObject[] assets = new GameObject[mainMenu.childCount];
        for (int i = 0; i != mainMenu.childCount; i++)
        {
            assets[i] = mainMenu.GetChild(i).gameObject;
        }
        for (int i = 0; i < assets.Length; i++)
        {
            DestroyImmediate(assets[i]);
        }
    }
    /// <summary>
    /// Removing the front child count times empties the container: with three children, the first
    /// child goes, then the new first, then the last.
    /// </summary>
    private void UnloadPreviousApp()
    {
        GetReferences();
        int count = mainMenu.childCount;
        for (int i = 0; i < count; i++)
        {
            DestroyImmediate(mainMenu.GetChild(0).gameObject);
        }
    }
    public void ImportCastlePuzzle()
    {


        // The loop bound is images.Length while icons come from menuIcons, so the two arrays must
        // line up index for index.
        for (int i = 0; i < castlePuzzle.images.Length; i++)
        {
            GameObject picture = Instantiate(menuPrefab);
            picture.transform.GetChild(0).GetComponent<Image>().sprite = castlePuzzle.menuIcons[i];
            // Names run Picture0, Picture1 and so on in image order, matching the index each
            // button passes on.
            picture.name = "Picture" + i.ToString();
            picture.transform.SetParent(mainMenu);
            // SetParent preserves world scale, so local scale is forced back to one to undo the
            // parent's scaling.
            picture.transform.localScale = Vector3.one;

            // Child 1 of the prefab is removed for the first ten buttons only; from i = 10 upward
            // it stays.
            if (i < 10)
            {
                DestroyImmediate(picture.transform.GetChild(1).gameObject);
            }
            Button button = picture.GetComponent<Button>();
            // The click passes a copy of i made on this pass; the loop variable itself would read
            // as images.Length whenever a button is clicked.
            int index = i; button.onClick.AddListener(() => myScript.OpenPicture(index));
        }
        assetsScript.importedSet = new Set();

        assetsScript.importedSet = castlePuzzle;
    }
    public void ImportDragonPuzzle()
    {


        for (int i = 0; i < dragonPuzzle.images.Length; i++)
        {
            GameObject picture = Instantiate(menuPrefab);
            picture.transform.GetChild(0).GetComponent<Image>().sprite = dragonPuzzle.menuIcons[i];
            picture.name = "Picture" + i.ToString();
            picture.transform.SetParent(mainMenu);
            picture.transform.localScale = Vector3.one;

            if (i < 10)
            {
                DestroyImmediate(picture.transform.GetChild(1).gameObject);
            }
            Button button = picture.GetComponent<Button>();
            int index = i; button.onClick.AddListener(() => myScript.OpenPicture(index));
        }
        assetsScript.importedSet = new Set();

        assetsScript.importedSet = dragonPuzzle;
    }
    public void ImportForestPuzzle()
    {


        for (int i = 0; i < forestPuzzle.images.Length; i++)
        {
            GameObject picture = Instantiate(menuPrefab);
            picture.transform.GetChild(0).GetComponent<Image>().sprite = forestPuzzle.menuIcons[i];
            picture.name = "Picture" + i.ToString();
            picture.transform.SetParent(mainMenu);
            picture.transform.localScale = Vector3.one;

            if (i < 10)
            {
                DestroyImmediate(picture.transform.GetChild(1).gameObject);
            }
            Button button = picture.GetComponent<Button>();
            int index = i; button.onClick.AddListener(() => myScript.OpenPicture(index));
        }
        assetsScript.importedSet = new Set();

        assetsScript.importedSet = forestPuzzle;
    }
    public void ImportHorsePuzzle()
    {


        for (int i = 0; i < horsePuzzle.images.Length; i++)
        {
            GameObject picture = Instantiate(menuPrefab);
            picture.transform.GetChild(0).GetComponent<Image>().sprite = horsePuzzle.menuIcons[i];
            picture.name = "Picture" + i.ToString();
            picture.transform.SetParent(mainMenu);
            picture.transform.localScale = Vector3.one;

            if (i < 10)
            {
                DestroyImmediate(picture.transform.GetChild(1).gameObject);
            }
            Button button = picture.GetComponent<Button>();
            int index = i; button.onClick.AddListener(() => myScript.OpenPicture(index));
        }
        assetsScript.importedSet = new Set();

        assetsScript.importedSet = horsePuzzle;
    }
    public void ImportoOceanPuzzle()
    {


        // With an empty images array nothing is built, yet importedSet is still replaced by
        // oceanPuzzle.
        for (int i = 0; i < oceanPuzzle.images.Length; i++)
        {
            GameObject picture = Instantiate(menuPrefab);
            picture.transform.GetChild(0).GetComponent<Image>().sprite = oceanPuzzle.menuIcons[i];
            picture.name = "Picture" + i.ToString();
            picture.transform.SetParent(mainMenu);
            picture.transform.localScale = Vector3.one;

            if (i < 10)
            {
                DestroyImmediate(picture.transform.GetChild(1).gameObject);
            }
            Button button = picture.GetComponent<Button>();
            int index = i; button.onClick.AddListener(() => myScript.OpenPicture(index));
        }
        assetsScript.importedSet = new Set();

        assetsScript.importedSet = oceanPuzzle;
    }
    public void ImportoPhantasyPuzzle()
    {


        for (int i = 0; i < phantasyPuzzle.images.Length; i++)
        {
            GameObject picture = Instantiate(menuPrefab);
            picture.transform.GetChild(0).GetComponent<Image>().sprite = phantasyPuzzle.menuIcons[i];
            picture.name = "Picture" + i.ToString();
            picture.transform.SetParent(mainMenu);
            picture.transform.localScale = Vector3.one;

            if (i < 10)
            {
                DestroyImmediate(picture.transform.GetChild(1).gameObject);
            }
            Button button = picture.GetComponent<Button>();
            int index = i; button.onClick.AddListener(() => myScript.OpenPicture(index));
        }
        assetsScript.importedSet = new Set();

        assetsScript.importedSet = phantasyPuzzle;
    }
}
