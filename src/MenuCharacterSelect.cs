/*
 * Runs the character and board selection screen: the player browses both lists, sees a 3D preview
 * of the current pick, and equips it or buys it with coins or gems. Start wires every button and
 * the nested entry objects. Show seeds the prev* fields from PlayerData and builds the first
 * preview. Tapping an entry calls MakeCharacter or MakeBike, which rebuild the preview and refresh
 * the action panel through SetEquipText. EquipOnPress then commits the previewed selection to
 * PlayerData, or buys it first. Throughout, a negative price means a gem price and a non-negative
 * price means a coin price.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuCharacterSelect : IMenu
{
	/// <summary>
	/// Both are set to this instance in Start. The nested entry classes reach the menu only through
	/// menuCharacterSelect, so their button handlers depend on Start having run.
	/// </summary>
	public static MenuCharacterSelect Instance;
	public static MenuCharacterSelect menuCharacterSelect;

	/// <summary>
	/// SetEquipText turns on one of the three character token sprites, plus MysteryCardIconSprite,
	/// for token-unlocked characters. The Bike variants are only ever hidden here.
	/// </summary>
	public GameObject BubblesTokenSprite;
	public GameObject BubblesBikeTokenSprite;
	public GameObject EricaTokenSprite;
	public GameObject EricaBikeTokenSprite;
	public GameObject CoreyTokenSprite;
	public GameObject CoreyBikeTokenSprite;
	public GameObject MysteryCardIconSprite;

	/// <summary>
	/// One entry per character button. MenuCharacterSelect.Start calls each entry's Start, which
	/// hooks that entry's button.
	/// </summary>
	[SerializeField]
	public CharacterSelectCharacterData[] CharacterDataArray;
	[SerializeField]
	public CharacterSelectBikeData[] BikeDataArray;

	public bool fromGame = false;
	public BMXCharaceBikeManager CharacterBikeManager;
	/// <summary>
	/// BackButtonOnClick starts the hide sequence only while this is false.
	/// </summary>
	private bool m_Animating;

	public tk2dUIScrollableArea ScrollAreaBike;
	public tk2dUIScrollableArea ScrollAreaCharacter;
	public tk2dUIItem ScrollLeft;
	public tk2dUIItem ScrollRight;
	public tk2dUIItem BackButton;
	public tk2dUIItem EquipButton;
	public tk2dUIItem FacebookButton;
	public tk2dUIItem Gems;
	public tk2dUIItem Coins;
	public tk2dUIItem Bikes;
	public tk2dUIItem Characters;
	public tk2dUIItem Play;
    public tk2dUIItem Shop;
	
	private Vector3 InitSpriteScale = new Vector3(0.37f, 0.37f, 0.37f);
	private Vector3 ScaleUpSprite = new Vector3(0.5f, 0.5f, 0.5f);

	/// <summary>
	/// Costume toggles, where the array index is the costume id passed to MakeCharacter. Start
	/// hooks only elements 0 and 1, so the array needs at least two. OutfitsPadlocks is indexed the
	/// same way.
	/// </summary>
	public tk2dUIToggleButton[] Outfits;
	public GameObject[] OutfitsPadlocks;
	public GameObject BikeScroll;
	public GameObject CharacterScroll;
	public GameObject CharacterBikeHolder;
	private GameObject CharacterMesh;
	private GameObject BikeMesh;
	public GameObject EquipObject;
	public GameObject EquippedObject;
	public GameObject BuyObject;
	/// <summary>
	/// Whenever a price is displayed, exactly one of these is active, chosen by the sign of the
	/// price.
	/// </summary>
	public GameObject PriceCoin;
	public GameObject PriceGem;
	public tk2dTextMesh MenuTitle;
	public tk2dTextMesh SelectedName;
	/// <summary>
	/// SetEquipText copies PriceOrEquipped into PriceOrEquipped2 at its end. It also gives
	/// EquipText2 the same text, scale and position as EquipText.
	/// </summary>
	public tk2dTextMesh PriceOrEquipped;
	public tk2dTextMesh PriceOrEquipped2;
	public tk2dTextMesh CoinsText;
	public tk2dTextMesh GemsText;
	public tk2dTextMesh EquipText;
	public tk2dTextMesh EquipText2;
	
	/// <summary>
	/// These fields hold the selection being previewed, which may differ from the equipped one.
	/// They stay -1 until Show copies them from PlayerData, and callers map a negative value to 0.
	/// EquipOnPress writes them back to PlayerData.
	/// </summary>
	private int prevCharSelected = -1;
	private int prevBikeSelected = -1;
	/// <summary>
	/// MakeBike sets this from the board id. Ids missing from its switch leave the previous value
	/// in place.
	/// </summary>
	private int prevGliderSelected = -1;
	private int prevCharacterCostumeSelected = -1;
	private int prevBikeCostumeSelected = -1;
	private int prevGliderCostumeSelected = -1;
	/// <summary>
	/// True while the board tab is shown. Play, Equip, the outfit toggles, the scroll buttons and
	/// Update all branch on it.
	/// </summary>
	private bool bikesSelected;
	
	/// <summary>
	/// The single live preview instance. It is destroyed before every rebuild and when leaving
	/// through Back.
	/// </summary>
	private GameObject bikeOrCharacter;
	/// <summary>
	/// MakeCharacter sets this so that Update plays Idle on the first frame the new preview is not
	/// animating.
	/// </summary>
	private bool justStartedIdle = false;
	
	/// <summary>
	/// The statics are assigned before the entry loops, so entry handlers can already reach the
	/// menu. Each character entry's Start reads BMXCharaceBikeManager.Instance for its costume
	/// count, so that manager must exist first.
	/// </summary>
	private void Start()
	{
		Instance = this;
		menuCharacterSelect = this;

		Gems.OnClick += GemButtonOnClick;
		Coins.OnClick += CoinButtonOnClick;

		BackButton.OnClick += BackButtonOnClick;

		Characters.OnClick += CharactersOnClick;
		Bikes.OnClick += BikesOnClick;
		Play.OnClick += PlayOnClick;
		Shop.OnClick += ShopOnClick;

		ScrollLeft.OnClick += ScrollLeftOnClick;
		ScrollRight.OnClick += ScrollRightOnClick;

		Outfits[0].OnToggle += Outfits1_OnToggle;
		Outfits[1].OnToggle += Outfits2_OnToggle;
		
		for (int i=0; i<CharacterDataArray.Length; i++)
		{
			CharacterDataArray[i].Start();
		}
		
		for (int i=0; i<BikeDataArray.Length; i++)
		{
			BikeDataArray[i].Start();
		}

		EquipButton.OnClick += EquipButtonPress;
		FacebookButton.OnClick += FacebookButtonPress;
	}
	
	/// <summary>
	/// First hides every token sprite and resets the text position. It then shows exactly one of
	/// EquippedObject, EquipObject (with a message) or BuyObject (with a price). The choice depends
	/// on whether the item, or for characters the given costume, is equipped, unlocked,
	/// token-unlocked or buyable.
	/// </summary>
	private void SetEquipText(int id, int costumeId, bool FromCharacter)
	{
		EquipButton.gameObject.SetActive(true);
		FacebookButton.gameObject.SetActive(false);
		
		BubblesTokenSprite.SetActive(false);
		BubblesBikeTokenSprite.SetActive(false);
		EricaTokenSprite.SetActive(false);
		EricaBikeTokenSprite.SetActive(false);
		CoreyTokenSprite.SetActive(false);
		CoreyBikeTokenSprite.SetActive(false);
		MysteryCardIconSprite.SetActive(false);

		// This is the default text position. The token branch shifts the text right to x 0.05.
		EquipText.transform.localPosition = new Vector3(-0.005f, -0.0013f, 0);
		EquipText2.transform.localPosition = EquipText.transform.localPosition;

		// Characters are checked per costume. Boards use whole-board IsEquipped and IsUnlocked
		// flags and have no token case.
		if(FromCharacter)
		{
			SelectedName.text = CharacterData.GetDataForID(id).Name;
			
			if(CharacterData.GetDataForID(id).IsEquipped(costumeId))
			{
				EquipObject.SetActive(false);
				EquippedObject.SetActive(true);
				BuyObject.SetActive(false);
			}
			else if(CharacterData.GetDataForID(id).IsUnlocked(costumeId))
			{
				EquipText.text = "Equip";
				EquipText2.text = "Equip";
				EquipText.scale = Vector3.one*0.1f;
				EquipText2.scale = Vector3.one*0.1f;
				EquipObject.SetActive(true);
				EquippedObject.SetActive(false);
				BuyObject.SetActive(false);
			}
			else
			{
				//unlock for tokens
				if(id == (int)BMXCharacterBikeIds.Characters.BUBBLES_TEST ||
				   id == (int)BMXCharacterBikeIds.Characters.ERICA ||
				   id == (int)BMXCharacterBikeIds.Characters.COREY)
				{
					EquipButton.gameObject.SetActive(true);
					FacebookButton.gameObject.SetActive(false);

					// Starts as NurseToken so the variable is always assigned; the switch then
					// picks the counter for this id. The label reads CurrentTokens "/" MaxTokens,
					// for example "3/10".
					Tokens tokens = NurseToken.Instance;
					switch(id)
					{
					case (int)BMXCharacterBikeIds.Characters.BUBBLES_TEST:
						BubblesTokenSprite.SetActive(true);
						tokens = NurseToken.Instance;
						break;
					case (int)BMXCharacterBikeIds.Characters.ERICA:
						EricaTokenSprite.SetActive(true);
						tokens = ZombieToken.Instance;
						break;
					case (int)BMXCharacterBikeIds.Characters.COREY:
						CoreyTokenSprite.SetActive(true);
						tokens = HeroToken.Instance;
						break;
					}
					
					MysteryCardIconSprite.SetActive(true);
					EquipText.text = tokens.CurrentTokens + "/" + tokens.MaxTokens;
					EquipText.scale = Vector3.one*0.075f;
					EquipText2.scale = Vector3.one*0.075f;
					EquipText2.text = EquipText.text;
					EquipObject.SetActive(true);
					EquippedObject.SetActive(false);
					BuyObject.SetActive(false);
					EquipText.transform.localPosition = new Vector3(0.05f, -0.0013f, 0);
					EquipText2.transform.localPosition = EquipText.transform.localPosition;
				}
				//default outfit, or any once the character is owned
				else if(costumeId == 0 || CharacterData.GetDataForID(id).IsUnlocked(0))
				{
					EquipButton.gameObject.SetActive(true);
					FacebookButton.gameObject.SetActive(false);
										
					// The sign picks the currency icon. For example, Price[1] = -20 shows the gem
					// icon and "20". A price of 5000 shows as "5,000", because "N0" adds group
					// separators under an English culture.
					if(CharacterData.GetDataForID(id).Price[costumeId] < 0)
					{
						PriceCoin.SetActive(false);
						PriceGem.SetActive(true);
					}
					else
					{
						PriceCoin.SetActive(true);
						PriceGem.SetActive(false);
					}
					PriceOrEquipped.text = Math.Abs(CharacterData.GetDataForID(id).Price[costumeId]).ToString("N0");
					EquipObject.SetActive(false);
					EquippedObject.SetActive(false);
					BuyObject.SetActive(true);
				}
				else
				{
					EquipButton.gameObject.SetActive(true);
					FacebookButton.gameObject.SetActive(false);
	
					EquipText.text = "Get " + CharacterData.GetDataForID(id).Name + " to unlock costumes!";
					EquipText.scale = Vector3.one*0.06f;
					EquipText2.scale = Vector3.one*0.06f;
					EquipText2.text = EquipText.text;
					EquipObject.SetActive(true);
					EquippedObject.SetActive(false);
					BuyObject.SetActive(false);
				}
			}
		}
		else
		{
			SelectedName.text = HoverboardData.GetDataForID(id).Name;
			
			if(HoverboardData.GetDataForID(id).IsEquipped)
			{
				EquipObject.SetActive(false);
				EquippedObject.SetActive(true);
				BuyObject.SetActive(false);
			}
			else if(HoverboardData.GetDataForID(id).IsUnlocked)
			{
				EquipText.text = "Equip";
				EquipText2.text = "Equip";
				EquipText.scale = Vector3.one*0.1f;
				EquipText2.scale = Vector3.one*0.1f;
				EquipObject.SetActive(true);
				EquippedObject.SetActive(false);
				BuyObject.SetActive(false);
			}
			else
			{
				// Same sign rule as for characters: a negative price shows the gem icon with its
				// absolute value.
				if(HoverboardData.GetDataForID(id).Price < 0)
				{
					PriceCoin.SetActive(false);
					PriceGem.SetActive(true);
				}
				else
				{
					PriceCoin.SetActive(true);
					PriceGem.SetActive(false);
				}
				PriceOrEquipped.text = Math.Abs(HoverboardData.GetDataForID(id).Price).ToString("N0");
				EquipObject.SetActive(false);
				EquippedObject.SetActive(false);
				BuyObject.SetActive(true);
			}
		}
		
		// This runs after every branch. In the equipped and equip branches it repeats whatever
		// PriceOrEquipped last held.
		PriceOrEquipped2.text = PriceOrEquipped.text;
	}
	
	/// <summary>
	/// Rebuilds the 3D preview for a character and costume. The old preview is destroyed first, so
	/// only one preview exists at a time. A tab switch only rebuilds it, so it never counts as a tap.
	/// </summary>
	private void MakeCharacter(int id, int costume, bool fromTabSwitch = false)
	{
		// The panel is refreshed for the new id and costume before the repeat-selection check
		// compares them with the prev fields.
		SetEquipText(id, costume, true);
		
			if(bikeOrCharacter != null)
			{
				Destroy(bikeOrCharacter);	
				bikeOrCharacter = null;
			}
			
			// Choosing the same id and costume again calls EquipOnPress with fromDoubleClick true.
			// That can equip an owned costume but skips every purchase path.
			if(id == prevCharSelected && costume == prevCharacterCostumeSelected)
			{
				if(!fromTabSwitch) EquipOnPress(true);
			}
			else
			{
				// On a new selection the manager's characters are cleared, and only then does the
				// new pair become current.
				CharacterBikeManager.ClearCharacters();
				prevCharSelected = id;
				prevCharacterCostumeSelected = costume;
			}				

			// Load runs only when the asset is not loaded yet. Both branches then instantiate
			// ObjectData under Panel.
			if(CharacterBikeManager.GetCharacter(id,costume).IsLoaded())
			{
				bikeOrCharacter = Instantiate(CharacterBikeManager.GetCharacter(id,costume).ObjectData) as GameObject;
				bikeOrCharacter.transform.parent = Panel.transform;
			}
			else
			{
				CharacterBikeManager.GetCharacter(id,costume).Load();
				bikeOrCharacter = Instantiate(CharacterBikeManager.GetCharacter(id,costume).ObjectData) as GameObject;
				bikeOrCharacter.transform.parent = Panel.transform;
			}
			
			// The holder's world position is used as a local offset under Panel. The model is
			// scaled to 1.2 and turned 180 degrees about Y.
			bikeOrCharacter.transform.localPosition = CharacterBikeHolder.transform.position + new Vector3(-0.3f, -0.3f, -1f);
			bikeOrCharacter.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
			bikeOrCharacter.transform.localRotation = Quaternion.identity;
			bikeOrCharacter.transform.Rotate(new Vector3(0, 180, 0));
			justStartedIdle = true;
			// Layer 9 is set on every transform in the preview's hierarchy.
			MoveToLayer(bikeOrCharacter.transform, 9);
	}
	
	/// <summary>
	/// Shows the green tick on the entry whose BikeId equals id and hides it on every other entry.
	/// An id matching no entry leaves every tick hidden.
	/// </summary>
	private void DeactivateBikeTicks(int id)
	{
		for(int i=0; i<BikeDataArray.Length; i++)
		{
			BikeDataArray[i].SetGreenTick(id);
		}
	}

	/// <summary>
	/// Same rule for character entries: at most one green tick, on the entry whose CharacterId
	/// equals id.
	/// </summary>
	private void DeactivateCharacterTicks(int id)
	{
		for(int i=0; i<CharacterDataArray.Length; i++)
		{
			CharacterDataArray[i].SetGreenTick(id);
		}
	}
	
	/// <summary>
	/// Boards have no costume toggles, so all toggles are switched off and hidden first. Otherwise
	/// the flow mirrors MakeCharacter, including the repeat-tap equip.
	/// </summary>
	private void MakeBike(int id, int costume, bool fromTabSwitch = false)
	{
		for(int i = 0; i < Outfits.Length; i++)
		{
			Outfits[i].SetOn(false);
			Outfits[i].gameObject.SetActive(false);
		}
	
		SetEquipText(id, costume, false);
		
			if(bikeOrCharacter != null)
			{
				Destroy(bikeOrCharacter);	
				bikeOrCharacter = null;
			}
			
			if(id == prevBikeSelected && costume == prevBikeCostumeSelected)
			{
				if(!fromTabSwitch) EquipOnPress(true);
			}
			else
			{
				CharacterBikeManager.ClearBikes();
				prevBikeSelected = id;
				prevBikeCostumeSelected = costume;
			}
			
			SelectedName.text = HoverboardData.GetDataForID(id).Name;
			
			// Maps a board id to the glider index that EquipOnPress stores in
			// PlayerData.GliderSelected. For example, FIRE_GLIDER gives 2.
			switch(id)
			{
			case (int)BMXCharacterBikeIds.Boards.DEFAULT: prevGliderSelected = 0; break;
			case (int)BMXCharacterBikeIds.Boards.FIRE_GLIDER: prevGliderSelected = 2; break;
			case (int)BMXCharacterBikeIds.Boards.NEW_GLIDER: prevGliderSelected = 1; break;
			case (int)BMXCharacterBikeIds.Boards.GLIDER_WITH_FIRE: prevGliderSelected = 6; break;
			case (int)BMXCharacterBikeIds.Boards.ROYAL_GLIDER: prevGliderSelected = 8; break;
			}
			
			if(CharacterBikeManager.GetBike(id,costume).IsLoaded())
			{
				bikeOrCharacter = Instantiate(CharacterBikeManager.GetBike(id,costume).ObjectData) as GameObject;
				bikeOrCharacter.transform.parent = Panel.transform;
			}
			else
			{
				CharacterBikeManager.GetBike(id,costume).Load();
				bikeOrCharacter = Instantiate(CharacterBikeManager.GetBike(id,costume).ObjectData) as GameObject;
				bikeOrCharacter.transform.parent = Panel.transform;
			}
			
				// Board previews use their own offset, a 180-degree turn on Y and Z, and a 0.9
				// scale. Update then spins them about Y.
				bikeOrCharacter.transform.localPosition = CharacterBikeHolder.transform.position + new Vector3(-0.3f, 0.07f, -1f);
			bikeOrCharacter.transform.localRotation = Quaternion.Euler(new Vector3(0,180,180));
			bikeOrCharacter.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
			MoveToLayer(bikeOrCharacter.transform,9);
	}
	
	  /// <summary>
	  /// Recurses depth-first through every child transform, so nested meshes get the same layer as
	  /// the root.
	  /// </summary>
	  private void MoveToLayer(Transform root, int layer)
	 {
		 root.gameObject.layer = layer;
		 foreach(Transform child in root)
		 {
		     MoveToLayer(child, layer);
     	 }
	}
	
	/// <summary>
	/// Shows the Characters button, which leads back, and hides this tab's own button. It previews
	/// the last viewed board if unlocked, otherwise the equipped one, with the costume defaulting
	/// to 0. It passes fromTabSwitch so the switch never equips anything. Example: when
	/// prevBikeSelected is -1, board 0 is checked.
	/// </summary>
	public void BikesOnClick()
	{
		Characters.gameObject.SetActive(true);
		Bikes.gameObject.SetActive(false);
		MenuTitle.text = "Select your board";
		BikeScroll.SetActive(true);
		CharacterScroll.SetActive(false);
		bikesSelected = true;
		
		int prevBike = prevBikeSelected >= 0 ? prevBikeSelected: 0;
		if(HoverboardData.GetDataForID(prevBike).IsUnlocked)
		{
			MakeBike(prevBikeSelected >= 0 ? prevBikeSelected: 0, prevBikeCostumeSelected >= 0 ? prevBikeCostumeSelected: 0, true);
		}
		else
		{
			MakeBike(PlayerData.BikeSelected, prevBikeCostumeSelected >= 0 ? prevBikeCostumeSelected: 0, true);
		}
	}
	
	/// <summary>
	/// When the preview differs from what is equipped, the first press calls EquipOnPress with no
	/// popup. That equips, or buys at once if affordable. A press with nothing new to commit starts
	/// the game. For boards only the board id is compared, not the costume.
	/// </summary>
	public void PlayOnClick()
	{
		if(bikesSelected)
		{
			if(PlayerData.BikeSelected != prevBikeSelected)
			{
				EquipOnPress();
			}
			else
			{
				// AnimatedHide calls the action before its first yield. The manager therefore
				// clears, restarts and shows the play menu in that order during StartCoroutine.
				StartCoroutine(AnimatedHide(delegate()
				{
					NMenuManager.Manager.ClearToZero();
					NMenuManager.Manager.RestartGame();
					NMenuManager.Manager.DisplayPlayMenu();
				}));
			}
		}
		else
		{
			if(PlayerData.CharacterSelected != prevCharSelected || PlayerData.CharacterCostumeSelected != prevCharacterCostumeSelected)
			{
				EquipOnPress();
			}
			else
			{
				StartCoroutine(AnimatedHide(delegate()
				                            {
					NMenuManager.Manager.ClearToZero();
					NMenuManager.Manager.RestartGame();
					NMenuManager.Manager.DisplayPlayMenu();
				}));
			}
		}
	}

	void ShopOnClick()
	{
		NMenuManager.Manager.DisplayShopMenu(0, "Menu Characters");
	}
	
	/// <summary>
	/// Each entry's InitCostume runs, but only the entry for PlayerData.CharacterSelected sets the
	/// outfit toggles and padlocks.
	/// </summary>
	void CharactersOnClick()
	{
		Characters.gameObject.SetActive(false);
		Bikes.gameObject.SetActive(true);
		MenuTitle.text = "Select your character";
		
		BikeScroll.SetActive(false);
		CharacterScroll.SetActive(true);
		bikesSelected = false;

		for(int i = 0; i < CharacterDataArray.Length; i++)
		{
			CharacterDataArray[i].InitCostume();
		}
		
		// Uses the previewed character and costume while that costume is unlocked. Otherwise the
		// view falls back to the equipped character and its saved costume.
		int prevChar = prevCharSelected >= 0 ? prevCharSelected: 0;
		if(CharacterData.GetDataForID(prevChar).IsUnlocked(prevCharacterCostumeSelected >= 0 ? prevCharacterCostumeSelected: 0))
		{
			MakeCharacter(prevCharSelected >= 0 ? prevCharSelected: 0, prevCharacterCostumeSelected >= 0 ? prevCharacterCostumeSelected: 0, true);
		}
		else
		{
			MakeCharacter(PlayerData.CharacterSelected, PlayerData.CharacterCostumeSelected, true);
		}
	}
	
	/// <summary>
	/// Works like a radio group: every toggle goes off, then toggle 0 goes on. Costume 0 of the
	/// current preview is rebuilt. If that costume is already previewed, MakeCharacter or MakeBike
	/// treats it as a repeat and equips it when owned.
	/// </summary>
	void Outfits1_OnToggle(tk2dUIToggleButton obj)
	{
		for(int i = 0; i < Outfits.Length; i++)
		{
			Outfits[i].SetOn(false);
		}
		
		Outfits[0].SetOn(true);

		if(bikesSelected)
		{
			MakeBike(prevBikeSelected >= 0 ? prevBikeSelected: 0, 0  );
		}
		else
		{
			MakeCharacter(prevCharSelected >= 0 ? prevCharSelected: 0, 0);
		}
	}

	/// <summary>
	/// Same as Outfits1_OnToggle, but for costume 1.
	/// </summary>
	void Outfits2_OnToggle(tk2dUIToggleButton obj)
	{
		for(int i = 0; i < Outfits.Length; i++)
		{
			Outfits[i].SetOn(false);
		}
		
		Outfits[1].SetOn(true);

		if(bikesSelected)
		{
			MakeBike(prevBikeSelected >= 0 ? prevBikeSelected: 0, 1  );
		}
		else
		{
			MakeCharacter(prevCharSelected >= 0 ? prevCharSelected: 0, 1);
		}
	}
	
	/// <summary>
	/// The Equip button takes the full path with fromDoubleClick false and no popup, so an
	/// affordable item is bought immediately.
	/// </summary>
	void EquipButtonPress()
	{
		EquipOnPress();
	}
	
	void FacebookButtonPress()
	{
	}
	
	/// <summary>
	/// A one-time grant: while the sign-in flag is 0, it sets the flag to 1 and adds 5000 coins and
	/// 5 helmets. It copies the GameData totals into PlayerData and then saves.
	/// </summary>
	void FacebookLogin()
	{
		if(PlayerData.SignedInToFacebook == 0)
		{
			PlayerData.SignedInToFacebook = 1;
			GameData.CoinsToSpend += 5000;
			PlayerData.Coins = GameData.CoinsToSpend;
			GameData.HelmetQuantity += 5;
			PlayerData.Helmet = GameData.HelmetQuantity;
			PlayerData.SaveAll();
		}
	}

	public void BuyResourcePack()
	{
	}

	public void BuySanta()
	{
	}
	
	/// <summary>
	/// Commits the previewed board or character when it is owned. Otherwise, unless fromDoubleClick
	/// is set, it checks the price and either buys directly, asks through a YES_NO dialog when
	/// showPopup is set, or opens the not-enough-coins menu. Token characters open the mystery card
	/// popup instead of buying. The currency labels are always rewritten at the end.
	/// </summary>
	void EquipOnPress( bool fromDoubleClick = false, bool showPopup = false)
	{
		if(bikesSelected)
		{
			// Reads prevBikeSelected directly, so Show must have seeded it before any equip runs.
			if(HoverboardData.GetDataForID(prevBikeSelected).IsEquipped || HoverboardData.GetDataForID(prevBikeSelected).IsUnlocked)
			{
				PlayerData.BikeSelected = prevBikeSelected;
				GameData.CurrentBikeCostume = prevBikeCostumeSelected;
				PlayerData.GliderSelected = prevGliderSelected;
				GameData.CurrentGliderCostume = prevGliderCostumeSelected;
				DeactivateBikeTicks(prevBikeSelected);
				SetEquipText(prevBikeSelected, prevBikeCostumeSelected, false);
			}
			else
			{
				if(!fromDoubleClick)
				{
					// CanAfford switches to gems when the price is negative, so the true passed
					// here only applies to coin prices.
					if(CanAfford(true, HoverboardData.GetDataForID(prevBikeSelected).Price))
					{
						if (showPopup == true)
						{
							// If a dialog is already open, the press does nothing.
							if(!AVMsgBox.IsShowingDialog())
							{
								AVMsgBox.Show("BUY BOARD? ", "BUY " + HoverboardData.GetDataForID(prevBikeSelected).Name.ToUpper() + " FOR " + string.Format("{0:n0}", HoverboardData.GetDataForID(prevBikeSelected).Price) + " COINS?", AVMsgBoxType.YES_NO, (response) =>
									{
										if (response == AVMsgBoxResponse.YES)
										{
											GoogleAnalytics.Instance.LogEvent("Purchase","Bike", HoverboardData.GetDataForID(prevBikeSelected).Name, 1);
											Achievements.AddProgressToAchievements(AchievementType.BuyBike, 1);
											// Unlocks first, then deducts. Coin prices are
											// subtracted as they are; gem prices by absolute
											// value. Example: a price of -50 with 120 gems leaves
											// 70. PlayerData then mirrors the GameData totals.
											HoverboardData.GetDataForID(prevBikeSelected).UnlockAndSelect();
										
											if(HoverboardData.GetDataForID(prevBikeSelected).Price >= 0)
											{
												GameData.CoinsToSpend -= HoverboardData.GetDataForID(prevBikeSelected).Price;
												PlayerData.Coins = GameData.CoinsToSpend;
											}
											else
											{
												GameData.GemsToSpend -= Math.Abs(HoverboardData.GetDataForID(prevBikeSelected).Price);
												PlayerData.Gems = GameData.GemsToSpend;
											}
							                
											PlayerData.BikeSelected = prevBikeSelected;
											GameData.CurrentBikeCostume = prevBikeCostumeSelected;
											PlayerData.GliderSelected = prevGliderSelected;
											GameData.CurrentGliderCostume = prevGliderCostumeSelected;
										
											// Refreshes the grey ownership tick on every board
											// entry now that one more board is unlocked.
											for(int i=0; i<BikeDataArray.Length; i++)
											{
												BikeDataArray[i].CheckIfBikeOwned();
											}
										
											DeactivateBikeTicks(prevBikeSelected);
											SetEquipText(prevBikeSelected, prevBikeCostumeSelected, false);
											CoinsText.text = GameData.CoinsToSpend.ToString("N0");
											GemsText.text = GameData.GemsToSpend.ToString("N0");
										}
									});
							}
						}
						else
						{
							GoogleAnalytics.Instance.LogEvent("Purchase","Bike", HoverboardData.GetDataForID(prevBikeSelected).Name, 1);
							Achievements.AddProgressToAchievements(AchievementType.BuyBike, 1);
							HoverboardData.GetDataForID(prevBikeSelected).UnlockAndSelect();
							
							if(HoverboardData.GetDataForID(prevBikeSelected).Price >= 0)
							{
								GameData.CoinsToSpend -= HoverboardData.GetDataForID(prevBikeSelected).Price;
								PlayerData.Coins = GameData.CoinsToSpend;
							}
							else
							{
								GameData.GemsToSpend -= Math.Abs(HoverboardData.GetDataForID(prevBikeSelected).Price);
								PlayerData.Gems = GameData.GemsToSpend;
							}
							
							PlayerData.BikeSelected = prevBikeSelected;
							GameData.CurrentBikeCostume = prevBikeCostumeSelected;
							PlayerData.GliderSelected = prevGliderSelected;
							GameData.CurrentGliderCostume = prevGliderCostumeSelected;
							
							for(int i=0; i<BikeDataArray.Length; i++)
							{
								BikeDataArray[i].CheckIfBikeOwned();
							}
							
							DeactivateBikeTicks(prevBikeSelected);
							SetEquipText(prevBikeSelected, prevBikeCostumeSelected, false);
							
							CoinsText.text = GameData.CoinsToSpend.ToString("N0");
							GemsText.text = GameData.GemsToSpend.ToString("N0");
						}
					}
					else
					{
						// The signed price is passed as it is, so a gem price arrives negative.
						NMenuManager.Manager.DisplayNotEnoughCoinsMenu(HoverboardData.GetDataForID(prevBikeSelected).Price);
					}
				}
			}
		}
		else
		{
			// Ownership is checked for the previewed costume, not only the character.
			if(CharacterData.GetDataForID(prevCharSelected).IsEquipped(prevCharacterCostumeSelected) || CharacterData.GetDataForID(prevCharSelected).IsUnlocked(prevCharacterCostumeSelected))
			{
				PlayerData.CharacterSelected = prevCharSelected;
				PlayerData.CharacterCostumeSelected = prevCharacterCostumeSelected;
				
				// Every entry is called, but only the one whose CharacterId matches updates the
				// shared padlocks.
				for(int i = 0; i < CharacterDataArray.Length; i++)
				{
					CharacterDataArray[i].SetPadlock(prevCharSelected);
				}
				
				DeactivateCharacterTicks(prevCharSelected);
			}
			else
			{
				if(!fromDoubleClick)
				{
					//made this check separate, if we realise multiple chracters can accept tokens
					if(prevCharSelected == (int)BMXCharacterBikeIds.Characters.BUBBLES_TEST || 
					   prevCharSelected == (int)BMXCharacterBikeIds.Characters.ERICA ||
					   prevCharSelected == (int)BMXCharacterBikeIds.Characters.COREY)
					{
						// The token characters are never bought with currency here.
						NMenuManager.Manager.DisplayMenuMysteryCardPopup(false);
					}
					else
					{
						if(!fromDoubleClick)
						{
							//unlock for default colour if not default
							if(CharacterData.GetDataForID(prevCharSelected).IsUnlocked(0) || prevCharacterCostumeSelected == 0)
							{
								if(CanAfford(true, CharacterData.GetDataForID(prevCharSelected).Price[prevCharacterCostumeSelected]))
								{
									if (showPopup == true)
									{
										if(!AVMsgBox.IsShowingDialog())
										{
											AVMsgBox.Show("BUY CHARACTER? ", "BUY " + CharacterData.GetDataForID(prevCharSelected).Name.ToUpper() + " FOR " + string.Format("{0:n0}", CharacterData.GetDataForID(prevCharSelected).Price[prevCharacterCostumeSelected]) + " COINS?", AVMsgBoxType.YES_NO, (response) =>
												{
													if (response == AVMsgBoxResponse.YES)
													{
														// Only non-default costumes count toward the skin
														// purchase achievement.
														if(prevCharacterCostumeSelected > 0)
														{
															Achievements.AddProgressToAchievements(AchievementType.PurchaseASkin, 1);
														}
													
														GoogleAnalytics.Instance.LogEvent("Purchase","Character", CharacterData.GetDataForID(prevCharSelected).Name + " Costume: " + prevCharacterCostumeSelected, 1);
														CharacterData.GetDataForID(prevCharSelected).UnlockAndSelect(prevCharacterCostumeSelected);
									         				
														if(CharacterData.GetDataForID(prevCharSelected).Price[prevCharacterCostumeSelected] >= 0)
														{
															GameData.CoinsToSpend -= CharacterData.GetDataForID(prevCharSelected).Price[prevCharacterCostumeSelected];
															PlayerData.Coins = GameData.CoinsToSpend;
														}
														else
														{
															GameData.GemsToSpend -= Math.Abs(CharacterData.GetDataForID(prevCharSelected).Price[prevCharacterCostumeSelected]);
															PlayerData.Gems = GameData.GemsToSpend;
														}
			                                                
														PlayerData.CharacterSelected = prevCharSelected;
														PlayerData.CharacterCostumeSelected = prevCharacterCostumeSelected;
														
														for(int i = 0; i < CharacterDataArray.Length; i++)
														{
															CharacterDataArray[i].CheckIfCharacterOwned();
														}
														
														for(int i = 0; i < CharacterDataArray.Length; i++)
														{
															CharacterDataArray[i].SetPadlock(prevCharSelected);
														}
														
														DeactivateCharacterTicks(prevCharSelected);
														SetEquipText(prevCharSelected, prevCharacterCostumeSelected, true);
														
														CoinsText.text = GameData.CoinsToSpend.ToString("N0");
														GemsText.text = GameData.GemsToSpend.ToString("N0");
													}
												});
										}
									}
									else
									{
										// This is the no-popup path, and it performs the same
										// steps as the YES handler above.
										if(prevCharacterCostumeSelected > 0)
										{
											Achievements.AddProgressToAchievements(AchievementType.PurchaseASkin, 1);
										}
						
										GoogleAnalytics.Instance.LogEvent("Purchase","Character", CharacterData.GetDataForID(prevCharSelected).Name + " Costume: " + prevCharacterCostumeSelected, 1);
										CharacterData.GetDataForID(prevCharSelected).UnlockAndSelect(prevCharacterCostumeSelected);
						        		
										if(CharacterData.GetDataForID(prevCharSelected).Price[prevCharacterCostumeSelected] >= 0)
										{
											GameData.CoinsToSpend -= CharacterData.GetDataForID(prevCharSelected).Price[prevCharacterCostumeSelected];
											PlayerData.Coins = GameData.CoinsToSpend;
										}
										else
										{
											GameData.GemsToSpend -= Math.Abs(CharacterData.GetDataForID(prevCharSelected).Price[prevCharacterCostumeSelected]);
											PlayerData.Gems = GameData.GemsToSpend;
										}
							                
										PlayerData.CharacterSelected = prevCharSelected;
										PlayerData.CharacterCostumeSelected = prevCharacterCostumeSelected;
						        	
										for(int i = 0; i < CharacterDataArray.Length; i++)
										{
											CharacterDataArray[i].CheckIfCharacterOwned();
										}
										
										for(int i = 0; i < CharacterDataArray.Length; i++)
										{
											CharacterDataArray[i].SetPadlock(prevCharSelected);
										}
										
										DeactivateCharacterTicks(prevCharSelected);
										SetEquipText(prevCharSelected, prevCharacterCostumeSelected, true);
										
										CoinsText.text = GameData.CoinsToSpend.ToString("N0");
										GemsText.text = GameData.GemsToSpend.ToString("N0");
									}
								}
								else
								{
									NMenuManager.Manager.DisplayNotEnoughCoinsMenu(CharacterData.GetDataForID(prevCharSelected).Price[prevCharacterCostumeSelected]);
								}
							}
						}
					}
				}
			}
			
			// The panel is refreshed after every character outcome, including a double-tap that
			// changed nothing.
			SetEquipText(prevCharSelected, prevCharacterCostumeSelected, true);
		}
		
		// Update also rewrites these labels every frame.
		CoinsText.text = GameData.CoinsToSpend.ToString("N0");
		GemsText.text = GameData.GemsToSpend.ToString("N0");
	}
	
	/// <summary>
	/// The sign of price overrides coinNotGem. Example: -30 checks GemsToSpend &gt;= 30, while 200
	/// checks CoinsToSpend &gt;= 200. A price of 0 passes whenever CoinsToSpend is at least 0.
	/// </summary>
	private bool CanAfford(bool coinNotGem, float price)
    {
        if(price < 0)
        {
            coinNotGem = false;

            price *= -1f;
        }

        if(coinNotGem == true)
        {
            if(GameData.CoinsToSpend >= price)
            {
                return true;
            }

            return false;
        }

        if(GameData.GemsToSpend >= price)
        {
            return true;
        }

        return false;
    }
	
	/// <summary>
	/// Expects bikeOrCharacter to exist while the panel is showing. On the board tab the preview
	/// turns one degree about Y per frame. On the character tab "Idle" is played again whenever the
	/// animation stops.
	/// </summary>
	void Update()
	{
		if(bikesSelected && IsPanelShowing())
		{
			bikeOrCharacter.transform.Rotate(Vector3.up);	
		}
		else if(!bikesSelected && IsPanelShowing() && !bikeOrCharacter.animation.isPlaying)
		{
			if(justStartedIdle)
			{
				bikeOrCharacter.animation.Play("Idle");
				justStartedIdle = false;
			}
			else
			{
				int randIdle = UnityEngine.Random.Range(0, 3);
				bikeOrCharacter.animation.Play("Idle");
			}
		}
		
		CoinsText.text = GameData.CoinsToSpend.ToString("N0");
		GemsText.text = GameData.GemsToSpend.ToString("N0");
	}
	
	/// <summary>
	/// Scrolls each list so the selected entry is visible. Positions 0 to 2 give 0, and later
	/// positions add 0.3 each, normalised by the scrollable length. Example: ContentLength 3,
	/// VisibleAreaLength 1.5 and PosOnBar 5 give (1/1.5)*0.9 = 0.6.
	/// </summary>
	void InitScroll()
	{
		ScrollAreaBike.Value = (1 / (ScrollAreaBike.ContentLength - ScrollAreaBike.VisibleAreaLength)) * 
			Mathf.Max(0, 0.3f * (HoverboardData.GetDataForID(prevBikeSelected).PosOnBar - 2));

		ScrollAreaCharacter.Value = (1 / (ScrollAreaCharacter.ContentLength - ScrollAreaCharacter.VisibleAreaLength)) * 
			Mathf.Max(0, 0.3f * (CharacterData.GetDataForID(prevCharSelected).PosOnBar - 2));
	}
	
	/// <summary>
	/// Does the full setup only when the panel was inactive before base.Show, so showing it while
	/// already visible only shows the banner again.
	/// </summary>
	public override void Show()
	{
		Characters.gameObject.SetActive(false);
		Bikes.gameObject.SetActive(true);
		
		bool firstShow = true;
		
		if( Panel.activeSelf == true )
		{
			firstShow = false;
		}
		
		base.Show();
		
		if( firstShow == true )
		{
			CoinsText.text = GameData.CoinsToSpend.ToString("N0");
			GemsText.text = GameData.GemsToSpend.ToString("N0");

			BikeScroll.SetActive(false);
			CharacterScroll.SetActive(true);

			for(int i = 0; i < CharacterDataArray.Length; i++)
			{
				CharacterDataArray[i].InitCostume();
			}

			bikesSelected = false;
			prevCharSelected = PlayerData.CharacterSelected;
			prevCharacterCostumeSelected = PlayerData.CharacterCostumeSelected;

			// All prev fields are copied from saved data, so the preview starts on the equipped
			// items.
			prevBikeSelected = PlayerData.BikeSelected;
			prevGliderSelected = PlayerData.GliderSelected;
			prevCharacterCostumeSelected = PlayerData.CharacterCostumeSelected;
			prevBikeCostumeSelected = GameData.CurrentBikeCostume;
			prevGliderCostumeSelected = GameData.CurrentGliderCostume;

			BikeScroll.SetActive(false);
			CharacterScroll.SetActive(true);
			// The prev fields already match these values, so MakeCharacter takes its repeat
			// branch. EquipOnPress(true) then re-commits the equipped character, which places its
			// green tick and padlocks.
			MakeCharacter(PlayerData.CharacterSelected, PlayerData.CharacterCostumeSelected);

			// Must follow the seeding above, because it reads prevBikeSelected and
			// prevCharSelected.
			InitScroll();
			
			StartCoroutine(AnimatedShow());
			
			for(int i=0; i<CharacterDataArray.Length; i++)
			{
				CharacterDataArray[i].CheckIfCharacterOwned();
			}
			
			for(int i=0; i<BikeDataArray.Length; i++)
			{
				BikeDataArray[i].CheckIfBikeOwned();
			}
			
			MenuTitle.text = "Select your character";
		}
		
		AVAdMobManager.Instance.ShowBanner();
	}
	
	private void ResetTransformsForAnimation()
	{
	}

	IEnumerator AnimatedShow()
	{
		ResetTransformsForAnimation();
		yield break;
	}
	
	/// <summary>
	/// Completes within the first MoveNext, so finishAction runs during StartCoroutine and
	/// m_Animating is false again by then.
	/// </summary>
	IEnumerator AnimatedHide( System.Action finishAction )
	{
		m_Animating = true;
		m_Animating = false;
		finishAction();

		yield break;
	}
	
	/// <summary>
	/// The hardware back key goes through the same handler as the on-screen button.
	/// </summary>
	public override void OnBackButtonPressed()
	{
		BackButtonOnClick();
	}

	/// <summary>
	/// Moves the list by 0.3 content units, converted to the scroll value the same way as in
	/// InitScroll.
	/// </summary>
	void ScrollLeftOnClick()
	{
			if(bikesSelected)
			{
				ScrollAreaBike.Value -= ((1 / (ScrollAreaBike.ContentLength - ScrollAreaBike.VisibleAreaLength)) * 0.3f);
			}
			else
			{
				ScrollAreaCharacter.Value -= ((1 / (ScrollAreaCharacter.ContentLength - ScrollAreaCharacter.VisibleAreaLength)) * 0.3f);
			}
	}
	
	void ScrollRightOnClick()
	{
			if(bikesSelected)
			{
				ScrollAreaBike.Value += ((1 / (ScrollAreaBike.ContentLength - ScrollAreaBike.VisibleAreaLength)) * 0.3f);
			}
			else
			{
				ScrollAreaCharacter.Value += ((1 / (ScrollAreaCharacter.ContentLength - ScrollAreaCharacter.VisibleAreaLength)) * 0.3f);
			}
	}
	
	void CoinButtonOnClick()
	{
		NMenuManager.Manager.DisplayShopMenu(2, "Character Select");
	}
	
	void GemButtonOnClick()
	{
		NMenuManager.Manager.DisplayShopMenu(1, "Character Select");
	}

	/// <summary>
	/// DestroyAll runs before the m_Animating check, so it happens on every press. The preview
	/// object is destroyed inside the hide action, just before the menu is popped.
	/// </summary>
	void BackButtonOnClick()
	{
			CharacterBikeManager.DestroyAll();

		if(m_Animating == false)
		{
			GameAudioController.PlayMenuBack();
			
			StartCoroutine(AnimatedHide(delegate()
			{
				if(bikeOrCharacter != null)
				{
					Destroy(bikeOrCharacter);	
					bikeOrCharacter = null;
				}
				NMenuManager.Manager.PopMenu();
			}));
		}
	}
	
	/// <summary>
	/// The banner is hidden before the base class hides the panel.
	/// </summary>
	public override void Hide()
	{
		AVAdMobManager.Instance.HideBanner();
		
		base.Hide();
	}
	
	/// <summary>
	/// Holds one character button in the list. It reads its costume count in Start and drives the
	/// shared toggles, padlocks and ticks through menuCharacterSelect.
	/// </summary>
	[Serializable]
	public class CharacterSelectCharacterData
	{
		public tk2dSprite CharacterSprite;
		public tk2dSprite GreenTick;
		public tk2dSprite GreyTick;

		public BMXCharacterBikeIds.Characters CharacterId;

		public tk2dUIItem CharacterButton;

		/// <summary>
		/// Read once in Start. It decides how many outfit toggles SetCostumes and InitCostume leave
		/// visible.
		/// </summary>
		private int costumeCount;
		
		public void Start()
		{
			CharacterButton.OnClick += CharacterButtonOnPress;
			
			costumeCount = BMXCharaceBikeManager.Instance.GetCharacterCostumeCount((int)CharacterId);
		}

		/// <summary>
		/// Always previews costume 0. Tapping the same entry again while costume 0 is previewed
		/// counts as a repeat and equips it when owned.
		/// </summary>
		public void CharacterButtonOnPress()
		{
			MenuCharacterSelect.menuCharacterSelect.MakeCharacter((int)CharacterId, 0);
			
			SetCostumes();
		}
		
        public void CheckIfCharacterOwned()
        {
            // The grey tick marks ownership of the base outfit, costume 0.
            if(CharacterData.GetDataForID((int)CharacterId).IsUnlocked(0))
            {
                GreyTick.gameObject.SetActive(true);
            }
            else
            {
                GreyTick.gameObject.SetActive(false);
            }
		}

        public void SetGreenTick(int id)
        {
            if(id == (int)CharacterId)
            {
                GreenTick.gameObject.SetActive(true);
            }
            else
            {
                GreenTick.gameObject.SetActive(false);
            }
		}

        /// <summary>
        /// Example: with costumeCount 2 and three toggles, toggles 0 and 1 are shown and toggle 2
        /// is hidden. Toggle 0 ends up on.
        /// </summary>
        public void SetCostumes()
        {
            for(int i = 0; i < MenuCharacterSelect.menuCharacterSelect.Outfits.Length; i++)
            {
                MenuCharacterSelect.menuCharacterSelect.Outfits[i].SetOn(false);

				if(i < costumeCount)
                {
					MenuCharacterSelect.menuCharacterSelect.Outfits[i].gameObject.SetActive(true);
				}
				else
                {
					MenuCharacterSelect.menuCharacterSelect.Outfits[i].gameObject.SetActive(false);
				}
			}
			
			SetPadlock((int)CharacterId);
			
			MenuCharacterSelect.menuCharacterSelect.Outfits[0].SetOn(true);
		}

		/// <summary>
		/// Acts only for the equipped character and turns on the toggle at the saved costume index,
		/// so that index must be below Outfits.Length.
		/// </summary>
		public void InitCostume()
		{
			if(PlayerData.CharacterSelected == (int)CharacterId)
			{
				for(int i = 0; i < MenuCharacterSelect.menuCharacterSelect.Outfits.Length; i++)
				{
					MenuCharacterSelect.menuCharacterSelect.Outfits[i].SetOn(false);
					
					if(i < costumeCount)
					{
						MenuCharacterSelect.menuCharacterSelect.Outfits[i].gameObject.SetActive(true);
					}
					else
					{
						MenuCharacterSelect.menuCharacterSelect.Outfits[i].gameObject.SetActive(false);
					}
				}
				
				SetPadlock((int)CharacterId);
				
				MenuCharacterSelect.menuCharacterSelect.Outfits[PlayerData.CharacterCostumeSelected].SetOn(true);
			}
		}

		/// <summary>
		/// Starts at index 1 because the default costume has no padlock. Entries for other
		/// characters leave the shared padlocks untouched.
		/// </summary>
		public void SetPadlock(int charId)
		{
			if(charId == (int)CharacterId)
            {	
     			for(int i = 1; i < MenuCharacterSelect.menuCharacterSelect.Outfits.Length; i++)
				{
					if(CharacterData.GetDataForID((int)CharacterId).IsUnlocked(i))
					{
						MenuCharacterSelect.menuCharacterSelect.OutfitsPadlocks[i].SetActive(false);
					}
					else
					{
						MenuCharacterSelect.menuCharacterSelect.OutfitsPadlocks[i].SetActive(true);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Holds one board button. Boards have no costumes, so it only previews, ticks and hides the
	/// outfit toggles.
	/// </summary>
	[Serializable]
	public class CharacterSelectBikeData
	{
		public tk2dSprite BikeSprite;
		public tk2dSprite GreenTick;
		public tk2dSprite GreyTick;

		public BMXCharacterBikeIds.Bikes BikeId;

		public tk2dUIItem BikeButton;
		
		public void Start()
		{
			BikeButton.OnClick += BikeButtonOnPress;
		}
		
		public void BikeButtonOnPress()
		{
			// Always previews costume 0 of this board.
			MenuCharacterSelect.menuCharacterSelect.MakeBike((int)BikeId, 0);
			
			SetCostumes();
		}
	
        public void CheckIfBikeOwned()
        {
            // The grey tick marks a board the player has unlocked.
            if(HoverboardData.GetDataForID((int)BikeId).IsUnlocked)
            {
                GreyTick.gameObject.SetActive(true);
            }
            else
            {
                GreyTick.gameObject.SetActive(false);
            }
		}

        public void SetGreenTick(int id)
        {

            if(id == (int)BikeId)
            {
                GreenTick.gameObject.SetActive(true);
            }
            else
            {
                GreenTick.gameObject.SetActive(false);
            }
		}

        /// <summary>
        /// Turns off and hides every outfit toggle, because boards offer no costume choice here.
        /// </summary>
        public void SetCostumes()
        {
            for(int i = 0; i < MenuCharacterSelect.menuCharacterSelect.Outfits.Length; i++)
            {
                MenuCharacterSelect.menuCharacterSelect.Outfits[i].SetOn(false);
				MenuCharacterSelect.menuCharacterSelect.Outfits[i].gameObject.SetActive(false);
			}
		}
	}
}
