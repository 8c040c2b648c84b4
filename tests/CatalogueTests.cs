/*
 * Checks the rider and hoverboard catalogues and the in-app products against the save stores.
 * Unlocking, selecting and equipping are done through CharacterData and HoverboardData and then
 * read back from PlayerData, PlayerPrefs or a reloaded data folder. The asset manager tests load
 * each kind of entry and then unload it. Every test starts from World.Reset, so catalogue state
 * left over from one test does not reach the next.
 */
using System;
using UnityEngine;
using Xunit;

public class CatalogueTests
{
    [Fact]
    public void RiderAndBoardCatalogueUnlocksScrambledSelectsAndSaves()
    {
        string folder = World.Reset();
        CharacterData pirate = CharacterData.Sausage_Pirate;
        // Costume 2 adds the suffix "2" to the rider's unlock key, which gives
        // "SkinPirateUnlocked2".
        pirate.Unlock(2);
        Assert.True(pirate.IsUnlocked(2));
        Assert.Equal(1, PlayerData.GetIntSecure("SkinPirateUnlocked2"));
        // The secure value under the same key in plain PlayerPrefs must not read back as 1, so the
        // secure store does not keep the flag as a plain int.
        Assert.NotEqual(1, PlayerPrefs.GetInt("SkinPirateUnlocked2"));

        // Selecting Sausage_King with costume 0 must leave no "CharacterSelected" key behind; only
        // the pirate selection below is expected to reach the store.
        CharacterData.Sausage_King.SetAsSelected(0);
        Assert.False(PlayerPrefs.HasKey("CharacterSelected"));
        pirate.SetAsSelected(2);
        HoverboardData.SurferHoverboard.UnlockAndSelect();

        // Assigning the same folder again before the checks means the equip state has to come back
        // from what the earlier calls saved there.
        EngineHost.DataPath = folder;
        Assert.True(pirate.IsEquipped(2));
        Assert.True(HoverboardData.SurferHoverboard.IsEquipped);
        Assert.Equal(150000, CharacterData.GetPriceForType(BMXCharacterBikeIds.SAUSAGE_PIRATE));
        // The name lookup matches the display name "Slam Dunk", not the field name, so both must
        // lead to the same shared instance.
        Assert.Same(HoverboardData.BasketballHoverboard, HoverboardData.GetDataForName("Slam Dunk"));
    }

    [Fact]
    public void UnlockKeysFollowTheCostumeAndTheSaveType()
    {
        World.Reset();
        CharacterData.Sausage_Boy.Unlock(0);
        // Costume 0 uses the bare unlock key with no suffix, and unlocking one costume leaves the
        // others locked.
        Assert.Equal(1, PlayerData.GetIntSecure("SkinBoyUnlocked"));
        Assert.False(CharacterData.Sausage_Boy.IsUnlocked(1));

        // These entries are built by hand, so they carry no secure save type. The finally block
        // removes them from the shared static lists so that later tests in the same process never
        // find them.
        CharacterData plain = new CharacterData { UnlockKey = "SkinPlainUnlocked", IsFree = true };
        HoverboardData plainBoard = new HoverboardData { UnlockKey = "BikePlainUnlocked" };
        try
        {
            // IsFree makes costume 0 count as unlocked without any stored flag, but costume 3
            // still needs its own key.
            Assert.True(plain.IsUnlocked(0));
            Assert.False(plain.IsUnlocked(3));
            plain.Unlock(3);
            // Entries without the secure type write a plain PlayerPrefs int, under the key plus
            // the costume suffix.
            Assert.Equal(1, PlayerPrefs.GetInt("SkinPlainUnlocked3"));
            plainBoard.Unlock();
            Assert.Equal(1, PlayerPrefs.GetInt("BikePlainUnlocked"));
            Assert.True(plainBoard.IsUnlocked);
        }
        finally
        {
            CharacterData.CharacterDataList.Remove(plain);
            HoverboardData.BikeDataList.Remove(plainBoard);
        }

        HoverboardData.BomberGirlHoverboard.SetAsSelected();
        Assert.Equal(0, PlayerData.BikeSelected);
        HoverboardData.BomberGirlHoverboard.Unlock();
        // The key is taken from the entry as it stands ("BikeSamUnlock") rather than from its
        // name, and the value is written securely.
        Assert.Equal(1, PlayerData.GetIntSecure("BikeSamUnlock"));
    }

    [Fact]
    public void LookUpsOfAnUnknownIdThrowOrAnswerNothing()
    {
        World.Reset();
        Assert.Same(CharacterData.Sausage_Zombie, CharacterData.GetDataForType(2));
        // For an unknown id, GetDataForType throws. The ID and name lookups return null instead,
        // and the price lookups return -1.
        Assert.Throws<Exception>(() => CharacterData.GetDataForType(99));
        Assert.Null(CharacterData.GetDataForID(99));
        Assert.Null(CharacterData.GetDataForName("Nobody"));
        Assert.Equal(-1, CharacterData.GetPriceForType(99));
        Assert.Throws<Exception>(() => HoverboardData.GetDataForType(99));
        Assert.Null(HoverboardData.GetDataForID(99));
        Assert.Equal(-1, HoverboardData.GetPriceForType(99));
        Assert.Equal(100000, HoverboardData.GetPriceForType(BMXCharacterBikeIds.BOMBER_GIRL_HOVERBOARD));
    }

