/*
 * Bridges the Scaleform UI movie and the game. C# fills Flash arrays with deco, floor, price, XP,
 * shop and achievement data, pushes UI events through SendToFlash, and offers public methods that
 * act on the game. The movie instance, those array Values and the popup flags are static fields,
 * so they can be read from anywhere through the class. IsSwfReady stays false until
 * SetArrayReferences has run on a live movie. After that, the Update methods rewrite the arrays in
 * place and tell Flash to redraw, and DestroySwf resets this state so that SWFLoader builds a
 * fresh movie.
 */
using UnityEngine;
using Scaleform;
using System.Collections.Generic;

public class HospitalMovie : ScaleformMovie {
	/// <summary>
	/// Passed to the base constructor as the movie file to load.
	/// </summary>
	private const string fileName = "scaleformswf.swf";
	
	/// <summary>
	/// These Flash arrays are handed over in SetArrayReferences and stay static, so the Add and
	/// Update methods rebuild them in place.
	/// </summary>
	private static Value decoInventory;
	private static Value treatmentInventory;
	private static Value ownedFloors;
	public static Value movementIcons;
	private static Value inAppData;
	private static Value achievementData;

	/// <summary>
	/// Set by SetArrayReferences and cleared by DestroySwf; IsSwfReady requires it.
	/// </summary>
	private static bool swfHasCompletedStartMethod = false;
	/// <summary>
	/// The popup flags mirror what Flash reports or what the Show and Close methods here request,
	/// so other code can read UI state without asking the movie.
	/// </summary>
	public static bool shopPopupOpen = false;
	public static bool floorPopupOpen = false;
	public static bool achievementPopupOpen = false;
	
	/// <summary>
	/// Each new movie replaces the static instance, so GetInstance returns the most recently
	/// created one.
	/// </summary>
	public HospitalMovie() : base(fileName) {
		instance = this;
	}
	
	private static HospitalMovie instance = null;
	public static HospitalMovie GetInstance() {
		return instance;
	}
	
	/// <summary>
	/// ScaleformLevel polls this before calling OnLevelLoaded, so levels wait until the arrays have
	/// been handed over, not just until the movie exists.
	/// </summary>
	public static bool IsSwfReady() {
		return swfHasCompletedStartMethod && instance != null && instance.movie != null;
	}
	
	/// <summary>
	/// Nulling loader.hm makes SWFLoader.Update create a new HospitalMovie on its next frame.
	/// Resetting the flag keeps IsSwfReady false until that movie calls SetArrayReferences again.
	/// </summary>
	public static void DestroySwf() {
		SWFLoader loader = UnityEngine.Object.FindObjectOfType<SWFLoader>();
		loader.hm.Destroy();
		loader.hm = null;
		swfHasCompletedStartMethod = false;
	}
	
	public override void OnRegisterSWFCallback(Value movieRef) {
		base.OnRegisterSWFCallback(movieRef);

		// Chinese locale variants collapse to cn and ja becomes jp before SetLocale is sent; for
		// example zh-TW becomes cn, and any other locale passes through unchanged.
		string locale = SystemLocaleWrapper.GetPreferredLocale();
		if(locale == "zh-Hans" || locale == "zh-Hant" || locale == "zh_CN" || locale == "zh-TW" || locale == "zh" ) {
			Debug.Log("mapping locale from "+locale+" to cn");
			locale = "cn";
		}
		else if(locale == "ja") {
			Debug.Log("mapping locale from ja to jp");
			locale = "jp";
		}

		SendToFlash("SetLocale", locale);
	}
	
	public void SetArrayReferences(Value _decoInv, Value _treatmentInv, Value _floorTypes, Value _animalTypes, Value _ownedFloors, Value _floorPrices, Value _xpPerLevel, Value _movementIcons, Value _inAppData, Value _achievementData) {
		// Set first so IsSwfReady turns true. Each static field below is assigned before the
		// method that writes through it runs.
		swfHasCompletedStartMethod = true;
		
		decoInventory = _decoInv;
		treatmentInventory = _treatmentInv;
		AddDeco();
		
		// The floor type, animal type, floor price and XP arrays are filled straight from the
		// arguments and are not kept.
		SetFloorTypesInFlash(_floorTypes);
		SetAnimalTypesInFlash(_animalTypes);
		
		ownedFloors = _ownedFloors;
		SetFloorPricesInFlash(_floorPrices);
		SetXpPerLevelInFlash(_xpPerLevel);
		SetRewards();
		
		HospitalMovie.movementIcons = _movementIcons;
		
		HospitalMovie.inAppData = _inAppData;
		UpdateInAppData();
		
		achievementData = _achievementData;
		// SetAchievementData must run before UpdateAchievementData, which only edits the elements
		// that SetAchievementData created.
		SetAchievementData();
		UpdateAchievementData();
	}

