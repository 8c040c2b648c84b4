/*
 * Defines the numeric ids that index the asset tables in BMXCharaceBikeManager, both as enums and
 * as int constants with matching values. The character and bike tables are filled through enum
 * casts and the glider table through the constants. Each id set must therefore run from 0 without
 * gaps for those inserts to succeed.
 */
using UnityEngine;

public class BMXCharacterBikeIds : MonoBehaviour 
{
    #region ENUM

    public enum Characters
    {
        SAUSAGE_BOY = 0,
        SAUSAGE_PIRATE,
        SAUSAGE_ZOMBIE,
        SAUSAGE_NURSE,
        SAUSAGE_HERO,
        SAUSAGE_SAILOR,
        SAUSAGE_OKTOBER,
        SAUSAGE_KING,
        // The token riders (unlocked by mystery-card tokens), named as the menus name them.
        BUBBLES_TEST = SAUSAGE_NURSE,
        /// <summary>
        /// These aliases reuse existing values, so Characters has eight distinct values. ERICA
        /// selects slot 2, the SausageZombie entry, and COREY selects slot 4.
        /// </summary>
        ERICA = SAUSAGE_ZOMBIE,
        COREY = SAUSAGE_HERO,
    }

    /// <summary>
    /// Board ids 0 to 4.
    /// </summary>
    public enum Boards
    {
        /// <summary>
        /// No table in BMXCharaceBikeManager is indexed by Boards; hoverboards there use Bikes.
        /// </summary>
        DEFAULT = 0,
        FIRE_GLIDER,
        NEW_GLIDER,
        GLIDER_WITH_FIRE,
        ROYAL_GLIDER,
    }

    public enum Bikes
    {
        JOHNNY_BRAVO_HOVERBOARD = 0,
        BASKETBALL_HOVERBOARD,
        SKATER_GIRL_HOVERBOARD,
        SURFER_HOVERBOARD,
        BOMBER_GIRL_HOVERBOARD,
    }

    #endregion

    #region STATIC

    // CHARACTERS
    public const int SAUSAGE_BOY = 0;
    /// <summary>
    /// These constants must match the Characters member values. If one is changed without the
    /// other, the constant and the enum member with the same name point at different slots.
    /// </summary>
    public const int SAUSAGE_PIRATE = 1;
    public const int SAUSAGE_ZOMBIE = 2;
    public const int SAUSAGE_NURSE = 3;
    public const int SAUSAGE_HERO = 4;
    public const int SAUSAGE_SAILOR = 5;
    public const int SAUSAGE_OKTOBER = 6;
    public const int SAUSAGE_KING = 7;

    // BIKES
    public const int JOHNNY_BRAVO_HOVERBOARD = 0;
    public const int BASKETBALL_HOVERBOARD = 1;
    public const int SKATER_GIRL_HOVERBOARD = 2;
    public const int SURFER_HOVERBOARD = 3;
    public const int BOMBER_GIRL_HOVERBOARD = 4;

    // GLIDERS
    public const int BMX_BOY_GLIDER = 0;
    /// <summary>
    /// These values are used directly as Insert indices for the glider table, so they stay
    /// consecutive from 0; the next glider would take 16.
    /// </summary>
    public const int BMX_ERIC_GLIDER = 1;
    public const int BMX_GIRL_GLIDER = 2;
    public const int BMX_NINJA_GLIDER = 3;
    public const int BMX_CHEETAH_GLIDER = 4;
    public const int BMX_DAREDEVIL_GLIDER = 5;
    public const int BMX_HIPSTER_GLIDER = 6;
    public const int BMX_ROBOT_GLIDER = 7;
    public const int SAM_GLIDER = 8;
    public const int MONKEY_GLIDER = 9;
    public const int ERICA_GLIDER = 10;
    public const int COREY_GLIDER = 11;
    public const int WRESTLER_GLIDER = 12;
    public const int BABYMETAL_GLIDER = 13;
    public const int FOOTBALLER_GLIDER = 14;
    public const int SANTA_GLIDER = 15;




    #endregion
}
