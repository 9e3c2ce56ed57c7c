/*
 * Fills a menu container with one button per image of a chosen puzzle set, then hands that set to
 * the shared AssetsScript. The five Import methods differ only in which Set they read. Each one
 * instantiates menuPrefab, sets its icon, parents it under the object named ButtonParent and wires
 * its click to SpriteGenerator.OpenPicture with the image index. Only GetReferences fills the
 * references they use, and only DeleteAll and UnloadPreviousApp call it, so one of those must run
 * first on this instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class AssetImporter : MonoBehaviour
{
    public GameObject menuPrefab;

    public Set naturePuzzle, animalPuzzle, catPuzzle, dogPuzzle, easterPuzzle;

    private AssetsScript assetsScript;

    private Transform mainMenu;
    private SpriteGenerator myScript;

    /// <summary>
    /// GameObject.Find matches by name and finds only active objects; if none is found, reading
    /// transform throws. Camera.main needs a camera tagged MainCamera.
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
        // Children are copied out first because DestroyImmediate detaches them at once, so
        // destroying while indexing by child number would skip every second one.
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
    private void UnloadPreviousApp()
    {
        GetReferences();
        int count = mainMenu.childCount;
        for (int i = 0; i < count; i++)
        {
            // The index is always 0 because each DestroyImmediate shifts the remaining children
            // down. count was taken before the loop, so the loop runs once per original child.
            DestroyImmediate(mainMenu.GetChild(0).gameObject);
        }
    }
    public void ImportNaturePuzzle()
    {


        // menuIcons is read with the same i, so it needs at least as many entries as images. An
        // empty images array builds nothing but still replaces importedSet.
        for (int i = 0; i < naturePuzzle.images.Length; i++)
        {
            GameObject picture = Instantiate(menuPrefab);
            picture.transform.GetChild(0).GetComponent<Image>().sprite = naturePuzzle.menuIcons[i];
            picture.name = "Picture" + i.ToString();
            picture.transform.SetParent(mainMenu);
            // SetParent keeps world scale by default, which changes localScale under a scaled
            // parent; resetting it to one makes each button match the prefab's own size.
            picture.transform.localScale = Vector3.one;

            // Only indices 0 to 9 lose the prefab's second child; with 12 images, buttons 10 and
            // 11 keep it.
            if (i < 10)
            {
                DestroyImmediate(picture.transform.GetChild(1).gameObject);
            }
            Button button = picture.GetComponent<Button>();
            // index is copied on each pass because a for loop shares one i across closures.
            // Capturing i directly would make every button pass images.Length.
            int index = i; button.onClick.AddListener(() => myScript.OpenPicture(index));
        }
        assetsScript.importedSet = new Set();

        assetsScript.importedSet = naturePuzzle;
    }
    public void ImportAnimalPuzzle()
    {


        for (int i = 0; i < animalPuzzle.images.Length; i++)
        {
            GameObject picture = Instantiate(menuPrefab);
            picture.transform.GetChild(0).GetComponent<Image>().sprite = animalPuzzle.menuIcons[i];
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

        assetsScript.importedSet = animalPuzzle;
    }
    public void ImportCatPuzzle()
    {


        for (int i = 0; i < catPuzzle.images.Length; i++)
        {
            GameObject picture = Instantiate(menuPrefab);
            picture.transform.GetChild(0).GetComponent<Image>().sprite = catPuzzle.menuIcons[i];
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

        assetsScript.importedSet = catPuzzle;
    }
    public void ImportDogPuzzle()
    {


        for (int i = 0; i < dogPuzzle.images.Length; i++)
        {
            GameObject picture = Instantiate(menuPrefab);
            picture.transform.GetChild(0).GetComponent<Image>().sprite = dogPuzzle.menuIcons[i];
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

        assetsScript.importedSet = dogPuzzle;
    }
    public void ImportEasterPuzzle()
    {


        for (int i = 0; i < easterPuzzle.images.Length; i++)
        {
            GameObject picture = Instantiate(menuPrefab);
            picture.transform.GetChild(0).GetComponent<Image>().sprite = easterPuzzle.menuIcons[i];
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

        assetsScript.importedSet = easterPuzzle;
    }
}
