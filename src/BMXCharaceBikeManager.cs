/*
 * Builds three lookup tables of resource paths for riders, hoverboards and hand gliders, and hands
 * out their BMXCharacterAssetData entries by id and costume index. Awake runs Initialize.
 * Initialize publishes the component through the static Instance and fills each table with one
 * array of costume entries per id, inserted at the id's index so that the list position equals the
 * id. The Get methods read those tables. The Clear methods and DestroyAll walk every entry and
 * drop its loaded GameObject reference but keep the entry and its path, so the tables stay filled
 * and their lookups still work.
 */
using UnityEngine;
using System.Collections.Generic;

public class BMXCharaceBikeManager : MonoBehaviour
{
    /// <summary>
    /// The outer index is a character id from BMXCharacterBikeIds.Characters and the inner array
    /// holds that character's costumes, so [2][0] is the first costume of SAUSAGE_ZOMBIE. These
    /// lists are instance fields, so each component has its own.
    /// </summary>
    private List<BMXCharacterAssetData[]> m_CharacterAssetData;
    /// <summary>
    /// Indexed by BMXCharacterBikeIds.Bikes, so [1] is BASKETBALL_HOVERBOARD with the path
    /// Hoverboards/Hoverboard 3. The list position follows the enum, not the number in the asset
    /// name.
    /// </summary>
    private List<BMXCharacterAssetData[]> m_BikeAssetData;
    /// <summary>
    /// Indexed by the int glider constants in BMXCharacterBikeIds, 0 to 15, which have no enum.
    /// </summary>
    private List<BMXCharacterAssetData[]> m_GliderAssetData;

    /// <summary>
    /// Null until the first Awake. It is assigned on every Initialize, so when several of these
    /// components wake, the last one is published and the earlier ones can no longer be reached
    /// through it.
    /// </summary>
    public static BMXCharaceBikeManager Instance;

    void Awake()
    {
        Initialize();
    }

    /// <summary>
    /// Unload only nulls each entry's cached GameObject and leaves Path set, so a later Load on the
    /// same entry loads it again.
    /// </summary>
    public void ClearCharacters()
    {
        for (int i = 0; i < m_CharacterAssetData.Count; i++)
        {
            for (int a = 0; a < m_CharacterAssetData[i].Length; a++)
            {
                m_CharacterAssetData[i][a].Unload();
            }
        }
    }

    public void ClearBikes()
    {
        for (int i = 0; i < m_BikeAssetData.Count; i++)
        {
            for (int a = 0; a < m_BikeAssetData[i].Length; a++)
            {
                m_BikeAssetData[i][a].Unload();
            }
        }
    }

    public void ClearGliders()
    {
        for (int i = 0; i < m_GliderAssetData.Count; i++)
        {
            for (int a = 0; a < m_GliderAssetData[i].Length; a++)
            {
                m_GliderAssetData[i][a].Unload();
            }
        }
    }

    /// <summary>
    /// Clears the three tables in turn. The Get methods still return the same entries afterwards,
    /// but each reports IsLoaded false until Load runs on it again.
    /// </summary>
    public void DestroyAll()
    {
        ClearCharacters();
        ClearBikes();
        ClearGliders();
    }

    /// <summary>
    /// Only the upper bound of pos is checked, so a pos at or past Count returns null; for example,
    /// pos 8 with 8 characters gives null. costume is used as given, so callers keep it below
    /// GetCharacterCostumeCount(pos). Every character here has one costume, so 0 is the only valid
    /// costume index.
    /// </summary>
    public BMXCharacterAssetData GetCharacter(int pos, int costume)
    {
        if (m_CharacterAssetData.Count > pos)
        {
            return m_CharacterAssetData[pos][costume];

        }
        return null;
    }

    /// <summary>
    /// Returns 0 for a pos past the end of the table, so a costume loop for an unknown id runs no
    /// times.
    /// </summary>
    public int GetCharacterCostumeCount(int pos)
    {
        if (m_CharacterAssetData.Count > pos)
        {
            return m_CharacterAssetData[pos].Length;
        }
        return 0;
    }

