/*
 * Holds the imported Set; a Set groups a name, pictures and menu icons.
 */
using UnityEngine;

public class AssetsScript : MonoBehaviour
{

    public Set importedSet;

}

[System.Serializable]
public class Set
{
    public string name;

    public Sprite[] images;

    public Sprite[] menuIcons;
}
