/*
 * Defines the hoverboards as static HoverboardData instances, each with a price, shop position,
 * prefab name and unlock key. The static constructor creates them, and each instance constructor
 * registers itself in BikeDataList, which the lookup methods search by CharacterId or Name.
 * Unlocking writes 1 under UnlockKey through PlayerPrefs or PlayerData's secure calls, depending
 * on the private save type. SetAsSelected stores the board's id in PlayerData.BikeSelected only
 * when the board is unlocked. Unlike the riders, boards have a single price and no costumes.
 */
using UnityEngine;
using System.Collections.Generic;

public class HoverboardData {
    public static HoverboardData BasketballHoverboard;
    public static HoverboardData BomberGirlHoverboard;
    /// <summary>
    /// Picks the storage used by IsUnlocked and Unlock; every board created here uses
    /// BasicScramble.
    /// </summary>
    private SaveType m_SaveType;

    /// <summary>
    /// Filled in the order the static constructor creates the boards, which decides which entry a
    /// lookup returns first.
    /// </summary>
    public static List<HoverboardData> BikeDataList;

    //sorted by pos on bar, but not expected to all be j-sized
    public int PosOnBar = 0;
    public bool IsFree;
    public bool IsSpecial = false; //special downloadable content
    public bool IsPermaLocked = false;  //cant be unlocked, no where near the price
    public bool IsMobileExclusive = false;  //Flag to see if the character should be available only on mobile versions of the game
    public bool IsMonthlyCollectable = false;  //Flag to see if the character is a monthly collectable. Means once it leaves the shop, it goes away forever
    public bool UseWingRotationOverride = false;  //Some of the wing characters are rotated too far forwards, this allows us to change this
    public bool UsingV2AnimationNames = false;
    public int Price;
    public string Name;
    public string PrefabName;
    public string Description;
    public string UnlockKey;
    public string ResourcePath;
    public string ResourcePathIdle;
    public int CharacterId;
    public System.DateTime CollectableCutoffDate; //Date that the collectible character will leave the shop
    public Vector3 BasePositionOffset;
    public GameObject GameObjectData;
    public UISprite UnlockedSprite;

    public static HoverboardData JohnnyBravoHoverboard;
    public static HoverboardData SkaterGirlHoverboard;
    public static HoverboardData SurferHoverboard;

    public enum SaveType
    {
        Unsecure,
        BasicScramble
    };

    public HoverboardData()
    {
        if (BikeDataList == null)
        {
            BikeDataList = new List<HoverboardData>();
        }

        if (!BikeDataList.Contains(this))
        {
            BikeDataList.Add(this);
        }
    }

    /// <summary>
    /// Runs once before the class is first used, so the board fields and BikeDataList are set
    /// before any lookup. BomberGirlHoverboard is registered here but is not part of
    /// GetOrderedCharacters.
    /// </summary>
    static HoverboardData()
    {

        BomberGirlHoverboard = new HoverboardData
        {
            Price = 100000,
            PosOnBar = 4,
            Name = "Tigra",
            PrefabName = "sams's Bike",
            Description = "Its a sams bike!",
            UnlockKey = "BikeSamUnlock",
            CharacterId = BMXCharacterBikeIds.BOMBER_GIRL_HOVERBOARD,
            m_SaveType = SaveType.BasicScramble
        };

        // No CharacterId is set, so it keeps 0; the starting board, free to every player.
        JohnnyBravoHoverboard = new HoverboardData
        {
            Price = 10000,
            IsFree = true,
            Name = "Burst",
            PrefabName = "Max's Bike",
            Description = "Its a boys bike!",
            UnlockKey = "BikeBoyUnlocked",
            m_SaveType = SaveType.BasicScramble
        };

        SkaterGirlHoverboard = new HoverboardData
        {
            Price = 10000,
            Name = "Sugar",
            PosOnBar = 1,
            PrefabName = "Amy's Bike",
            Description = "Its a girls bike!",
            UnlockKey = "BikeGirlUnlocked",
            CharacterId = BMXCharacterBikeIds.SKATER_GIRL_HOVERBOARD,
            m_SaveType = SaveType.BasicScramble
        };

        SurferHoverboard = new HoverboardData
        {
            Price = 30000,
            Name = "Reef",
            PosOnBar = 2,
            PrefabName = "Josh's Bike",
            Description = "Its a Josh bike!",
            UnlockKey = "BikeTrendyUnlocked",
            CharacterId = BMXCharacterBikeIds.SURFER_HOVERBOARD,
            m_SaveType = SaveType.BasicScramble
        };

        BasketballHoverboard = new HoverboardData
        {
            Price = 75000,
            Name = "Slam Dunk",
            PosOnBar = 3,
            PrefabName = "Leon's Bike",
            Description = "Its a Leon bike!",
            UnlockKey = "BikeEricUnlocked",
            CharacterId = BMXCharacterBikeIds.BASKETBALL_HOVERBOARD,
            m_SaveType = SaveType.BasicScramble
        };
    }

