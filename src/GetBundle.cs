/*
 * Loads an asset bundle of cross-promotion data. It reads the cached file in
 * persistentDataPath/bundleFolder if that file exists; otherwise it downloads from
 * bundleWebLocation and saves the bytes to that file. After loading, Start calls
 * ShowCrossPromotion, which hides crossPromoButton when no bundle is loaded and otherwise fills
 * buttonParent with up to twelve shuffled store buttons. The bundle is kept in a static field that
 * every GetBundle shares.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using UnityEngine.UI;
using UnityEngine.Events;

public class GetBundle : MonoBehaviour
{
    public int appId;
    public string bundleWebLocation;
    private string bundlePath,storeLink= "https://play.google.com/store/apps/details?id=";
	private bool getBundle;
    public static AssetBundle assetBundle;
    public RectTransform buttonParent;
    public GameObject crossPromoButton;
	public GameObject crossPrefab;
    IEnumerator Start()
    {

        bundlePath = Application.persistentDataPath + "/bundleFolder";
        if (!Directory.Exists(bundlePath))
        {
            Debug.Log("folderNotFound");
            DirectoryInfo di = Directory.CreateDirectory(Application.persistentDataPath);
            di.CreateSubdirectory("bundleFolder");
        }
        else
        {
            Debug.Log("folder found");
        }
        Debug.Log(bundlePath);
        if (File.Exists(Application.persistentDataPath + "/bundleFolder/bundle"))
        {
            Debug.Log("found bundle");
			getBundle = true;
        }
        else
        {
            Debug.Log("didnt find bundle");
			getBundle = false;
        }
        Debug.Log("file://" + Application.persistentDataPath + "/bundleFolder/bundle");
        if (getBundle)
        {
            // If reading the cached file fails, only the error is logged and the static
            // assetBundle keeps its previous value.
            WWW www = new WWW("file://" + Application.persistentDataPath + "/bundleFolder/bundle");
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                assetBundle = www.assetBundle;
            }
            else
            {
                Debug.Log(www.error);
            }

        }
        else
        {
            WWW www = new WWW(bundleWebLocation);
            yield return www;
            yield return new WaitUntil(() => www.isDone == true);
            if (string.IsNullOrEmpty(www.error))
            {
                string bundleFilePath = Application.persistentDataPath + "/bundleFolder/bundle";
                Debug.Log(bundleFilePath);
                // The bytes are written before the bundle is taken, so the next run finds the file
                // and skips the download.
                File.WriteAllBytes(bundleFilePath, www.bytes);
                assetBundle = www.assetBundle;
            }
            else
            {
                Debug.Log(www.error + "length " + www.error.Length);
            }
        }
        ShowCrossPromotion();
    }
	
	public void OpenUrl(string storeLocation)
	{
		Application.OpenURL(storeLocation);
	}
	
    void ShowCrossPromotion()
    {
        if (assetBundle != null )
        {
            Debug.Log("turning on button");
            crossPromoButton.SetActive(true);
            GameObject bundlePrefab = assetBundle.LoadAsset<GameObject>("CrossPromoPrefab");
            BundleScript bs = bundlePrefab.GetComponent<BundleScript>();
            ShuffleList(bs.crossPromotions);
			// The prefab's own array was just shuffled in place. entryCount rises for every entry,
			// so only the first twelve get buttons; with 20 entries, 8 are left out.
			int entryCount=0;
            for(int i = 0; i < bs.crossPromotions.Length; i++)
			{
				entryCount++;
				// An exception for one entry is swallowed, and the loop moves on to the next.
				try
                {
					if(entryCount <= 12)
					{
						GameObject CrossGoInstance = Instantiate(crossPrefab);
						CrossGoInstance.transform.SetParent(buttonParent);
                        CrossGoInstance.transform.localScale = Vector3.one;
						CrossGoInstance.name = bs.crossPromotions[i].appID.ToString();
						// storeLocation is a new local on each pass, so each button's listener
						// opens its own package page.
						string storeLocation = storeLink + bs.crossPromotions[i].packagename;
						CrossGoInstance.GetComponent<Button>().onClick.AddListener(() => { SpriteGenerator.Instance.PlayClickAudio(); });
						CrossGoInstance.GetComponent<Button>().onClick.AddListener(() => { OpenUrl(storeLocation); });
						CrossGoInstance.transform.GetChild(0).GetComponent<Image>().sprite = bs.crossPromotions[i].appIcon;
					}
				}
                catch
                { }
            }

        }
        else
        {
            Debug.Log("turning off button");
            crossPromoButton.SetActive(false);
        }
    }
    /// <summary>
    /// Shuffles in place and returns the same array. r is i plus a random offset below n - i, so it
    /// lies in i..n-1. For n = 5 and i = 2, NextDouble 0.9 gives 2.7, which truncates to 2, so r =
    /// 4.
    /// </summary>
    public static CrossPromotion[] ShuffleList(CrossPromotion[] array)
    {
        System.Random rng = new System.Random();
        int n = array.Length;
        for (int i = 0; i < n; i++)
        {
            int r = i + (int)(rng.NextDouble() * (n - i));
            CrossPromotion t = array[r];
            array[r] = array[i];
            array[i] = t;
        }
        return array;
    }
}
