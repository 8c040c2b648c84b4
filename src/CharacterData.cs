/*
 * Defines the selectable riders as static CharacterData instances, each with a price, shop
 * position, prefab name and per-costume unlock key. Every constructor call registers the new
 * instance in the static CharacterDataList, and the lookup methods search that list by CharacterId
 * or Name. Unlock state lives in player storage under UnlockKey plus the costume number, read
 * through PlayerPrefs or PlayerData's secure calls depending on the private save type.
 * SetAsSelected writes the chosen rider and costume to PlayerData only once that pair is unlocked.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterData
{
    /// <summary>
    /// Chooses the storage used by IsUnlocked and Unlock; it is set only in the static initializers
    /// below, and every entry here uses BasicScramble.
    /// </summary>
    private SaveType m_SaveType;

    public enum SaveType
    {
        Unsecure,
        BasicScramble
    };

    /// <summary>
    /// Has no initializer; the constructor creates it on first use, so it is filled in the textual
    /// order of the static fields below, and lookups return the earliest match.
    /// </summary>
    public static List<CharacterData> CharacterDataList;

    //sorted by pos on bar, but not expected to all be j-sized
    public int PosOnBar = 0;
    public bool IsFree = false;
    public bool IsSpecial = false; //special downloadable content
    public bool IsPermaLocked = false; //cant be unlocked, no where near the price
    public bool IsMobileExclusive = false; //Flag to see if the character should be available only on mobile versions of the game
    public bool IsMonthlyCollectable = false; //Flag to see if the character is a monthly collectable. Means once it leaves the shop, it goes away forever
    public bool UseWingRotationOverride = false; //Some of the wing characters are rotated too far forwards, this allows us to change this
    public bool UsingV2AnimationNames = false;
    /// <summary>
    /// Only the first element is read, by GetPriceForType; some entries carry a second value that
    /// nothing in this class reads.
    /// </summary>
    public int[] Price;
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

    /// <summary>
    /// An object initializer runs this constructor before assigning its fields, so the instance is
    /// listed while still blank and is filled in afterwards.
    /// </summary>
    public CharacterData()
    {
        if (CharacterDataList == null)
        {
            CharacterDataList = new List<CharacterData>();
        }

        if (!CharacterDataList.Contains(this))
        {
            CharacterDataList.Add(this);
        }
    }

    /// <summary>
    /// Sets no CharacterId, so it keeps 0, and IsFree makes its base costume count as unlocked
    /// without a stored key.
    /// </summary>
    public static CharacterData Sausage_Boy = new CharacterData
        {
            Price = new int[] { 10000, -25 },
            Name = "Silly",
            IsFree = true,
            PosOnBar = 3,
            PrefabName = "Max",
            Description = "Its a boy on a bike!",
            UnlockKey = "SkinBoyUnlocked",
            m_SaveType = SaveType.BasicScramble
        };

    public static CharacterData Sausage_Hero = new CharacterData
        {
            Price = new int[] { 40000 },
            Name = "Hero",
            PosOnBar = 2,
            PrefabName = "Sam",
            Description = "Its a sam on a bike!",
            UnlockKey = "SkinHeroUnlocked",
            CharacterId = BMXCharacterBikeIds.SAUSAGE_HERO,
            m_SaveType = SaveType.BasicScramble
        };

    public static CharacterData Sausage_King = new CharacterData
        {
            Price = new int[] { 450000 },
            Name = "King",
            PosOnBar = 7,
            PrefabName = "Chad",
            Description = "Its a Josh on a bike!",
            UnlockKey = "SkinKingUnlock",
            CharacterId = BMXCharacterBikeIds.SAUSAGE_KING,
            m_SaveType = SaveType.BasicScramble
        };

    /// <summary>
    /// Sets no PosOnBar, so it sits at 0.
    /// </summary>
    public static CharacterData Sausage_Nurse = new CharacterData
        {
            Price = new int[] { 10000, -25 },
            Name = "Nurse",
            PrefabName = "Amy",
            Description = "Its a girl on a bike!",
            UnlockKey = "SkinNurseUnlocked",
            CharacterId = BMXCharacterBikeIds.SAUSAGE_NURSE,
            m_SaveType = SaveType.BasicScramble
        };

    public static CharacterData Sausage_Octoberfest = new CharacterData
        {
            Price = new int[] { 10000 },
            Name = "Oktober",
            PosOnBar = 4,
            PrefabName = "Chad",
            Description = "Its a Josh on a bike!",
            UnlockKey = "SkinOktoberUnlock",
            CharacterId = BMXCharacterBikeIds.SAUSAGE_OKTOBER,
            m_SaveType = SaveType.BasicScramble
        };

    public static CharacterData Sausage_Pirate = new CharacterData
        {
            Price = new int[] { 150000, -25 },
            Name = "Pirate",
            PosOnBar = 6,
            PrefabName = "Max",
            Description = "Its a boy on a bike!",
            UnlockKey = "SkinPirateUnlocked",
            CharacterId = BMXCharacterBikeIds.SAUSAGE_PIRATE,
            m_SaveType = SaveType.BasicScramble
        };

    public static CharacterData Sausage_Sailor = new CharacterData
        {
            Price = new int[] { 35000, -25 },
            Name = "Sailor",
            PosOnBar = 5,
            PrefabName = "Khloe",
            Description = "Its a girl on a bike!",
            UnlockKey = "SkinSailorUnlocked",
            CharacterId = BMXCharacterBikeIds.SAUSAGE_SAILOR,
            m_SaveType = SaveType.BasicScramble
        };

    public static CharacterData Sausage_Zombie = new CharacterData
        {
            Price = new int[] { 60000 },
            Name = "Zombie",
            PosOnBar = 1,
            PrefabName = "Chad",
            Description = "Its a Josh on a bike!",
            UnlockKey = "SkinZombieUnlocked",
            CharacterId = BMXCharacterBikeIds.SAUSAGE_ZOMBIE,
            m_SaveType = SaveType.BasicScramble
        };

    /// <summary>
    /// Costume 0 uses the bare key and other costumes append their number, e.g. Sausage_Hero
    /// costume 2 reads "SkinHeroUnlocked2". IsFree covers only costume 0, and any stored value
    /// other than 1 counts as locked.
    /// </summary>
    public bool IsUnlocked(int costume)
    {
        string costumePostfix = costume.ToString();
        if (costume == 0)
            costumePostfix = string.Empty;

        if (IsFree && costume == 0)
            return true;

        if (m_SaveType == SaveType.Unsecure)
        {
            return (PlayerPrefs.GetInt(UnlockKey + costumePostfix) == 1);
        }
        else
        {
            return (PlayerData.GetIntSecure(UnlockKey + costumePostfix) == 1);
        }
    }

    /// <summary>
    /// Both the rider id and the costume must match the saved selection.
    /// </summary>
    public bool IsEquipped(int costume)
    {
        return (PlayerData.CharacterSelected == CharacterId && PlayerData.CharacterCostumeSelected == costume);
    }

    /// <summary>
    /// Unlock runs first, because SetAsSelected ignores a locked costume.
    /// </summary>
    public void UnlockAndSelect(int costume)
    {
        Unlock(costume);
        SetAsSelected(costume);
    }

    /// <summary>
    /// Writes 1 under the same key form that IsUnlocked reads, with costume 0 using the bare
    /// UnlockKey.
    /// </summary>
    public void Unlock(int costume)
    {
        string costumePostfix = costume.ToString();
        if (costume == 0)
            costumePostfix = string.Empty;

        if (m_SaveType == SaveType.Unsecure)
        {
            PlayerPrefs.SetInt(UnlockKey + costumePostfix, 1);
        }
        else
        {
            PlayerData.SetIntSecure(UnlockKey + costumePostfix, 1);
        }
    }

    /// <summary>
    /// A locked costume is ignored silently; otherwise the rider and costume are saved together
    /// through PlayerData.SaveAll.
    /// </summary>
    public void SetAsSelected(int costume)
    {

        if (IsUnlocked(costume))
        {
            PlayerData.CharacterSelected = CharacterId;
            PlayerData.CharacterCostumeSelected = costume;
            PlayerData.SaveAll();
        }
    }

    /// <summary>
    /// Toggles the rider's scene object only if something has assigned GameObjectData.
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
    /// Returns the first list entry with this id and throws when none matches, unlike GetDataForID,
    /// which returns null.
    /// </summary>
    public static CharacterData GetDataForType(int type)
    {
        foreach (CharacterData data in CharacterDataList)
        {
            if (data.CharacterId == type)
            {
                return data;
            }
        }
        throw new System.Exception("AGCharacterData.GetDataForType Exception: " + type);
    }

    public static CharacterData GetDataForID(int ID)
    {
        foreach (CharacterData data in CharacterDataList)
        {
            if (data.CharacterId == ID)
            {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// The name comparison is exact and case-sensitive.
    /// </summary>
    public static CharacterData GetDataForName(string name)
    {
        foreach (CharacterData data in CharacterDataList)
        {
            if (data.Name == name)
            {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns Price[0] of the first match, or -1 when the id is unknown.
    /// </summary>
    public static int GetPriceForType(int type)
    {
        foreach (CharacterData data in CharacterDataList)
        {
            if (data.CharacterId == type)
            {
                return data.Price[0];
            }
        }
        return -1;
    }

    /// <summary>
    /// Unknown ids count as not special.
    /// </summary>
    public static bool GetIsSpecialCostume(int type)
    {
        foreach (CharacterData data in CharacterDataList)
        {
            if (data.CharacterId == type)
            {
                return data.IsSpecial;
            }
        }
        return false;
    }

    /// <summary>
    /// Builds a new array in a fixed display order on each call; this order does not follow
    /// PosOnBar.
    /// </summary>
    public static CharacterData[] GetOrderedCharacters()
    {
        List<CharacterData> characterList = new List<CharacterData>();
        characterList.Add(Sausage_Boy);
        characterList.Add(Sausage_Nurse);
        characterList.Add(Sausage_Pirate);
        characterList.Add(Sausage_Zombie);
        characterList.Add(Sausage_Hero);
        characterList.Add(Sausage_Sailor);
        characterList.Add(Sausage_Octoberfest);
        characterList.Add(Sausage_King);
        return characterList.ToArray();
    }

}