    [Fact]
    public void AssetCatalogueLoadsFromThePlaceholdersUnloadsAndEndsInNull()
    {
        World.Reset();
        // The manager is added to a live GameObject because it is a component.
        BMXCharaceBikeManager assets = new GameObject("Assets").AddComponent<BMXCharaceBikeManager>();
        BMXCharacterAssetData pirate = assets.GetCharacter(BMXCharacterBikeIds.SAUSAGE_PIRATE, 0);
        Assert.Equal("Characters/Sausages/SausagePirate", pirate.Path);
        // Loading instantiates the placeholder at Path. The rider placeholder is expected to carry
        // an Animation component.
        pirate.Load();
        Assert.NotNull(pirate.ObjectData.GetComponent<Animation>());
        BMXCharacterAssetData board = assets.GetBike(BMXCharacterBikeIds.BOMBER_GIRL_HOVERBOARD, 0);
        BMXCharacterAssetData glider = assets.GetGlider(BMXCharacterBikeIds.SANTA_GLIDER, 0);
        board.Load();
        glider.Load();
        Assert.True(board.IsLoaded() && glider.IsLoaded());

        // DestroyAll unloads every entry handed out so far: rider, board and glider alike.
        assets.DestroyAll();
        Assert.False(pirate.IsLoaded() || board.IsLoaded() || glider.IsLoaded());
        Assert.Equal(1, assets.GetCharacterCostumeCount(BMXCharacterBikeIds.SAUSAGE_KING));
        // For an id the manager has no rider for, the costume count is 0 and the lookups below
        // return null rather than throwing.
        Assert.Equal(0, assets.GetCharacterCostumeCount(8));
        Assert.Null(assets.GetCharacter(8, 0));
        Assert.Null(assets.GetBike(5, 0));
        Assert.Null(assets.GetGlider(16, 0));
        // A successful load leaves no "Issue loading" line in the engine log.
        Assert.DoesNotContain(EngineHost.Log, l => l.Contains("Issue loading"));
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void LoadingAMissingPathLeavesTheEntryUnloadedAndLogs()
    {
        World.Reset();
        BMXCharacterAssetData missing = new BMXCharacterAssetData { Path = "Characters/Nobody" };
        // With nothing at the path, Load logs the issue and leaves the entry unloaded.
        missing.Load();
        Assert.False(missing.IsLoaded());
        Assert.Contains(EngineHost.Log, l => l.EndsWith(" Issue loading GameObject from path: Characters/Nobody"));
        // Reading ObjectData while it is unloaded returns null and logs a second "hasn't yet been
        // loaded!" line that names the path.
        Assert.Null(missing.ObjectData);
        Assert.Contains(EngineHost.Log, l => l.Contains("hasn't yet been loaded! [Characters/Nobody]"));
    }

    [Fact]
    public void EachInAppProductAddsItsAmountAndSaves()
    {
        string folder = World.Reset();
        // The expected coins and gems follow the product index. Their sums give the totals checked
        // after the reload: 7000+40000+180000+495000+1100000+100000+100000 = 2022000 coins, and
        // 25+110+300+700+70+70 = 1275 gems.
        int[] coins = { 0, 0, 0, 0, 7000, 40000, 180000, 495000, 1100000, 100000, 100000 };
        int[] gems = { 25, 110, 300, 700, 0, 0, 0, 0, 0, 70, 70 };
        // This check keeps the loop from silently skipping products if the product list changes
        // length.
        Assert.Equal(coins.Length, AVAppConstants.InAppPurchases.Length);
        for (int i = 0; i < coins.Length; i++)
        {
            int coinsBefore = GameData.CoinsToSpend, gemsBefore = GameData.GemsToSpend;
            AVAppConstants.InAppPurchases[i].OnBought();
            Assert.Equal(coinsBefore + coins[i], GameData.CoinsToSpend);
            Assert.Equal(gemsBefore + gems[i], GameData.GemsToSpend);
            // Each purchase is mirrored into PlayerData at once, not only at the end.
            Assert.Equal(GameData.CoinsToSpend, PlayerData.Coins);
            Assert.Equal(GameData.GemsToSpend, PlayerData.Gems);
        }

        // Reloading from the same folder proves that the totals and the consumables were saved,
        // not just held in memory.
        EngineHost.DataPath = folder;
        Assert.Equal(2022000, PlayerData.Coins);
        Assert.Equal(1275, PlayerData.Gems);
        Assert.Equal(10, PlayerData.Helmet);
        Assert.Equal(10, PlayerData.DeathRocket);
        Assert.Equal(10, PlayerData.SuperBoost);
        // One analytics event is expected per product bought.
        Assert.Equal(coins.Length, GoogleAnalytics.Instance.Events.Count);
        Assert.Empty(World.Exceptions());
    }
}
