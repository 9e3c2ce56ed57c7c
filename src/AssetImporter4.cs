/*
 * Fills the UI container named ButtonParent with one button per picture of a chosen Set, records
 * that Set in AssetsScript.importedSet, and sets how far the container's bottom edge reaches.
 * DeleteAll empties the container and puts that edge at -4550. It also calls GetReferences, the
 * only place mainMenu, myScript and assetsScript are assigned, so DeleteAll or UnloadPreviousApp
 * has to run on this instance before any Import method. Each Import method then instantiates,
 * labels and wires buttons. ImportAnimePuzzle alone moves the edge further, to -7200.
 */
using UnityEngine;
using UnityEngine.UI;

public class AssetImporter4 : MonoBehaviour
{

    public GameObject menuPrefab;

    public Set abstractPuzzle;
    public Set animePuzzle;
    public Set autumnPuzzle;
    public Set carPuzzle;
    public Set cityPuzzle;
    public Set halloweenPuzzle;

    AssetsScript assetsScript;
    Transform mainMenu;

    SpriteGenerator myScript;

    void GetReferences()
    {
        mainMenu = GameObject.Find("ButtonParent").transform;
        myScript = Camera.main.GetComponent<SpriteGenerator>();

        assetsScript = FindObjectOfType<AssetsScript>();
    }

    public void DeleteAll()
    {
        // offsetMin is the lower-left corner's offset from its anchors, so this puts the bottom
        // edge 4550 units below the lower anchor with x at 0; every import except
        // ImportAnimePuzzle keeps this value.
        RectTransform rect = GameObject.Find("ButtonParent").GetComponent<RectTransform>();
        rect.offsetMin = new Vector2(0, -4550);

        GetReferences();

        // Copied into an array before destroying, since each DestroyImmediate removes a child from
        // the hierarchy at once and would reindex the remaining ones mid-loop.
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

        // Destroys child 0 once per child counted at the start, because each removal shifts the
        // next child into slot 0.
        for (int i = mainMenu.childCount; i > 0; i--)
        {
            DestroyImmediate(mainMenu.GetChild(0).gameObject);
        }
    }

    public void ImportAbstractPuzzle()
    {
        // menuIcons is indexed by the images count, so it needs at least as many entries as
        // images.
        for (int i = 0; i < abstractPuzzle.images.Length; i++)
        {
            GameObject newMenuPrefab = Instantiate(menuPrefab);
            newMenuPrefab.transform.GetChild(0).GetComponent<Image>().sprite = abstractPuzzle.menuIcons[i];
            newMenuPrefab.name = "Picture" + i;
            newMenuPrefab.transform.SetParent(mainMenu);
            // Reset after SetParent, which by default keeps the world scale and can leave a local
            // scale other than one under a scaled parent.
            newMenuPrefab.transform.localScale = Vector3.one;

            // With 20 images, Picture0 to Picture9 lose child 1 and Picture10 to Picture19 keep
            // it.
            if (i < 10)
            {
                DestroyImmediate(newMenuPrefab.transform.GetChild(1).gameObject);
            }

            Button button = newMenuPrefab.GetComponent<Button>();
            // A per-iteration copy, so each lambda keeps its own index instead of the for
            // variable's final value.
            int index = i; button.onClick.AddListener(() => myScript.OpenPicture(index));
        }

        assetsScript.importedSet = new Set();
        assetsScript.importedSet = abstractPuzzle;
    }

    public void ImportAnimePuzzle()
    {
        for (int i = 0; i < animePuzzle.images.Length; i++)
        {
            GameObject newMenuPrefab = Instantiate(menuPrefab);
            newMenuPrefab.transform.GetChild(0).GetComponent<Image>().sprite = animePuzzle.menuIcons[i];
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

        // Runs after the buttons exist and replaces the -4550 that DeleteAll set.
        RectTransform rect = GameObject.Find("ButtonParent").GetComponent<RectTransform>();
        rect.offsetMin = new Vector2(0, -7200);

        assetsScript.importedSet = new Set();
        // importedSet ends up referencing the animePuzzle object itself, since Set is a class.
        assetsScript.importedSet = animePuzzle;
    }

    public void ImportAutumnPuzzle()
    {
        for (int i = 0; i < autumnPuzzle.images.Length; i++)
        {
            GameObject newMenuPrefab = Instantiate(menuPrefab);
            newMenuPrefab.transform.GetChild(0).GetComponent<Image>().sprite = autumnPuzzle.menuIcons[i];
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
        assetsScript.importedSet = autumnPuzzle;
    }

    public void ImportCityPuzzle()
    {
        // Names restart at Picture0, so an import without clearing first adds buttons whose names
        // repeat existing ones.
        for (int i = 0; i < cityPuzzle.images.Length; i++)
        {
            GameObject newMenuPrefab = Instantiate(menuPrefab);
            newMenuPrefab.transform.GetChild(0).GetComponent<Image>().sprite = cityPuzzle.menuIcons[i];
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
        assetsScript.importedSet = cityPuzzle;
    }

    public void ImporCarPuzzle()
    {
        // An empty images array adds no buttons yet still makes carPuzzle the imported set.
        for (int i = 0; i < carPuzzle.images.Length; i++)
        {
            GameObject newMenuPrefab = Instantiate(menuPrefab);
            newMenuPrefab.transform.GetChild(0).GetComponent<Image>().sprite = carPuzzle.menuIcons[i];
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
        assetsScript.importedSet = carPuzzle;
    }

    public void ImporHalloweenPuzzle()
    {
        for (int i = 0; i < halloweenPuzzle.images.Length; i++)
        {
            GameObject newMenuPrefab = Instantiate(menuPrefab);
            newMenuPrefab.transform.GetChild(0).GetComponent<Image>().sprite = halloweenPuzzle.menuIcons[i];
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
        // Each import overwrites importedSet, so only the latest set is recorded while earlier
        // buttons stay until cleared.
        assetsScript.importedSet = halloweenPuzzle;
    }


}
