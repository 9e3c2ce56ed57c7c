/*
 * Fills the UI container named ButtonParent with one button per picture of a chosen Set and
 * records that Set in AssetsScript.importedSet. GetReferences finds the container, the main
 * camera's SpriteGenerator and the scene's AssetsScript. Only DeleteAll and UnloadPreviousApp call
 * it, so one of them has to run on this instance before any Import method, because those methods
 * use the fields without looking them up. Each Import method instantiates menuPrefab per image and
 * sets its icon, name, parent and scale. It removes the second child of the first ten buttons and
 * wires each click to OpenPicture with that button's index.
 */
using UnityEngine;
using UnityEngine.UI;

public class AssetImporter3 : MonoBehaviour
{

    /// <summary>
    /// Template for each picture button: it needs a Button on its root, an Image on child 0, and a
    /// child 1 wherever an index below 10 is imported.
    /// </summary>
    public GameObject menuPrefab;

    public Set flowerPuzzle;
    public Set christmasPuzzle;
    public Set owlPuzzle;
    public Set musicPuzzle;
    public Set lovePuzzle;
    public Set fairyPuzzle;
    public Set stormPuzzle;
    public Set foodPuzzle;

    AssetsScript assetsScript;
    Transform mainMenu;

    SpriteGenerator myScript;

    void GetReferences()
    {
        // GameObject.Find returns only active objects, so a missing or inactive ButtonParent makes
        // the .transform access throw a NullReferenceException here.
        mainMenu = GameObject.Find("ButtonParent").transform;
        myScript = Camera.main.GetComponent<SpriteGenerator>();

        assetsScript = FindObjectOfType<AssetsScript>();
    }

    public void DeleteAll()
    {
        GetReferences();

        // Children are copied into an array first because DestroyImmediate detaches a child at
        // once, which would shift later indices and shrink childCount while a single loop walked
        // them.
        GameObject[] buttons = new GameObject[mainMenu.childCount];
        for (int i = 0; i < mainMenu.childCount; i++)
        {

            buttons[i] = mainMenu.GetChild(i).gameObject;

        }

        for (int i = 0; i < buttons.Length; i++)
        {
            DestroyImmediate(buttons[i]);
        }
    }

    void UnloadPreviousApp()
    {
        GetReferences();

        // The count is taken once at the start and child 0 is destroyed on each pass, because each
        // removal moves the next child into slot 0; with 3 children the loop runs for i = 3, 2, 1.
        for (int i = mainMenu.childCount; i > 0; i--)
        {
            DestroyImmediate(mainMenu.GetChild(0).gameObject);
        }
    }

    public void ImportFlowerPuzzle()
    {
        // The loop runs over images but reads menuIcons[i], so menuIcons needs at least as many
        // entries as images or an IndexOutOfRangeException stops the loop part-way, leaving the
        // buttons made so far.
        for (int i = 0; i < flowerPuzzle.images.Length; i++)
        {
            GameObject newMenuPrefab = Instantiate(menuPrefab);
            newMenuPrefab.transform.GetChild(0).GetComponent<Image>().sprite = flowerPuzzle.menuIcons[i];
            newMenuPrefab.name = "Picture" + i;
            // SetParent keeps the world transform by default, which can change the local scale
            // under a scaled parent; resetting localScale afterwards gives every button scale one
            // relative to the container.
            newMenuPrefab.transform.SetParent(mainMenu);
            newMenuPrefab.transform.localScale = Vector3.one;

            // Only indices 0 to 9 lose child 1: with 15 images, Picture0 to Picture9 have it
            // destroyed and Picture10 to Picture14 keep it.
            if (i < 10)
            {
                DestroyImmediate(newMenuPrefab.transform.GetChild(1).gameObject);
            }

            Button button = newMenuPrefab.GetComponent<Button>();
            // index is copied per iteration because a lambda capturing the for variable i would
            // see its final value; with 15 images every button would then call OpenPicture(15).
            int index = i; button.onClick.AddListener(() => myScript.OpenPicture(index));
        }

        assetsScript.importedSet = new Set();
        // Set is a class, so importedSet now refers to the same object as flowerPuzzle.
        assetsScript.importedSet = flowerPuzzle;
    }

    public void ImportChristmasPuzzle()
    {
        // Names restart at Picture0 on every import, so importing twice without clearing leaves
        // two buttons with each name.
        for (int i = 0; i < christmasPuzzle.images.Length; i++)
        {
            GameObject newMenuPrefab = Instantiate(menuPrefab);
            newMenuPrefab.transform.GetChild(0).GetComponent<Image>().sprite = christmasPuzzle.menuIcons[i];
            newMenuPrefab.name = "Picture" + i;
            newMenuPrefab.transform.SetParent(mainMenu);
            newMenuPrefab.transform.localScale = Vector3.one;

            if (i < 10)
            {
                DestroyImmediate(newMenuPrefab.transform.GetChild(1).gameObject);
            }

            Button button = newMenuPrefab.GetComponent<Button>();
            int index = i; button.onClick.AddListener(() => myScript.OpenPicture(index));
        }

        assetsScript.importedSet = new Set();
        assetsScript.importedSet = christmasPuzzle;
    }