    /// <summary>
    /// Free boards skip storage; otherwise only a stored 1 counts as unlocked.
    /// </summary>
    public bool IsUnlocked
    {
        get
        {
            if (IsFree)
                return true;

            if (m_SaveType == SaveType.Unsecure)
            {
                return (PlayerPrefs.GetInt(UnlockKey) == 1);
            }
            else
            {
                return (PlayerData.GetIntSecure(UnlockKey) == 1);
            }
        }
    }

    /// <summary>
    /// Compares against the saved board id, so JohnnyBravoHoverboard's id of 0 matches a
    /// BikeSelected of 0.
    /// </summary>
    public bool IsEquipped
    {
        get
        {
            return PlayerData.BikeSelected == CharacterId;
        }
    }

    /// <summary>
    /// Unlock must come first, because SetAsSelected does nothing for a locked board.
    /// </summary>
    public void UnlockAndSelect()
    {
        Unlock();
        SetAsSelected();
    }

    public void Unlock()
    {
        if (m_SaveType == SaveType.Unsecure)
        {
            PlayerPrefs.SetInt(UnlockKey, 1);
        }
        else
        {
            PlayerData.SetIntSecure(UnlockKey, 1);
        }
    }

    /// <summary>
    /// Silently ignored for a locked board; otherwise the id is saved through PlayerData.SaveAll.
    /// </summary>
    public void SetAsSelected()
    {

        if (IsUnlocked)
        {
            PlayerData.BikeSelected = CharacterId;
            PlayerData.SaveAll();
        }
    }

    /// <summary>
    /// Toggles the board's scene object only if GameObjectData has been assigned.
    /// </summary>
    public void ShowGameObject()
    {
        if (GameObjectData != null)
        {
            GameObjectData.SetActive(true);
        }
    }

    public void HideGameObject()
    {
        if (GameObjectData != null)
        {
            GameObjectData.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the first registered board with this id and throws when none matches; GetDataForID
    /// does the same search but returns null.
    /// </summary>
    public static HoverboardData GetDataForType(int type)
    {
        foreach (HoverboardData data in BikeDataList)
        {
            if (data.CharacterId == type)
            {
                return data;
            }
        }
        throw new System.Exception("AGCharacterData.GetDataForType Exception: " + type);
    }

    public static HoverboardData GetDataForID(int ID)
    {
        foreach (HoverboardData data in BikeDataList)
        {
            if (data.CharacterId == ID)
            {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// Exact, case-sensitive match on the display Name.
    /// </summary>
    public static HoverboardData GetDataForName(string name)
    {
        foreach (HoverboardData data in BikeDataList)
        {
            if (data.Name == name)
            {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns -1 for an unknown id, which callers must tell apart from a real price.
    /// </summary>
    public static int GetPriceForType(int type)
    {
        foreach (HoverboardData data in BikeDataList)
        {
            if (data.CharacterId == type)
            {
                return data.Price;
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns false both for unknown ids and for boards not marked special, so with the boards
    /// defined here it always returns false.
    /// </summary>
    public static bool GetIsSpecialCostume(int type)
    {
        foreach (HoverboardData data in BikeDataList)
        {
            if (data.CharacterId == type)
            {
                return data.IsSpecial;
            }
        }
        return false;
    }

    /// <summary>
    /// Builds a fresh array in a fixed shop order on each call, not sorted by PosOnBar, and leaves
    /// out BomberGirlHoverboard.
    /// </summary>
    public static HoverboardData[] GetOrderedCharacters()
    {
        List<HoverboardData> characterList = new List<HoverboardData>();
        characterList.Add(JohnnyBravoHoverboard);
        characterList.Add(SkaterGirlHoverboard);
        characterList.Add(BasketballHoverboard);
        characterList.Add(SurferHoverboard);
        return characterList.ToArray();
    }
}