	public void ShowStartPopup(bool _visible) {
		// The achievement button counts as unlocked once maxAnimalId is above zero.
		bool achievementButtonUnlocked = Game.GetSaveData().maxAnimalId > 0;
		Debug.Log("show start popup in flash: visible="+_visible+" achievementButtonUnlocked="+achievementButtonUnlocked);
		SendToFlash("ShowStartPopup", new object[] { _visible,  achievementButtonUnlocked});
	}

	public void OnNewsSystemVisible(bool _visible) {
		SendToFlash("OnNewsSystemVisible", _visible);
	}
	
	/// <summary>
	/// Builds the deco list from each DecoItem with DecoData, sorted by required level. An item
	/// without data is logged and left out, so array positions can differ from ids. The id stays
	/// the enum value, which OnDecoItemDropped casts back to DecoItem.
	/// </summary>
	private void AddDeco() {
		List<ItemData> decoItems = new List<ItemData>();
		for(int i=1; i <  (int)DecoItem.COUNT; i++) {
			DecoItem type = (DecoItem)i;
			DecoData dd = Managers.decoManager.GetDecoData(type);
			if(dd == null) {
				Debug.LogError("deco with enumName="+type+" not found");
				continue;
			}
			decoItems.Add(new ItemData(i, type.ToString(), dd.price, dd.requiredLevel, StrokeGameType.NONE));
		}
		decoItems.Sort(new System.Comparison<ItemData>(CompareDeco));
		
		decoInventory.SetValueType(Scaleform.Value.ValueType.VT_Array); //make sure the stage element is an array
		for(int i=0; i < decoItems.Count; i++) {
			decoInventory.SetElement((uint)i, ItemDataToValue(decoItems[i]));
		}
	}
	
	/// <summary>
	/// Orders by level only, ascending. List.Sort is not stable, so items with the same level may
	/// not keep enum order.
	/// </summary>
	private static int CompareDeco(ItemData _x, ItemData _y) {
		if(_x.level > _y.level) {
			return 1;
		}
		else if(_x.level < _y.level) {
			return -1;
		}
		return 0;
	}
	
	/// <summary>
	/// Copies an ItemData into a new Flash object, sending strokeGameType as its integer value.
	/// </summary>
	private Value ItemDataToValue(ItemData _data) {
		Value itemData = CreateObject("de.brinoza.tierklinik.data.ItemData");
		itemData.SetMember("id", _data.id);
		itemData.SetMember("itemClass", _data.itemClass);
		itemData.SetMember("money", _data.money);
		itemData.SetMember("level", _data.level);
		itemData.SetMember("strokeGameType", (int)_data.strokeGameType);
		return itemData;
	}

	public void OnBackButton() {
		//this quits/restarts the game
		DebugUILevel.end = true;
	}
	
	public void OnNewGameButton() {
		//coins left on the old map are paid into the old save before it is deleted
		Game.ChangeLevel(Game.levelWorldMap);
		SaveGameHelper.DeleteSaveData();
	}
	
	public void EnableDecoEditMode(bool _enabled) {
		DecoManager.EnableEditMode(_enabled);
		//music can only be activate while deco popup is open
		Game.SetMusicEnabled(_enabled, !_enabled, false);
		UpdateDecoButton();
	}
	
	/// <summary>
	/// With the hint flag set, UpdateDecoButton always sends false, so the deco button stops
	/// blinking for this save.
	/// </summary>
	public void OnDecoPopupClosedByUser() {
		Debug.LogWarning("deco popup was closed (disableDecoPopupHint is now true)");
		Game.GetSaveData().disableDecoPopupHint = true;
		UpdateDecoButton();
	}
	
	/// <summary>
	/// Scrolling stays off during the drag; in this class only OnTreatmentItemDropped turns it back
	/// on.
	/// </summary>
	public void OnStartItemDrag() {
		FloorManager.scrollingEnabled = false;
		Debug.Log("scrolling disabled");
	}
	
