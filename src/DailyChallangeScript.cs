/*
 * Runs a daily reward check each time its object is enabled, using the weekday name stored under
 * lastCollect. If the stored day is today, the object destroys itself. Otherwise the stored
 * currentReward is zeroed unless the stored day is yesterday. CollectReward grants one key, stores
 * today as lastCollect and destroys the object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailyChallangeScript : MonoBehaviour
{
    private int currentReward;

    static bool collected;

    public void OnEnable()
    {

        string lastCollectDonePrefs = PlayerPrefs.GetString("lastCollect");

        // When the key is missing, yesterday is found as (DayOfWeek + 6) % 7 with wraparound:
        // Sunday, 0, maps to 6, Saturday, and Wednesday, 3, maps to 2, Tuesday.
        if (!PlayerPrefs.HasKey("lastCollect"))
        {
            //if it's missing save the previous day to be able to give the first reward
            PlayerPrefs.SetString("lastCollect", ((DayOfWeek)(((int)DateTime.Now.DayOfWeek + 6) % 7)).ToString());
            Debug.Log(PlayerPrefs.GetString("lastCollect"));

            PlayerPrefs.Save();

        }

        // The comparisons use the value read into lastCollectDonePrefs before the write above, and
        // they compare only weekday names. A Wednesday collect followed by a Thursday eight days
        // later therefore takes the no-reset branch, just as the next day would.
        if (lastCollectDonePrefs == DateTime.Now.DayOfWeek.ToString())
        {
            Debug.Log("same day");
            Destroy(gameObject);
        }
        else
        {
            switch (DateTime.Now.DayOfWeek)
            {

                case DayOfWeek.Monday: { if (lastCollectDonePrefs == DayOfWeek.Sunday.ToString()) { ShowPanel(); } else { ShowPanel(true); }; break; }

                case DayOfWeek.Tuesday: { if (lastCollectDonePrefs == DayOfWeek.Monday.ToString()) { ShowPanel(); } else { ShowPanel(true); }; break; }

                case DayOfWeek.Wednesday: { if (lastCollectDonePrefs == DayOfWeek.Tuesday.ToString()) { ShowPanel(); } else { ShowPanel(true); }; break; }

                case DayOfWeek.Thursday: { if (lastCollectDonePrefs == DayOfWeek.Wednesday.ToString()) { ShowPanel(); } else { ShowPanel(true); }; break; }

                case DayOfWeek.Friday: { if (lastCollectDonePrefs == DayOfWeek.Thursday.ToString()) { ShowPanel(); } else { ShowPanel(true); }; break; }

                case DayOfWeek.Saturday: { if (lastCollectDonePrefs == DayOfWeek.Friday.ToString()) { ShowPanel(); } else { ShowPanel(true); }; break; }

                case DayOfWeek.Sunday: { if (lastCollectDonePrefs == DayOfWeek.Saturday.ToString()) { ShowPanel(); } else { ShowPanel(true); }; break; }

                default: print("Incorrect intelligence level."); break;
            }

        }
    }

    void ShowPanel(bool reset = false)
    {

        if (reset)
        {
            // Written without Save, so it persists at the next PlayerPrefs.Save, such as the one
            // in CollectReward, or when Unity saves prefs on quit.
            PlayerPrefs.SetInt("currentReward", 0);
        }
    }

    public void CollectReward()
    {
        // collected is static, so across all instances the reward is granted at most once per run
        // of the app, while the Destroy below runs either way.
        if(!collected)
        {
            collected = true;
            PlayerPrefs.SetString("lastCollect", DateTime.Now.DayOfWeek.ToString());
            currentReward++;
            SpriteGenerator.keys++;
            SpriteGenerator.Instance.keysDisplay.text = SpriteGenerator.keys.ToString();
            PlayerPrefs.SetInt("keys", SpriteGenerator.keys);
            PlayerPrefs.Save();

            if (!Application.isEditor)
            {
                // Outside the editor, this calls SetDailyRewardNotif on the current Android
                // activity; the using blocks release both Java references.
                using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity"))
                    {
                        currentActivity.Call("SetDailyRewardNotif", "");
                    }
                }
            }

        }

        Destroy(gameObject);
    }

    void AddFreeze(int amount)
    {

        // GetInt returns 0 for a missing key, so the first call stores amount itself; like
        // AddShield and AddLife, this saves nothing.
        int currentFreeze = PlayerPrefs.GetInt("usedFreeFreeze");
        currentFreeze += amount;
        PlayerPrefs.SetInt("usedFreeFreeze", currentFreeze);

    }

    void AddShield(int amount)
    {
        int currentShield = PlayerPrefs.GetInt("usedFreeShield");
        currentShield += amount;
        PlayerPrefs.SetInt("usedFreeShield", currentShield);
    }

    void AddLife(int amount)
    {
        int currentLife = PlayerPrefs.GetInt("usedFreeHealth");
        currentLife += amount;
        PlayerPrefs.SetInt("usedFreeHealth", currentLife);
    }
}