    /// <summary>
    /// Follows the same bound rules as GetCharacter. Each bike array holds one entry, so the only
    /// valid costume is 0.
    /// </summary>
    public BMXCharacterAssetData GetBike(int pos, int costume)
    {
        if (m_BikeAssetData.Count > pos)
        {
            return m_BikeAssetData[pos][costume];

        }
        return null;
    }

    /// <summary>
    /// Follows the same rules as GetCharacter: a pos of 16 or more returns null, and costume must
    /// be 0.
    /// </summary>
    public BMXCharacterAssetData GetGlider(int pos, int costume)
    {
        if (m_GliderAssetData.Count > pos)
        {
            return m_GliderAssetData[pos][costume];

        }
        return null;
    }

    void Initialize()
    {
        // Assigned before the early return, so a repeat call on the same object still republishes
        // it.
        Instance = this;

        // The character table doubles as the built flag. Once it is set, the inserts are skipped,
        // which stops a second call from inserting a second copy of every entry.
        if (m_CharacterAssetData != null)
        {
            return;
        }

        // The tables are created here, not at declaration, so that the null check above can tell
        // whether this object has already built them.
        m_CharacterAssetData = new List<BMXCharacterAssetData[]>();
        m_BikeAssetData = new List<BMXCharacterAssetData[]>();
        // List.Insert requires index <= Count, so each table must be filled in ascending id order
        // with no gaps. Inserting 0 into an empty list, then 1, and so on, simply appends. An id
        // beyond Count throws ArgumentOutOfRangeException, and a reused id shifts the later
        // entries up by one.
        m_GliderAssetData = new List<BMXCharacterAssetData[]>();

        #region - Characters

        // SAUSAGE_BOY
        m_CharacterAssetData.Insert((int)BMXCharacterBikeIds.Characters.SAUSAGE_BOY, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Characters/Sausages/SausageBoy", }
        });