	public void OnDecoItemDropped(int _decoItem, double _x, double _y) {
		DecoItem type = (DecoItem)_decoItem;
		DecoManager.OnItemDropped(type, (int)_x, (int)_y);
	}
	
	public void OnTreatmentItemDropped(double _x, double _y) {
		FloorManager.scrollingEnabled = true;
	
		// This assumes the current level is a RoomView; any other level makes room null.
		RoomView room = LevelLoader.GetLevel() as RoomView;
		
		//y-coordinates in unity are mirrored
		_y = Screen.height - _y;
		// The hit test uses the flipped y. For example, a drop at y=100 on a 768-pixel-high screen
		// tests y=668.
		bool dropSuccess = room.HitTestAnimal((float)_x, (float)_y);
		Debug.Log("treatment item dropped at: "+_x+"/"+_y+" hit on animal:"+dropSuccess);
		
		SendToFlash("OnTreatmentItemDropResult", dropSuccess);
	}
	
	/// <summary>
	/// Flash calls this with its verdict on the dropped item; the current RoomView then shows
	/// success or wrong-item feedback.
	/// </summary>
	public void ShowTreatmentItemFeedback(bool _isCorrectItem) {
		Debug.Log("treatment item feedback: isCorrectItem="+_isCorrectItem);

		RoomView room = LevelLoader.GetLevel() as RoomView;
		if(_isCorrectItem) {
			room.OnCorrectItemDropped();
		}
		else {
			room.ShowFeedbackWrongItem();
		}
	}
	
	/// <summary>
	/// With no current treatment the inventory is left empty, and neither ShowTreatmentInventory
	/// nor the clipboard update is sent.
	/// </summary>
	public void ShowTreatmentItems(AnimalData _animalData) {
		Treatment t = Managers.treatmentManager.GetCurrentTreatment(_animalData);
		treatmentInventory.ClearElements();
		if(t == null) return;

		treatmentInventory.SetArraySize((uint)t.itemData.Length);
		for(int i=0; i < t.itemData.Length; i++) {
			TreatmentData td = t.itemData[i];
			
			RoomView room = LevelLoader.GetLevel() as RoomView;
			if(room == null) {
				Debug.LogError("ExaminationRoom should not be null when showing treatment items");
				return;
			}
			
			string itemName = room.GetItemString(td.item);
			Debug.Log("add item: "+itemName);
			// Item ids are positions in t.itemData; price and level are sent as zero.
			ItemData itemData = new ItemData(i, itemName, 0, 0, td.strokeGameType);
			treatmentInventory.SetElement((uint)i, ItemDataToValue(itemData));
		}
		
		SendToFlash("ShowTreatmentInventory");
		
		UpdateStatusIconOnClipBoard(_animalData);
	}
	
	public void UpdateStatusIconOnClipBoard(AnimalData _ad) {
		Debug.Log("update status icon for treatment");
		// The illness is looked up by the animal's illnessId, and the order of its statusIcons
		// drives the clipboard transition below.
		Illness il = Managers.treatmentManager.GetIllnessById(_ad.illnessData.illnessId);
		
		// The index is clamped to the last icon, so a finished treatment keeps showing its final
		// state. For example, with 3 icons and index 5, it shows 1 -> 2. Index 0 starts from NONE.
		int nextTreatmentIndex = _ad.illnessData.activeTreatmentIndex;
		int validIndex = Mathf.Min(nextTreatmentIndex, il.statusIcons.Length-1);
		StatusIcon statusIconFrom = (validIndex == 0) ? StatusIcon.NONE : il.statusIcons[validIndex-1];
		StatusIcon statusIconTo = il.statusIcons[validIndex];

		SendToFlash("ShowClipBoard", statusIconFrom.ToString(), statusIconTo.ToString());
	}
	
	public void ShowStrokeGameAni(StrokeGameAni _gameAni, AnimalType _animalType) {
		Debug.Log("ShowStrokeGameAni: "+_gameAni);
		// The Flash id is the two enum names joined with no separator; for example, an animation
		// named X for AnimalType.Zebra gives XZebra.
		string strokeGameId = _gameAni.ToString()+_animalType.ToString();
		SendToFlash("ShowStrokeGameAni", strokeGameId);
	}
	
	public void SetStrokeProgress(float _progress) {
		SendToFlash("SetStrokeProgress", _progress);
	}
	
