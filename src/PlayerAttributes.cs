/*
 * Stores the player's coins, three upgrade levels and fifteen stage records in one object that is
 * serialized to a file. Every change through its setters saves the whole object again. Instance
 * loads it from the file, or builds defaults and saves them. Store purchase events from
 * InAppsManager are turned into coins, upgrade levels or the ad flag. Settings kept outside the
 * file (name, sound, mode, practice records) are static wrappers over player prefs.
 */
using System;
using System.Text;
using UnityEngine;

[Serializable]
public class PlayerAttributes : System.Runtime.Serialization.IDeserializationCallback
{

    [NonSerialized]
    const string fileName = "base.data";
    int _coins = 0;
    [NonSerialized]
    public static StageVal StageChoosed;
    /// <summary>
    /// Indexed by (int)UpgradeItems; 0 means nothing bought, while shop levels are 1 to 3.
    /// </summary>
    int[] upgradeItemsLevels = new int[3];
    /// <summary>
    /// One record per stage, indexed by the stage's level value.
    /// </summary>
    StageVal[] _stages = new StageVal[15];

    protected PlayerAttributes()
    {
        _coins = 0;
        IsAds = true;
        for (int i = 0; i < _stages.Length; i++)
        {
            _stages[i] = new StageVal(i);
        }
        OnEnable();
    }

    #region event
    /// <summary>
    /// Subscribers are kept out of the saved data.
    /// </summary>
    [field: NonSerialized]
    public event Action<PlayerAttributes> OnChangeCoins;
    [field: NonSerialized]
    public event Action<PlayerAttributes,UpgradeItems> OnChangeItemLevel;
    [field: NonSerialized]
    public event Action<PlayerAttributes> OnChangeAds;

    #endregion

    /// <summary>
    /// Hooks the purchase events again on loaded instances, as the constructor does for new ones.
    /// </summary>
    void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(System.Object sender)
    {
        OnEnable();
    }

    #region singelton settings
    [NonSerialized]
    static PlayerAttributes _instance = null;

    public static PlayerAttributes Instance
    {
        get{
            if(_instance == null) 
            {
                // If loading yields null, a default instance is created and saved right away.
                _instance = (PlayerAttributes)EasySerializer.DeserializeObjectFromFile(Macros.Defines.GetFilePathWithName (fileName));
            }

            if(_instance == null) 
            {
                _instance = new PlayerAttributes();
                _instance.Save();
            }
            return _instance;
        }
    }
    #endregion

    void Save()
    {
        // Always writes the singleton, whichever instance calls it.
        EasySerializer.SerializeObjectToFile (_instance, Macros.Defines.GetFilePathWithName (fileName));
    }

    void OnEnable()
    {
        InAppsManager.Instance.OnPurchased += OnPurchasedNonConsumable;
        InAppsManager.Instance.OnPurchasedConsumable += OnPurchasedConsumable;
    }

    void OnPurchasedConsumable(string SKU)
    {
        // Prices follow the order of consumablePurchases: the second SKU adds 1500 coins. SKUs not
        // in that list are ignored.
        int[] cost = new int[]{ 500, 1500, 3500, 7500 };
        int index = Array.IndexOf(InAppsManager.consumablePurchases, SKU);
        if (index > -1)
        {
            Coins += cost [index];
        }
    }

    void OnPurchasedNonConsumable(string SKU)
    {
        if (SKU == InAppsManager.remove_ads)
        {
            IsAds = false;
        }else
        {
            int index = Array.IndexOf(InAppsManager.nonConsumablePurchases, SKU);
            // Two SKUs per item: index 0 gives item 0 level 2, index 1 item 0 level 3, index 2
            // item 1 level 2.
            UpgradeItems type = (UpgradeItems)(index / 2);
            int level = (index % 2) + 2;
            SetLevelForItem (type,level);
        }
    }