        // SAUSAGE_PIRATE
        m_CharacterAssetData.Insert((int)BMXCharacterBikeIds.Characters.SAUSAGE_PIRATE, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Characters/Sausages/SausagePirate", }
        });

        // SAUSAGE_ZOMBIE
        m_CharacterAssetData.Insert((int)BMXCharacterBikeIds.Characters.SAUSAGE_ZOMBIE, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Characters/Sausages/SausageZombie", }
        });

        // SAUSAGE_NURSE
        m_CharacterAssetData.Insert((int)BMXCharacterBikeIds.Characters.SAUSAGE_NURSE, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Characters/Sausages/SausageNurse", }
        });

        // SAUSAGE_HERO
        m_CharacterAssetData.Insert((int)BMXCharacterBikeIds.Characters.SAUSAGE_HERO, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Characters/Sausages/SausageHero", }
        });

        // SAUSAGE_SAILOR
        m_CharacterAssetData.Insert((int)BMXCharacterBikeIds.Characters.SAUSAGE_SAILOR, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Characters/Sausages/SausageSailor", }
        });

        // SAUSAGE_OKTOBER
        m_CharacterAssetData.Insert((int)BMXCharacterBikeIds.Characters.SAUSAGE_OKTOBER, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Characters/Sausages/SausageOctoberfest", }
        });

        // SAUSAGE_KING
        m_CharacterAssetData.Insert((int)BMXCharacterBikeIds.Characters.SAUSAGE_KING, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Characters/Sausages/SausageKing", }
        });

        #endregion

        #region - Bikes

        // JOHNNY_BRAVO_HOVERBOARD
        m_BikeAssetData.Insert((int)BMXCharacterBikeIds.Bikes.JOHNNY_BRAVO_HOVERBOARD, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Hoverboards/Hoverboard 1", }
        });

        // BASKETBALL_HOVERBOARD
        m_BikeAssetData.Insert((int)BMXCharacterBikeIds.Bikes.BASKETBALL_HOVERBOARD, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Hoverboards/Hoverboard 3", }
        });

        // SKATER_GIRL_HOVERBOARD
        m_BikeAssetData.Insert((int)BMXCharacterBikeIds.Bikes.SKATER_GIRL_HOVERBOARD, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Hoverboards/Hoverboard 2", }
        });

        // SURFER_HOVERBOARD
        m_BikeAssetData.Insert((int)BMXCharacterBikeIds.Bikes.SURFER_HOVERBOARD, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Hoverboards/Hoverboard 4", }
        });

        // BOMBER_GIRL_HOVERBOARD
        m_BikeAssetData.Insert((int)BMXCharacterBikeIds.Bikes.BOMBER_GIRL_HOVERBOARD, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Hoverboards/Hoverboard 5", }
        });

        #endregion

        #region - Gliders

        // BMX_BOY_GLIDER
        m_GliderAssetData.Insert(BMXCharacterBikeIds.BMX_BOY_GLIDER, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Gliders/Handglider_Boy", }
        });

        // BMX_ERIC_GLIDER
        m_GliderAssetData.Insert(BMXCharacterBikeIds.BMX_ERIC_GLIDER, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Gliders/Handglider_Eric", }
        });

        // BMX_GIRL_GLIDER
        m_GliderAssetData.Insert(BMXCharacterBikeIds.BMX_GIRL_GLIDER, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Gliders/Handglider_Girl", }
        });

        // BMX_NINJA_GLIDER
        m_GliderAssetData.Insert(BMXCharacterBikeIds.BMX_NINJA_GLIDER, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Gliders/Handglider_Ninja", }
        });

        // BMX_CHEETAH_GLIDER
        m_GliderAssetData.Insert(BMXCharacterBikeIds.BMX_CHEETAH_GLIDER, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Gliders/Handglider_Cheetah", }
        });

        // BMX_DAREDEVIL_GLIDER
        m_GliderAssetData.Insert(BMXCharacterBikeIds.BMX_DAREDEVIL_GLIDER, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Gliders/Handglider_Daredevil", }
        });

        // BMX_HIPSTER_GLIDER
        m_GliderAssetData.Insert(BMXCharacterBikeIds.BMX_HIPSTER_GLIDER, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Gliders/Handglider_Hipster", }
        });

        // BMX_ROBOT_GLIDER
        m_GliderAssetData.Insert(BMXCharacterBikeIds.BMX_ROBOT_GLIDER, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Gliders/Handglider_Robot", }
        });

        // SAM_GLIDER
        m_GliderAssetData.Insert(BMXCharacterBikeIds.SAM_GLIDER, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Gliders/Handglider_Sam", }
        });

        // MONKEY_GLIDER
        m_GliderAssetData.Insert(BMXCharacterBikeIds.MONKEY_GLIDER, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Gliders/Handglider_Monkey", }
        });

        // ERICA_GLIDER
        m_GliderAssetData.Insert(BMXCharacterBikeIds.ERICA_GLIDER, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Gliders/Handglider_Sasha", }
        });

        // COREY_GLIDER
        m_GliderAssetData.Insert(BMXCharacterBikeIds.COREY_GLIDER, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Gliders/Handglider_Corey", }
        });

        // WRESTLER_GLIDER
        m_GliderAssetData.Insert(BMXCharacterBikeIds.WRESTLER_GLIDER, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Gliders/Handglider_Wrestler", }
        });

        // BABYMETAL_GLIDER
        m_GliderAssetData.Insert(BMXCharacterBikeIds.BABYMETAL_GLIDER, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Gliders/Handglider_Babymetal", }
        });

        // FOOTBALLER_GLIDER
        m_GliderAssetData.Insert(BMXCharacterBikeIds.FOOTBALLER_GLIDER, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Gliders/Handglider_Footballer", }
        });

        // SANTA_GLIDER
        m_GliderAssetData.Insert(BMXCharacterBikeIds.SANTA_GLIDER, new BMXCharacterAssetData[]{
            new BMXCharacterAssetData() { Path = "Gliders/Handglider_Santa", }
        });

        #endregion
    }
}