	public void EndStrokeGame() {
		Debug.Log("EndStrokeGame: out ani has ended");
		StrokeGame.outAniComplete = true;
	}
	
	/// <summary>
	/// Hides and disables the tutorial while a level loads. OnLevelLoaded enables it again except
	/// on the world map, but does not restore its UI visibility.
	/// </summary>
	public void OnLoadingLevel() {
		Debug.Log("OnLoadingLevel");
		Managers.tutorial.SetUiVisible(false);
		Managers.tutorial.enabled = false;
		
		SendToFlash("OnLoadingLevel");
	}
	
	public void OnLevelLoaded(LevelType _levelType) {
		Debug.Log("sending OnLevelChanged to flash...");
		SendToFlash("OnLevelChanged", (int)_levelType);
		// The start screen gets no reward refresh; every other level resends money and XP and
		// rechecks the blinking buttons.
		if(_levelType != LevelType.StartScreen) {
			SetRewards();
		}
		
		if(_levelType != LevelType.WorldMap) {
			Managers.tutorial.enabled = true; 
		}
	}
	
	public void SetRewards() {
		SendToFlash("SetRewards", Game.GetSaveData().money, Game.GetSaveData().xp);
		UpdateBuyFloorButton();
		UpdateDecoButton();
	}

	/// <summary>
	/// The coin animation is only sent when a main camera exists, but both buttons are refreshed
	/// either way.
	/// </summary>
	public void AddCoin(CoinType _coinType, Vector3 _screenPos, int _value) {
		if(Camera.main != null) {
			SendToFlash("AddCoin", (int)_coinType, _screenPos.x, _screenPos.y, _value);
		}
		UpdateBuyFloorButton();
		UpdateDecoButton();
	}

	/// <summary>
	/// Ids are array indexes from Enum.GetNames, which lists names by value. They equal the enum
	/// values only because FloorType runs from 0 to COUNT without gaps. None and COUNT are sent
	/// too.
	/// </summary>
	private void SetFloorTypesInFlash(Value _floorTypes) {
		string[] names = System.Enum.GetNames(typeof(FloorType));
		for(int i = 0; i < names.Length; i++) {
			_floorTypes.SetElement((uint)i, CreateEnumType(i, names[i], "FloorType"));
		}
	}

	/// <summary>
	/// Same scheme as SetFloorTypesInFlash; AnimalType values also run from 0 without gaps.
	/// </summary>
	private void SetAnimalTypesInFlash(Value _animalTypes) {
		string[] names = System.Enum.GetNames(typeof(AnimalType));
		for(int i = 0; i < names.Length; i++) {
			_animalTypes.SetElement((uint)i, CreateEnumType(i, names[i], "AnimalType"));
		}
	}
	
	/// <summary>
	/// The Flash class name is the shared data package prefix followed by _class, such as FloorType
	/// or AnimalType.
	/// </summary>
	private Value CreateEnumType(int _id, string _enumName, string _class) {
		Value type = CreateObject("de.brinoza.tierklinik.data."+_class);
		type.SetMember("id", _id);
		type.SetMember("enumName", _enumName);
		return type;
	}

	/// <summary>
	/// Rebuilds the owned-floor array from the save, one entry per saved floor in save order.
	/// </summary>
	public void UpdateOwnedFloorsInFlash() {
		FloorData[] floors = Game.GetSaveData().floors;
		ownedFloors.ClearElements();
		ownedFloors.SetArraySize((uint)floors.Length);
		for(int i = 0; i < floors.Length; i++) {
			ownedFloors.SetElement((uint)i, CreateOwnedFloor(floors[i].floorType, floors[i].animalType));
		}
	}
	
	private Value CreateOwnedFloor(FloorType _floorType, AnimalType _animalType) {
		Value ownedFloor = CreateObject("de.brinoza.tierklinik.data.OwnedFloor");
		ownedFloor.SetMember("floorTypeId", (int)_floorType);
		ownedFloor.SetMember("animalTypeId", (int)_animalType);
		return ownedFloor;
	}
	
	/// <summary>
	/// Element i mirrors game.floorPrices[i].
	/// </summary>
	private void SetFloorPricesInFlash(Value _floorPrices) {
		Game game = (Game)UnityEngine.Object.FindObjectOfType(typeof(Game));
		for(int i = 0; i < game.floorPrices.Length; i++) {
			FloorPrice fp = game.floorPrices[i];
			_floorPrices.SetElement((uint)i, FloorPriceToValue(fp));
		}
	}
	