    public void ImportOwlPuzzle()
    {
        // New buttons are appended after any existing children, while the indices passed to
        // OpenPicture still count from 0 within this set.
        for (int i = 0; i < owlPuzzle.images.Length; i++)
        {
            GameObject newMenuPrefab = Instantiate(menuPrefab);
            newMenuPrefab.transform.GetChild(0).GetComponent<Image>().sprite = owlPuzzle.menuIcons[i];
            newMenuPrefab.name = "Picture" + i;
            newMenuPrefab.transform.SetParent(mainMenu);
            newMenuPrefab.transform.localScale = Vector3.one;

            if (i < 10)
            {
                DestroyImmediate(newMenuPrefab.transform.GetChild(1).gameObject);
            }

            Button button = newMenuPrefab.GetComponent<Button>();
            int index = i; button.onClick.AddListener(() => myScript.OpenPicture(index));
        }

        assetsScript.importedSet = new Set();
        assetsScript.importedSet = owlPuzzle;
    }

    public void ImporLovePuzzle()
    {
        // An empty images array adds no buttons but still makes lovePuzzle the imported set.
        for (int i = 0; i < lovePuzzle.images.Length; i++)
        {
            GameObject newMenuPrefab = Instantiate(menuPrefab);
            newMenuPrefab.transform.GetChild(0).GetComponent<Image>().sprite = lovePuzzle.menuIcons[i];
            newMenuPrefab.name = "Picture" + i;
            newMenuPrefab.transform.SetParent(mainMenu);
            newMenuPrefab.transform.localScale = Vector3.one;

            if (i < 10)
            {
                DestroyImmediate(newMenuPrefab.transform.GetChild(1).gameObject);
            }

            Button button = newMenuPrefab.GetComponent<Button>();
            int index = i; button.onClick.AddListener(() => myScript.OpenPicture(index));
        }

        assetsScript.importedSet = new Set();
        assetsScript.importedSet = lovePuzzle;
    }

    public void ImporMusicPuzzle()
    {
        // Each import overwrites importedSet, so after several imports it records only the last
        // one while buttons from earlier ones remain.
        for (int i = 0; i < musicPuzzle.images.Length; i++)
        {
            GameObject newMenuPrefab = Instantiate(menuPrefab);
            newMenuPrefab.transform.GetChild(0).GetComponent<Image>().sprite = musicPuzzle.menuIcons[i];
            newMenuPrefab.name = "Picture" + i;
            newMenuPrefab.transform.SetParent(mainMenu);
            newMenuPrefab.transform.localScale = Vector3.one;

            if (i < 10)
            {
                DestroyImmediate(newMenuPrefab.transform.GetChild(1).gameObject);
            }

            Button button = newMenuPrefab.GetComponent<Button>();
            int index = i; button.onClick.AddListener(() => myScript.OpenPicture(index));
        }

        assetsScript.importedSet = new Set();
        assetsScript.importedSet = musicPuzzle;
    }

    public void ImporFairyPuzzle()
    {
        for (int i = 0; i < fairyPuzzle.images.Length; i++)
        {
            GameObject newMenuPrefab = Instantiate(menuPrefab);
            newMenuPrefab.transform.GetChild(0).GetComponent<Image>().sprite = fairyPuzzle.menuIcons[i];
            newMenuPrefab.name = "Picture" + i;
            newMenuPrefab.transform.SetParent(mainMenu);
            newMenuPrefab.transform.localScale = Vector3.one;

            if (i < 10)
            {
                DestroyImmediate(newMenuPrefab.transform.GetChild(1).gameObject);
            }

            Button button = newMenuPrefab.GetComponent<Button>();
            int index = i; button.onClick.AddListener(() => myScript.OpenPicture(index));
        }

        assetsScript.importedSet = new Set();
        assetsScript.importedSet = fairyPuzzle;
    }

    public void ImporStormPuzzle()
    {
        for (int i = 0; i < stormPuzzle.images.Length; i++)
        {
            GameObject newMenuPrefab = Instantiate(menuPrefab);
            newMenuPrefab.transform.GetChild(0).GetComponent<Image>().sprite = stormPuzzle.menuIcons[i];
            newMenuPrefab.name = "Picture" + i;
            newMenuPrefab.transform.SetParent(mainMenu);
            newMenuPrefab.transform.localScale = Vector3.one;

            if (i < 10)
            {
                DestroyImmediate(newMenuPrefab.transform.GetChild(1).gameObject);
            }

            Button button = newMenuPrefab.GetComponent<Button>();
            int index = i; button.onClick.AddListener(() => myScript.OpenPicture(index));
        }

        assetsScript.importedSet = new Set();
        assetsScript.importedSet = stormPuzzle;
    }

    public void ImporFoodPuzzle()
    {
        // For a Set with 12 images this adds Picture0 to Picture11, the first ten without child 1.
        for (int i = 0; i < foodPuzzle.images.Length; i++)
        {
            GameObject newMenuPrefab = Instantiate(menuPrefab);
            newMenuPrefab.transform.GetChild(0).GetComponent<Image>().sprite = foodPuzzle.menuIcons[i];
            newMenuPrefab.name = "Picture" + i;
            newMenuPrefab.transform.SetParent(mainMenu);
            newMenuPrefab.transform.localScale = Vector3.one;

            if (i < 10)
            {
                DestroyImmediate(newMenuPrefab.transform.GetChild(1).gameObject);
            }

            Button button = newMenuPrefab.GetComponent<Button>();
            int index = i; button.onClick.AddListener(() => myScript.OpenPicture(index));
        }

        assetsScript.importedSet = new Set();
        assetsScript.importedSet = foodPuzzle;
    }


}