    void OnPurchased (string SKU)
    {
        int[] cost = new int[]{ 500, 1500, 3500, 7500 };
        int index = Array.IndexOf(InAppsManager.consumablePurchases, SKU);
        if (index > -1)
        {
            Coins += cost [index];
        }
    }

    public static string PlayerName
    {
        get
        {
            return PlayerPrefs.GetString("PlayerName", "Player");
        }
        set
        {
            string val = string.IsNullOrEmpty (value) ? "Player" : value;
            PlayerPrefs.SetString ("PlayerName", val);
        }
    }

    public int Coins
    {
        get
        {
            return _coins;
        }
        set
        {
            // An unchanged value neither saves nor raises the event.
            if (_coins == value)
                return;
            _coins = value;
            Save ();
            if (OnChangeCoins != null)
            {
                OnChangeCoins(this);
            }
        }
    }

    public int GetLevelForItem(UpgradeItems type)
    {
        return upgradeItemsLevels [(int)type];
    }

    public void SetLevelForItem(UpgradeItems type,int level)
    {
        // Levels only go up; an equal or lower level is ignored without saving.
        if (GetLevelForItem (type) >= level)
            return;
        upgradeItemsLevels [(int)type] = level;
        Save ();
        if (OnChangeItemLevel != null)
        {
            OnChangeItemLevel (this,type);
        }
    }

    public StageVal GetStageValue(int level)
    {
        // Out-of-range levels are clamped, so -3 reads stage 0 and 20 reads stage 14.
        level = Mathf.Clamp (level, 0, _stages.Length - 1);
        return _stages [level];
    }

    public void SetStageValue(StageVal value)
    {
        // Replaces the record at the index given by the value's own level.
        _stages [value.level] = value;
        Save ();
    }

    public static bool IsMusic
    {
        get
        {
            return PlayerPrefsX.GetBool("IsSoundEnable", true);
        }
        set
        {
            // Applies the mute to the sound controller before storing the choice.
            Singleton<SoundController>.Instance.mute(!value);
            PlayerPrefsX.SetBool ("IsSoundEnable", value);
        }
    }

    public static bool IsSFX
    {
        get
        {
            return PlayerPrefsX.GetBool("IsEffectsEnable", true);
        }
        set
        {
            PlayerPrefsX.SetBool ("IsEffectsEnable", value);
        }
    }

    public bool IsAds
    {
        get
        {
            // Kept in secure prefs rather than the data file; the setter raises OnChangeAds even
            // when the value is unchanged.
            return SecurePlayerPrefs.GetBool ("InAppsManager.UNLOCK_LVL");
        }
        set
        {
            SecurePlayerPrefs.SetBool ("InAppsManager.UNLOCK_LVL", value);
            if (OnChangeAds != null)
            {
                OnChangeAds (this);
            }
        }
    }

    public static int ShopPromotionIndex
    {
        get
        {
            return PlayerPrefs.GetInt ("ShopPromotionIndex", 0);
        }
        set
        {
            PlayerPrefs.SetInt("ShopPromotionIndex",value);
        }
    }

    public static GamePlayMode GameMode
    {
        get
        {
            return (GamePlayMode)PlayerPrefs.GetInt ("GamePlayMode", 0);
        }
        set
        {
            PlayerPrefs.SetInt ("GamePlayMode", (int)value);
        }
    }

    public static SwimmingStyle PracticeSwimmingStyle
    {
        get
        {
            return (SwimmingStyle)PlayerPrefs.GetInt("SwimmingStyleForPractice" , 0);
        }
        set
        {
            PlayerPrefs.SetInt("SwimmingStyleForPractice",(int)value);
        }
    }

    public static float PracticeBestTime
    {
        get
        {
            // Each practice style has its own record key, formed by appending the style's name.
            return PlayerPrefs.GetFloat("Practice_Record_" + PracticeSwimmingStyle, 0.0f);
        }
        set
        {
            PlayerPrefs.SetFloat("Practice_Record_" + PracticeSwimmingStyle, value);
        }
    }

}