	private Value FloorPriceToValue(FloorPrice _fp) {
		Value floorPrice = CreateObject("de.brinoza.tierklinik.data.FloorPrice");
		floorPrice.SetMember("floorType", (int)_fp.floorType);
		floorPrice.SetMember("animalType", (int)_fp.animalType);
		floorPrice.SetMember("level", _fp.level);
		floorPrice.SetMember("money", _fp.money);
		return floorPrice;
	}
	
	/// <summary>
	/// Returns the first entry, in floorPrices order, with this floor type whose animal type is All
	/// or an exact match. For example, with [Surgery/All, Surgery/Lion], a Lion surgery gets the
	/// All entry. Logs and returns null when nothing matches.
	/// </summary>
	private FloorPrice GetFloorPrice(FloorType _floorType, AnimalType _animalType) {
		Game game = Game.GetInstance();
		for(int i = 0; i < game.floorPrices.Length; i++) {
			FloorPrice fp = game.floorPrices[i];
			if(fp.floorType == _floorType) {
				if(fp.animalType == AnimalType.All || fp.animalType == _animalType) {
					return fp;
				}
			}
		}
		//this should not happen
		Debug.LogError("floorprice not found for: floorType="+_floorType+" animalType="+_animalType);
		return null;
	}
	
	/// <summary>
	/// Flash passes the enum values as ints. When AddFloorInSaveGame returns null, nothing was
	/// added, so nothing is charged, saved or shown.
	/// </summary>
	public void BuyFloor(int _floorType, int _animalType) {
		FloorType floorType = (FloorType)_floorType;
		AnimalType animalType = (AnimalType)_animalType;
		if(floorType == FloorType.None) {
			Debug.LogError("cannot buy FloorType.None");
			return;
		}
		
		FloorData floorData = FloorManager.AddFloorInSaveGame(floorType, animalType);
		if(floorData != null) {
			FloorPrice fp = GetFloorPrice(floorType, animalType);
			if(fp == null) {
				Debug.LogError("floor purchasement failed: floorprice is unknown");
				return;
			}
			// The price is taken by passing it as a negative money reward, with XP unchanged.
			Game.AddRewards(-fp.money, 0, Camera.main.transform.position, true);
			Debug.Log("floor purchasement success");
		}
		else {
			return;
		}
		Game.saveThisFrame = true;
		
		//create view object
		bool isPlannable = floorType == FloorType.Examination || floorType == FloorType.Stationary || floorType == FloorType.WaitRoom;
		// Only examination, stationary and wait-room floors are inserted as plannable.
		Floor floor = Managers.floorManager.InsertFloor(floorData, isPlannable);
		SoundPlayer.Instance.Play(ESound.floor_appear, floor.transform.position);
		
		FloorPurchased.OnPurchased();
		
		// The owned-floor array and the buy popup are refreshed after the insert, so Flash sees
		// the new floor.
		UpdateOwnedFloorsInFlash();
		SendToFlash("UpdateBuyFloorPopup");
		
		// The event is named like Room_Lion_Surgery for one animal type, or Room_All for a floor
		// bought for all animals.
		if(animalType != AnimalType.All) {
			FlurryHandler.LogEvent("Room_"+animalType+"_"+floorType);
		}
		else {
			FlurryHandler.LogEvent("Room_"+animalType);
		}
	}
	
	/// <summary>
	/// Besides setting the flag, this resends the buy-floor hint and toggles music with the popup,
	/// but only on a SideViewLevel.
	/// </summary>
	public void OnFloorPopupChanged(bool _open) {
		FloorPopupOpen.OnPopupChanged(_open);
		floorPopupOpen = _open;
		UpdateBuyFloorButton();

		//music can only be activate while popup is open
		if(LevelLoader.GetLevel() is SideViewLevel) {
			Game.SetMusicEnabled(_open, !_open, false);
		}
	}
	
	/// <summary>
	/// Only sets the save flag; unlike the deco hint, nothing is resent to Flash here.
	/// </summary>
	public void OnFloorPopupClosedByUser() {
		Debug.LogWarning("floor popup was closed (disableFloorPopupHint is now true)");
		Game.GetSaveData().disableFloorPopupHint = true;
	}
	
	/// <summary>
	/// Each XP threshold is sent as a double Value tied to this movie; nothing is written when no
	/// Game object is found.
	/// </summary>
	private void SetXpPerLevelInFlash(Value _xpPerLevel) {
		Game game = UnityEngine.Object.FindObjectOfType<Game>();
		if(game == null) return;
		for(int i=0; i < game.xpPerLevel.Length; i++) {
			_xpPerLevel.SetElement((uint)i, new Value((double)game.xpPerLevel[i], MovieID));
		}
	}
	
	/// <summary>
	/// A price row for one floor type. An animalType of All makes it match any animal in
	/// GetFloorPrice.
	/// </summary>
	[System.Serializable]
	public class FloorPrice {
		public FloorType floorType;
		public AnimalType animalType;
		public int level;
		public int money;
		public FloorPrice() {
		}
		public override string ToString() {
			return "[FloorPrice floorType="+floorType+" animalType="+animalType+"]";
		}
	}
	
	[System.Serializable]
	public class MovementIcon {
		public AnimalType animalType;
		public MovementState movementState;
		public int animalId;
		public FloorType floorType;
		public bool selected;
		public MovementIcon() {
		}
		public override string ToString() {
			return "[MovementIcon animalType="+animalType+" movementState="+movementState+" animalId="+animalId+" floorType="+floorType+" selected="+selected+"]";
		}
	}
	
	/// <summary>
	/// floorType is sent under the member name floorTypeId, the same name OwnedFloor uses.
	/// </summary>
	public Value MovementIconToValue(MovementIcon _m) {
		Value movementIcon = CreateObject("de.brinoza.tierklinik.data.MovementIcon");
		movementIcon.SetMember("animalType", (int)_m.animalType);
		movementIcon.SetMember("movementState", (int)_m.movementState);
		movementIcon.SetMember("animalId", _m.animalId);
		movementIcon.SetMember("floorTypeId", (int)_m.floorType);
		movementIcon.SetMember("selected", _m.selected);
		return movementIcon;
	}
	
	/// <summary>
	/// Only signals Flash; the movementIcons array is public and filled elsewhere.
	/// </summary>
	public void UpdateMovementIcons() {
		SendToFlash("UpdateMovementIcons");
	}

	/// <summary>
	/// If the walking animal exists, scrolls to it and forwards the click. Otherwise it scrolls to
	/// the waypoint at the animal's last waypointData index, if both the data and the waypoint are
	/// found.
	/// </summary>
	public void OnMovementIconClicked(int _animalId) {
		WalkingAnimal wa = Managers.walkingAnimalManager.GetAnimal(_animalId);
		if(wa != null) { //visualizationObject exists
			Managers.floorManager.ScrollTo(wa.transform);
			wa.OnUserClick();
		}
		else { //visualizationObject does still not exist
			Debug.LogWarning("clicked movement icon but animal does no longer exist with id="+_animalId);
			AnimalData ad = Managers.animalFactory.GetAnimalDataById(_animalId);
			if(ad == null) return;
			Waypoint waypoint = Managers.waypointManager.GetWaypointForAnimal(ad, ad.waypointData.Length-1);
			if(waypoint != null) {
				Managers.floorManager.ScrollTo(waypoint.GetComponent<Transform>());
			}
		}
    }
    
	[System.Serializable]
	public class InAppData {
		public AnimalType animalType;
		public int price;
		public PurchaseState state;
		public InAppData() {
		}
		public override string ToString() {
			return "[MovementIcon animalType="+animalType+" price="+price+" state="+state+"]";
		}
	}
	
	/// <summary>
	/// UpdateInAppData only ever sets Idle or Purchased.
	/// </summary>
	public enum PurchaseState {
		Idle = 0,
		Busy = 1,
		Purchased = 2
	}
	
	public Value InAppDataToValue(InAppData _data) {
		Value value = CreateObject("de.brinoza.tierklinik.data.InAppData");
		value.SetMember("animalType", (int)_data.animalType);
		value.SetMember("price", _data.price);
		value.SetMember("state", (int)_data.state);
		return value;
	}
	
	/// <summary>
	/// Rebuilds the shop list from the premium animal types, in animalTypes order, then tells Flash
	/// to redraw it.
	/// </summary>
	public void UpdateInAppData() {
		AnimalType[] animalTypes = Managers.animalTypeManager.animalTypes;
		List<AnimalType> premiumTypes = new List<AnimalType>();
		for(int i = 0; i < animalTypes.Length; i++) {
			if(Managers.animalTypeManager.IsPremiumType(animalTypes[i])) {
				premiumTypes.Add(animalTypes[i]);
			}
		}
		inAppData.ClearElements();
		for(int i = 0; i < premiumTypes.Count; i++) {
			bool hasPurchased = Managers.animalTypeManager.HasPurchasedPremiumType(premiumTypes[i]);
			InAppData iad = new InAppData();
			iad.animalType = premiumTypes[i];
			
			AnimalTypeConnection connection = Managers.animalTypeManager.GetInAppData(iad.animalType);
			
			string priceLocaId = connection.GetComponent<StoreItemComponent>().priceLocaId;
			// The price is the integer after the last underscore of priceLocaId, so a suffix _3
			// gives 3. With no underscore, LastIndexOf returns -1 and the whole id is parsed.
			// int.Parse throws if that text is not an integer.
			int price = int.Parse(priceLocaId.Substring(priceLocaId.LastIndexOf('_')+1));
			iad.price = price;
			iad.state = hasPurchased ? PurchaseState.Purchased : PurchaseState.Idle;
			
			Value val = InAppDataToValue(iad);
			inAppData.SetElement((uint)i, val);
		}
		
		SendToFlash("UpdateShop");
	}
	
	public void OnInternetChanged(bool _isOnline) {
		Debug.LogWarning("OnInternetChanged: online="+_isOnline);
		SendToFlash("OnInternetChanged", _isOnline);
	}

	/// <summary>
	/// Achievements reuse the item fields: the reward goes into money, the icon class into
	/// itemClass, and level is always 0.
	/// </summary>
	private Value AchievementDataToValue(Achievement _a, bool _userHasAchievement) {
		Value achievementData = CreateObject("de.brinoza.tierklinik.data.AchievementData");
		achievementData.SetMember("id", _a.id);
		achievementData.SetMember("money", _a.reward);
		achievementData.SetMember("level", 0);
		achievementData.SetMember("itemClass", _a.iconClassName);
		achievementData.SetMember("unlocked", _userHasAchievement);
		achievementData.SetMember("nameLocaId", _a.nameLocaId);
		achievementData.SetMember("descriptionLocaId", _a.descriptionLocaId);
		achievementData.SetMember("milestone", _a.milestone);
		return achievementData;
	}
	
	/// <summary>
	/// Creates one element per achievement, in GetAchievements order and all locked.
	/// UpdateAchievementData later sets the real unlocked state at the same index.
	/// </summary>
	private void SetAchievementData() {
		List<Achievement> achievements = AchievementSystem.GetAchievements();
		achievementData.ClearElements();
		achievementData.SetArraySize((uint)achievements.Count); //make sure the stage element is an array
		for(int i=0; i < achievements.Count; i++) {
			Value val = AchievementDataToValue(achievements[i], false);
			achievementData.SetElement((uint)i, val);
		}
	}
	
	/// <summary>
	/// Edits unlocked on the existing elements by index, so it depends on GetAchievements returning
	/// the same order and count as when SetAchievementData ran.
	/// </summary>
	public void UpdateAchievementData() {
		List<Achievement> achievements = AchievementSystem.GetAchievements();
		for(int i=0; i < achievements.Count; i++) {
			bool userHasAchievement = HospitalAchievementSystem.IsAchievementCompleted(achievements[i].id);
			achievementData.GetElement((uint)i).SetMember("unlocked", userHasAchievement);
		}
	}
	
	/// <summary>
	/// Only initialises the map when the active level is still a WorldMap; otherwise it logs a
	/// warning.
	/// </summary>
	public void InitWorldMap() {
		Debug.Log("Init World Map");
		WorldMap worldMap = LevelLoader.GetLevel() as WorldMap;
		if(worldMap != null) {
			worldMap.Init();
		}
		else {
			Debug.LogWarning("cannot init worldmap because this level is no longer active");
		}
	}
	
	/// <summary>
	/// Each Show and Close method for a popup sets the matching static flag next to its Flash call.
	/// </summary>
	public void CloseBuyFloorPopup() {
		SendToFlash("CloseBuyFloorPopup");
		floorPopupOpen = false;
	}
	
	public void CloseInAppShop() {
		SendToFlash("CloseInAppShop");
		shopPopupOpen = false;
	}
	
	public void CloseAchievementPopup() {
		SendToFlash("CloseAchievementPopup");
	}
	
	public void OnAchievementPopupChanged(bool _open) {
		achievementPopupOpen = _open;
	}
	
	public void ShowLevelUpFlyIn(string _floorIcons, string _decoIcons, string _illnessIcons) {
		SendToFlash("ShowLevelUpFlyIn", _floorIcons, _decoIcons, _illnessIcons);
		SoundPlayer.Instance.Play(ESound.levelup_earned);
	}
	
	public void ShowAchievementUpFlyIn(string _iconClassName, int _money, int _xp, string _locaId, string _descrLocaId) {
		Debug.Log("send to flash: ShowAchievementFlyIn");
		SendToFlash("ShowAchievementFlyIn", _iconClassName, _money, _xp, _locaId, _descrLocaId);
		SoundPlayer.Instance.Play(ESound.success_badge_earned);
	}

	public void ShowInAppShop() {
		SendToFlash("ShowInAppShop");
		FlurryHandler.LogEvent("OpenShopPopup");
		shopPopupOpen = true;
	}
	
	public void RestoreInApps() {
		Managers.animalTypeManager.RestoreInApps();
	}
	
	/// <summary>
	/// The int from Flash is cast to AnimalType before the purchase request.
	/// </summary>
	public void BuyInApp(int _animalType) {
		Managers.animalTypeManager.BuyAnimalType((AnimalType)_animalType);
		ButtonSound();
	}
	
	public void BlinkHomeButton() {
		SendToFlash("BlinkHomeButton");
	}
	
	/// <summary>
	/// The buy-floor button blinks while at least one floor is unpurchased; nothing is sent when
	/// there is no floor manager.
	/// </summary>
	public void UpdateBuyFloorButton() {
		if(Managers.floorManager != null) {
			int numUnpurchasedFloors = Managers.floorManager.GetNumUnpurchasedFloors();
			Debug.Log("numUnpurchasedFloors="+numUnpurchasedFloors);
			SendToFlash("BlinkBuyFloorButton", (numUnpurchasedFloors > 0));
		}
	}

	/// <summary>
	/// Sends false whenever the deco hint is disabled; otherwise the button blinks only if the
	/// cheapest deco is affordable.
	/// </summary>
	public void UpdateDecoButton() {
		bool canAffordCheapestDeco = false;
		if(!Game.GetSaveData().disableDecoPopupHint) {		
			canAffordCheapestDeco = Managers.decoManager.CanAffordCheapestDeco();
			Debug.Log("can afford cheapest deco: "+canAffordCheapestDeco);
		}
		SendToFlash("BlinkDecoButton", canAffordCheapestDeco);
	}

	public void CloseDecoPopup() {
		SendToFlash("CloseDecoPopup");
	}
	
	/// <summary>
	/// Adds or overwrites the localised string for this id in the inherited strings table.
	/// </summary>
	public void SetLocaString(string _locaId, string _locaString) {
		if(!strings.ContainsKey(_locaId)) {
			strings.Add(_locaId, _locaString);
		}
		else {
			strings[_locaId] = _locaString;
		}
	}
	
	public void SetTutorialText(string _locaId, string _movieName) {
		SendToFlash("SetTutorialText", _locaId, _movieName);
	}
	
	//this is a workaround for Unity window will sometimes get frozen if clicked outside the unity drawing areas.
	//unfortunately if we just draw the pixel, the app gets frozen as well
	void OnGUI()
    {
        // A 1x1-pixel button in the top-left corner; a click on it only logs.
        if (GUI.Button(new Rect(0,0,1,1),"")) {
        	Debug.Log("pixel clicker...");
        }
    }
    
    public void ButtonSound() {
    	SoundPlayer.Instance.Play(ESound.button_click);
    }
    
    public void CloseButtonSound() {
    	SoundPlayer.Instance.Play(ESound.button_close);
    }
    
    /// <summary>
    /// A plain holder for shop and treatment items; ItemDataToValue copies it into a Flash object.
    /// </summary>
    private class ItemData {
    	public int id;
    	public string itemClass;
    	public int money;
    	public int level;
    	public StrokeGameType strokeGameType;
    	
    	public ItemData(int _id, string _itemClass, int _money, int _level, StrokeGameType _strokeGameType) {
    		this.id = _id;
    		this.itemClass = _itemClass;
    		this.money = _money;
    		this.level = _level;
    		this.strokeGameType = _strokeGameType;
    	}
    }
}
