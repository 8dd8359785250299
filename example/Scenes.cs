// The host's part of the start: builds in code the scenes and Resources that Unity's editor data
// would hold, with blank placeholder art (empty objects, 1 s clips, blank textures and sounds).
using System;
using UnityEngine;

/// <summary>
/// Register must run before any scene builder: the builders read the prefab fields that
/// AddResources fills (coins, arrow, banner, building parts), and each scene name is tied to a
/// delegate here, with both room scenes sharing BuildRoom and differing only in the stationary
/// flag.
/// </summary>
public static class Scenes
{
	public const string first = "Game";

	public static void Register()
	{
		// Layer indices also index the main camera's layerCullDistances in ClickRayCast; Seat()
		// puts seats and doors on layer 9, so that name and number must stay in step.
		EngineHost.DefineLayer(8, "Animal");
		EngineHost.DefineLayer(9, "Seat");
		// The disposable scope from BuildingAssets spans every object AddResources creates and
		// ends when the block exits, before any scene is registered.
		using (EngineHost.BuildingAssets())
		{
			AddResources();
		}
		EngineHost.RegisterScene(first, BuildGame);
		EngineHost.RegisterScene("world_map", BuildWorldMap);
		EngineHost.RegisterScene("sideview_africa", BuildSideView);
		EngineHost.RegisterScene("examination_africa", () => BuildRoom("examination_africa", false));
		EngineHost.RegisterScene("stationary_lion_africa", () => BuildRoom("stationary_lion_africa", true));
	}

	/// <summary>
	/// Five types; each gets world map, side view and room view prefabs, and the same array becomes
	/// AnimalTypeManager.animalTypes in BuildGame.
	/// </summary>
	static readonly AnimalType[] animals = { AnimalType.Lion, AnimalType.Hippo, AnimalType.Elephant, AnimalType.Zebra, AnimalType.Rhino };

	// ---------------------------------------------------------------- helpers

	static GameObject Obj(string _name, Transform _parent = null, float _x = 0, float _y = 0, float _z = 0)
	{
		GameObject go = new GameObject(_name);
		// The position is set after parenting, so coordinates are local to _parent; with no parent
		// they place a root object.
		if (_parent != null) go.transform.parent = _parent;
		go.transform.localPosition = new Vector3(_x, _y, _z);
		return go;
	}

	static T Add<T>(string _name, Transform _parent = null, float _x = 0, float _y = 0, float _z = 0) where T : Component
	{
		return Obj(_name, _parent, _x, _y, _z).AddComponent<T>();
	}

	static BoxCollider Box(GameObject _go, float _size = 1f)
	{
		BoxCollider box = _go.AddComponent<BoxCollider>();
		// A cube with edge _size, centred on the object unless a caller moves its center
		// afterwards.
		box.size = Vector3.one * _size;
		return box;
	}

	/// <summary>An Animation holding a 1 s clip for each name; the first is the default clip.</summary>
	static Animation Anim(GameObject _go, params string[] _clips)
	{
		Animation anim = _go.AddComponent<Animation>();
		foreach (string name in _clips)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = name;
			clip.length = 1f;
			anim.AddClip(clip, name);
		}
		// The first name becomes the default clip, so at least one name must be passed; an empty
		// array makes _clips[0] throw.
		anim.clip = anim.GetClip(_clips[0]);
		return anim;
	}

	static AudioClip Sound(string _name)
	{
		AudioClip clip = new AudioClip();
		clip.name = _name;
		clip.length = 0.5f;
		return clip;
	}

	static Camera MainCamera(Transform _parent, float _x, float _y, float _z)
	{
		GameObject go = Obj("Main Camera", _parent, _x, _y, _z);
		// The tag is what Camera.main looks for, and ClickRayCast and SoundPlayer both go through
		// Camera.main.
		go.tag = "MainCamera";
		return go.AddComponent<Camera>();
	}

	static MusicTheme Music(Transform _parent, string _name)
	{
		GameObject go = Obj(_name, _parent);
		// The AudioSource is added before MusicTheme, so MusicTheme's Awake finds this one and
		// gives it loop, volume 0 and Play instead of adding a second source.
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = Sound(_name);
		return go.AddComponent<MusicTheme>();
	}

	/// <summary>An animal model: the clips its view plays, a skinned mesh and a "head" bone.</summary>
	static GameObject Model(params string[] _clips)
	{
		GameObject model = Obj("model");
		Anim(model, _clips);
		model.AddComponent<SkinnedMeshRenderer>();
		// The "head" child at local y 1 is the bone that bubbleAnchorName and shadowBoneName look
		// up by name.
		Obj("head", model.transform, 0, 1, 0);
		return model;
	}

	static ClickableCoin Coin(CoinType _type)
	{
		ClickableCoin coin = Add<ClickableCoin>("coin_" + _type);
		coin.coinType = _type;
		// The collider sits on a child; ClickRayCast walks up the parents from the hit object
		// until a script with OnUserClick is found.
		Box(Obj("collider", coin.transform), 0.6f);
		return coin;
	}

	// ---------------------------------------------------------------- Resources

	static void AddResources()
	{
		StatusIcon[] coldIcons = { StatusIcon.symptom_pain, StatusIcon.diagnosis_chill };
		StatusIcon[] fractureIcons = { StatusIcon.symptom_pain, StatusIcon.diagnosis_bonefracture, StatusIcon.diagnosis_healthy };
		StatusIcon[] fleaIcons = { StatusIcon.symptom_itchiness, StatusIcon.diagnosis_flea };
		// Icon and type arrays are reused across illnesses; an illness only lists the animal types
		// that can get it.
		AnimalType[] lion = { AnimalType.Lion };

		// one room, two items
		Illness(0, "cold", new[] { AnimalType.Lion, AnimalType.Elephant, AnimalType.Hippo }, 0, coldIcons,
			Step(FloorType.Examination, Item(TreatmentItem.item_stethoscope, "hitbox_body", CameraType.Default),
				Item(TreatmentItem.item_pills, "hitbox_head", CameraType.Mouth)));
		// two rooms: examination, then the lion's stationary room
		Illness(1, "fracture", lion, 0, fractureIcons,
			Step(FloorType.Examination, Item(TreatmentItem.item_magnifier, "hitbox_body", CameraType.Default)),
			Step(FloorType.Stationary, Item(TreatmentItem.item_meat, "hitbox_head", CameraType.DefaultStationary)));
		// one item with a stroke game
		TreatmentData shampoo = Item(TreatmentItem.item_fleashampoo, "hitbox_body", CameraType.Back);
		// A stroke game is set only on this item; every other TreatmentData keeps its default
		// stroke settings.
		shampoo.strokeGameType = StrokeGameType.StrokeArea;
		shampoo.strokeGameAni = StrokeGameAni.TreatmentFlea;
		Illness(2, "flea", new[] { AnimalType.Lion, AnimalType.Elephant }, 1, fleaIcons, Step(FloorType.Examination, shampoo));

		// A single particle system is shared by every room view animal prefab.
		ParticleSystem healParticles = Add<ParticleSystem>("heal particles");
		foreach (AnimalType type in animals)
		{
			// Each type is registered three times under different folders with the type name as
			// key, e.g. "animalsWorldMap/Lion", "animalsSideView/Lion" and "animalsRoomView/Lion".
			WorldAnimal worldAnimal = Add<WorldAnimal>(type.ToString());
			worldAnimal.animalModel = Model("idle01", "tap_01");
			worldAnimal.selectSound = Sound("select");
			Box(worldAnimal.gameObject, 1.2f);
			EngineHost.RegisterResource("animalsWorldMap/" + type, worldAnimal.gameObject);

			GameObject walking = Obj(type.ToString());
			GameObject shadow = Obj("shadow", walking.transform);
			WalkingAnimal walker = walking.AddComponent<WalkingAnimal>();
			AnimalBubble bubble = walking.AddComponent<AnimalBubble>();
			bubble.bubbleTex = new Texture2D(128, 128);
			bubble.bubbleAnchorName = "head";
			// These clip names are the ones the walking view plays: idle, walk and sitting down,
			// idle and up on a chair.
			walker.animalModel = Model("idle01", "idle02", "walk", "chair_down", "chair_idle", "chair_up");
			// The box goes on the model, not on the walking root, so a raycast hits the model and
			// is passed up to the root's scripts.
			Box(walker.animalModel);
			walker.shadow = shadow.transform;
			walker.shadowBoneName = "head";
			walker.waitingMark = Obj("waiting mark");
			walker.wrongFloorMark = Obj("wrong floor mark");
			walker.selectSound = Sound("select");
			walker.walkLoop = Sound("walk_L");
			EngineHost.RegisterResource("animalsSideView/" + type, walking);

			TreatmentAnimal patient = Add<TreatmentAnimal>(type.ToString());
			// These clip names must match the idle, wrong and correct names Item sets and the
			// completed and idle_end names Step sets.
			patient.animalModel = Model("idle", "wrong", "correct", "completed", "idle_end");
			// The hitbox names are the colliderName values used in Item calls; the body box (edge
			// 2) is centred at y 0.5 and the head box (edge 1) at y 1.5.
			Box(Obj("hitbox_body", patient.animalModel.transform, 0, 0.5f, 0), 2f);
			Box(Obj("hitbox_head", patient.animalModel.transform, 0, 1.5f, 0), 1f);
			patient.particle = healParticles;
			EngineHost.RegisterResource("animalsRoomView/" + type, patient.gameObject);
		}

		// Starts at 1, so value 0 gets no resource; for COUNT n this registers n-1 objects, the
		// same count as DecoManager's deco array in BuildGame.
		for (int i = 1; i < (int)DecoItem.COUNT; i++)
		{
			EngineHost.RegisterResource("decoration/" + (DecoItem)i, Obj(((DecoItem)i).ToString()));
		}
		// Every value from 0 to COUNT-1 gets an icon, e.g. Examination gives the key
		// "icons/floor_examination".
		for (int i = 0; i < (int)FloorType.COUNT; i++)
		{
			Texture2D icon = new Texture2D(64, 64);
			icon.name = "floor_" + ((FloorType)i).ToString().ToLower(); // as Unity names a loaded asset
			EngineHost.RegisterResource("icons/" + icon.name, icon);
		}

		// These objects are kept in static fields for the scene builders, which run later and
		// reuse them as prefabs.
		coinMoney = Coin(CoinType.Money);
		coinXp = Coin(CoinType.XP);
		arrow = Obj("arrow");
		arrow.AddComponent<Billboard>();
		freeBanner = Obj("free version banner");
		buildingBase = Obj("building base").transform;
		buildingFloor = Obj("building floor").transform;
		buildingRoof = Obj("building roof").transform;
	}

	static ClickableCoin coinMoney, coinXp;
	static GameObject arrow, freeBanner;
	static Transform buildingBase, buildingFloor, buildingRoof;

	/// <summary>
	/// Every item plays the same three clip names; only the item, the hit collider name and the
	/// camera differ.
	/// </summary>
	static TreatmentData Item(TreatmentItem _item, string _collider, CameraType _camera)
	{
		TreatmentData data = new TreatmentData();
		data.item = _item;
		data.idle = "idle";
		data.wrong = "wrong";
		data.correct = "correct";
		data.colliderName = _collider;
		data.camera = _camera;
		return data;
	}

	static Treatment Step(FloorType _floor, params TreatmentData[] _items)
	{
		// The step is created as a root object; Illness then reparents it under its illness.
		Treatment step = Add<Treatment>("treatment_" + _floor);
		step.floorType = _floor;
		step.itemData = _items;
		step.completedAni = "completed";
		step.idleEnd = "idle_end";
		return step;
	}

	static void Illness(int _id, string _name, AnimalType[] _types, int _level, StatusIcon[] _icons, params Treatment[] _queue)
	{
		Illness illness = Add<Illness>(_name);
		illness.id = _id;
		// For "flea" this gives "ILLNESS_FLEA".
		illness.locaId = "ILLNESS_" + _name.ToUpper();
		illness.animalTypes = _types;
		illness.requiredLevel = _level;
		// Rewards grow with the id: id 0 pays 10 money and 5 xp, id 1 pays 15 and 7, id 2 pays 20
		// and 9.
		illness.moneyReward = 10 + 5 * _id;
		illness.xpReward = 5 + 2 * _id;
		illness.statusIcons = _icons;
		illness.treatmentQueue = _queue;
		// Reparenting keeps each step in the hierarchy of the illness object that is registered as
		// the resource.
		foreach (Treatment step in _queue) step.transform.parent = illness.transform;
		EngineHost.RegisterResource("illnesses/" + _name, illness.gameObject);
	}

	// ---------------------------------------------------------------- first scene

	static HospitalMovie.FloorPrice Price(FloorType _floor, AnimalType _animal, int _level, int _money)
	{
		HospitalMovie.FloorPrice price = new HospitalMovie.FloorPrice();
		price.floorType = _floor;
		price.animalType = _animal;
		price.level = _level;
		price.money = _money;
		return price;
	}

	static void BuildGame()
	{
		GameObject go = Obj("Game");
		Game game = go.AddComponent<Game>();
		// Examination is priced twice, once per animal type; a price is the pair of floor and
		// animal, with the level and money it needs.
		game.floorPrices = new[] {
			Price(FloorType.Examination, AnimalType.Elephant, 1, 100),
			Price(FloorType.Laboratory, AnimalType.All, 1, 80),
			Price(FloorType.Stationary, AnimalType.Lion, 2, 150),
			Price(FloorType.Examination, AnimalType.Hippo, 0, 50) };
		game.startAnimal = AnimalType.Lion;
		// xpPerLevel has five entries and numAnimalsPerLevel four; the lengths differ and both are
		// read as given.
		game.xpPerLevel = new[] { 0, 5, 20, 50, 100 };
		game.numAnimalsPerLevel = new[] { 2, 3, 3, 4 };
		game.musicBuildMode = Music(go.transform, "music_buildmode");
		game.atmoOutside = Music(go.transform, "atmo_outside");
		game.atmoRoom = Music(go.transform, "atmo_room");

		go.AddComponent<SaveGameHelper>();
		go.AddComponent<TreatmentManager>();
		go.AddComponent<AnimalFactory>();
		AnimalTypeManager types = go.AddComponent<AnimalTypeManager>();
		types.animalTypes = animals;
		types.allowedStandardTypes = new[] { AnimalType.Lion, AnimalType.Elephant, AnimalType.Zebra, AnimalType.Rhino };
		types.allowedPremiumTypes = new AnimalType[0];

		DecoManager deco = go.AddComponent<DecoManager>();
		// One entry per DecoItem value except 0, so entry i holds item i+1 in step with the
		// registered decoration resources.
		deco.deco = new DecoData[(int)DecoItem.COUNT - 1];
		for (int i = 0; i < deco.deco.Length; i++)
		{
			deco.deco[i] = new DecoData();
			deco.deco[i].decoItem = (DecoItem)(i + 1);
			// Integer division groups seven items per level: i 0 to 6 need level 0, i 7 to 13
			// level 1, i 14 level 2; price at i 7 is 10 + 35 = 45.
			deco.deco[i].requiredLevel = i / 7;
			deco.deco[i].price = 10 + 5 * i;
		}

		SoundPlayer sounds = go.AddComponent<SoundPlayer>();
		// ESound has no explicit values, so GetValues yields 0 to 20 in order and clips gets 21
		// entries, each at the index SoundPlayer reads as (int)_sound.
		ESound[] all = (ESound[])Enum.GetValues(typeof(ESound));
		sounds.clips = new AudioClip[all.Length];
		for (int i = 0; i < all.Length; i++) sounds.clips[i] = Sound(all[i].ToString());

		go.AddComponent<HospitalAchievementSystem>();
		go.AddComponent<SWFLoader>();
		go.AddComponent<ScaleformClickRayCast>();
		go.AddComponent<AndroidBackButton>();
		go.AddComponent<HUDFPS>();
		// Only the free banner is listed in onlyFree.
		go.AddComponent<VersionPrefabLoader>().onlyFree = new[] { freeBanner };

		ItemStore store = Add<ItemStore>("store", go.transform);
		GameObject product = Obj("product_hippo", store.transform);
		StoreItemComponent item = product.AddComponent<StoreItemComponent>();
		item.ProductId = "animal_hippo";
		item.priceLocaId = "PRICE_HIPPO_199";
		// The product is tied to the hippo type, which is left out of allowedStandardTypes above.
		product.AddComponent<AnimalTypeConnection>().animalType = AnimalType.Hippo;
		store.AvailableItems.Add(product);

		DebugAnimations debug = go.AddComponent<DebugAnimations>();
		GameObject spinner = Obj("debug spinner", go.transform);
		Anim(spinner, "spin");
		debug.debugObjects = new[] { spinner };
		debug.debugObjectNames = new[] { "spinner" };

		QuestHandler quests = go.AddComponent<QuestHandler>();
		quests.questContainer = Obj("quests", go.transform).transform;
		quests.hintContainer = Obj("hints", go.transform).transform;
		// Quests 0 to 6 each get one condition component; quest 7 gets none and only has its text
		// hidden.
		Quest(quests.questContainer, 0).AddComponent<AllAnimalsCollected>();
		Quest(quests.questContainer, 1).AddComponent<LoadSideView>();
		Quest(quests.questContainer, 2).AddComponent<WalkingAnimalSelected>();
		Quest(quests.questContainer, 3).AddComponent<SentToCorrectDoor>();
		Quest(quests.questContainer, 4).AddComponent<DropItemCorrectly>();
		Quest(quests.questContainer, 5).AddComponent<MinigameCompleted>();
		Quest(quests.questContainer, 6).AddComponent<FloorPurchased>();
		Quest(quests.questContainer, 7).GetComponent<Quest>().doNotShowText = true;
		// The hint with id 100 lives in hintContainer, apart from the quests; it checks buying an
		// elephant examination floor.
		GameObject hint = Quest(quests.hintContainer, 100);
		CanBuyFloor canBuy = hint.AddComponent<CanBuyFloor>();
		canBuy.floor = FloorType.Examination;
		canBuy.animalType = AnimalType.Elephant;
		hint.AddComponent<ButtonClickedHack>().checkFloor = true;
	}

	static GameObject Quest(Transform _container, int _id)
	{
		Quest quest = Add<Quest>("quest_" + _id, _container);
		quest.id = _id;
		// The movie name follows the id, e.g. id 3 uses "tutorial_3".
		quest.movieName = "tutorial_" + _id;
		return quest.gameObject;
	}

	// ---------------------------------------------------------------- world map

	static void BuildWorldMap()
	{
		GameObject root = Obj("world_map");
		WorldMap map = root.AddComponent<WorldMap>();
		map.levelType = LevelType.WorldMap;
		root.AddComponent<WorldMapScrollHelper>();
		root.AddComponent<Fade>();
		MainCamera(root.transform, 0, 0, -10);
		map.globe = Obj("globe", root.transform, 0, -3, 5).transform;
		map.music = Music(root.transform, "music_worldmap");
		map.arrowPrefab = arrow;
		map.moneyPrefab = coinMoney;
		map.xpPrefab = coinXp;
		map.collectibleContainer = Obj("collectibles", root.transform).transform;
		// Three spawn points at x -5, 0 and 5, all at y 3.5 and z -1 inside the collectible
		// container.
		for (int i = 0; i < 3; i++) Obj("spawn" + i, map.collectibleContainer, -5 + i * 5, 3.5f, -1);

		GameObject house = Obj("building", root.transform);
		WorldBuilding building = house.AddComponent<WorldBuilding>();
		building.continent = Continent.Africa;
		// The house collider is a unit box on the building object itself.
		building.houseColl = Box(house);
		building.basePrefab = buildingBase;
		building.floorPrefab = buildingFloor;
		building.roofPrefab = buildingRoof;
		building.spawnPositions = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			// Two points each side of the house: i 0 and 1 at x -2.5 and -4.5, i 2 and 3 at x 2.5
			// and 4.5, all at y -1.
			building.spawnPositions[i] = Obj("animal" + i, house.transform, i < 2 ? -2.5f - 2 * i : 2.5f + 2 * (i - 2), -1, 0).transform;
		}

		InAppShop shop = Add<InAppShop>("shop", root.transform, 0, -3.5f, 0);
		// The hippo container is a child of the shop, 6 units to its left.
		Obj("container_hippo", shop.transform, -6, 0, 0);
	}

	// ---------------------------------------------------------------- hospital side view

	static void BuildSideView()
	{
		GameObject root = Obj("sideview_africa");
		SideViewLevel level = root.AddComponent<SideViewLevel>();
		level.levelType = LevelType.SideView;
		level.debugButtons = true;
		level.lights = Obj("lights", root.transform);
		root.AddComponent<WalkingAnimalManager>();
		root.AddComponent<WaypointManager>();
		root.AddComponent<MovementIconHelper>();
		root.AddComponent<ClickableCoinCollector>();
		Add<TileAni>("water", root.transform, 0, -10, 2).gameObject.AddComponent<MeshRenderer>();

		GameObject floors = Obj("floors", root.transform);
		FloorManager manager = floors.AddComponent<FloorManager>();
		// The camera is a child of the floors object, at z -14 facing the templates.
		MainCamera(floors.transform, 0, 0, -14);
		manager.constructionSitePrefab = Obj("construction site", floors.transform);
		// Eight templates, one per floor and animal pair that the side view can show;
		// FloorTemplate leaves each inactive.
		FloorTemplate(floors.transform, FloorType.Base, AnimalType.None);
		FloorTemplate(floors.transform, FloorType.Entrance, AnimalType.All);
		FloorTemplate(floors.transform, FloorType.Roof, AnimalType.None);
		FloorTemplate(floors.transform, FloorType.Examination, AnimalType.Lion);
		FloorTemplate(floors.transform, FloorType.Examination, AnimalType.Elephant);
		FloorTemplate(floors.transform, FloorType.Examination, AnimalType.Hippo);
		FloorTemplate(floors.transform, FloorType.Laboratory, AnimalType.All);
		FloorTemplate(floors.transform, FloorType.Stationary, AnimalType.Lion);
	}

	static Waypoint Point<T>(Transform _floor, int _id, WaypointType _type, float _x) where T : Waypoint
	{
		// Add<T> creates the subclass the caller asks for, so callers can cast the result back to
		// Door or Seat.
		Waypoint wp = Add<T>("wp" + _id, _floor, _x, 0, 0);
		wp.id = _id;
		wp.waypointType = _type;
		return wp;
	}

	static void Seat(Seat _seat)
	{
		// Layer 9 is the "Seat" layer defined in Register.
		_seat.gameObject.layer = 9;
		// The collider is moved 0.6 forward in z and 0.5 up from the seat's origin.
		Box(_seat.gameObject).center = new Vector3(0, 0.5f, 0.6f);
		_seat.modelDefault = Obj("default", _seat.transform);
		_seat.modelBlocked = Obj("blocked", _seat.transform);
		_seat.modelBlockedActive = Obj("blocked active", _seat.transform);
		_seat.modelWalkHereHint = Obj("walk here", _seat.transform);
	}

	static MultiButton Button(Transform _parent, MultiButton.ButtonType _type)
	{
		// The button sits 1.2 above and 0.5 in front of its parent, with a box of edge 0.5.
		MultiButton button = Add<MultiButton>("button", _parent, 0, 1.2f, -0.5f);
		button.type = _type;
		Box(button.gameObject, 0.5f);
		return button;
	}

	/// <summary>
	/// A floor template: elevator in (0) and out (1); the entrance has spawn (2), wait (3) and exit
	/// (4) points, the receptionist and the coin particles; rooms have a door (2) with its exit (3)
	/// and enter button, a seat (4) and two deco zones.
	/// </summary>
	static void FloorTemplate(Transform _parent, FloorType _type, AnimalType _animal)
	{
		GameObject go = Obj(_type + "_" + _animal, _parent);
		FloorDummy dummy = go.AddComponent<FloorDummy>();
		dummy.floorType = _type;
		dummy.animalType = _animal;
		// Deactivated before the early return, so every template, with or without waypoints,
		// starts inactive.
		go.SetActive(false);
		if (_type == FloorType.Base || _type == FloorType.Roof) return;

		Transform floor = go.transform;
		// Both elevator points share x -6; the id and waypoint type tell them apart.
		Point<Waypoint>(floor, 0, WaypointType.ElevatorIn, -6);
		Point<Waypoint>(floor, 1, WaypointType.ElevatorOut, -6);
		if (_type == FloorType.Entrance)
		{
			Point<Waypoint>(floor, 2, WaypointType.Normal, 8);
			Point<Waypoint>(floor, 3, WaypointType.Normal, 4);
			Point<Waypoint>(floor, 4, WaypointType.Normal, 9);

			// The elevator door sits at x -6.5, just beside the elevator points at -6.
			ElevatorDoor elevator = Add<ElevatorDoor>("elevator door", floor, -6.5f, 0, 0.5f);
			Anim(Obj("door", elevator.transform), "open", "close");

			MonkeyLady monkey = Add<MonkeyLady>("receptionist", floor, 6, 0, 1);
			monkey.monkey = Obj("monkey", monkey.transform);
			Anim(monkey.monkey, "idle01", "greeting", "idle_close");
			monkey.door = Obj("door", monkey.transform, 1, 0, 0);
			Anim(monkey.door, "open", "close");
			monkey.endDayBubble = new Texture2D(256, 128);
			monkey.laptopTypingSound = Sound("laptop");

			Add<ParticleSystem>("coins money", floor, 9, 1, 0).gameObject.AddComponent<CoinParticle>().prefab = coinMoney;
			Add<ParticleSystem>("coins xp", floor, 9.5f, 1, 0).gameObject.AddComponent<CoinParticle>().prefab = coinXp;
			// The ground the coins land on: its top at floor level, thin in depth so that it lies inside
			// the patients' and coins' colliders and a tap reaches them first.
			Box(Obj("coin ground", floor, 9.25f, -0.05f, 0)).size = new Vector3(2, 0.1f, 0.2f);
			return;
		}

		// Point returns Waypoint, so the cast recovers the Door that Add<Door> created; the door
		// also acts as a seat.
		Door door = (Door)Point<Door>(floor, 2, WaypointType.Seat, 2);
		Seat(door);
		door.exit = Point<Waypoint>(floor, 3, WaypointType.Normal, 3);
		door.doorAnim = Anim(Obj("door model", door.transform), "open", "close");
		Button(door.transform, MultiButton.ButtonType.EnterDoorButton);
		Seat seat = (Seat)Point<Seat>(floor, 4, WaypointType.Seat, -2);
		// Only the Stationary floor marks this seat as the place to wait for the door.
		seat.isDoorWaitingPos = _type == FloorType.Stationary;
		Seat(seat);

		for (int i = 0; i < 2; i++)
		{
			// Zone 0 is at x -4 and zone 1 at x 5, both 2.5 above the floor.
			DecoDropZone zone = Add<DecoDropZone>("deco" + i, floor, i == 0 ? -4 : 5, 2.5f, 0.5f);
			zone.index = i;
			Box(zone.gameObject);
			zone.highlightModel = Obj("highlight", zone.transform);
			zone.deleteButton = Button(zone.transform, MultiButton.ButtonType.DecoDeleteButton).gameObject;
		}
	}

	// ---------------------------------------------------------------- treatment rooms

	static void BuildRoom(string _name, bool _stationary)
	{
		GameObject root = Obj(_name);
		RoomView room = root.AddComponent<RoomView>();
		room.levelType = LevelType.RoomView;
		room.stationary = _stationary;
		room.foodItemType = TreatmentItem.item_meat;
		room.animalContainer = Obj("animal", root.transform).transform;
		MainCamera(root.transform, 0, 1, -6);
		// One camera position per CameraType, spaced 0.5 in z: value 0 at z -6, value 2 at z -5,
		// all at x 0, y 1.
		foreach (CameraType type in Enum.GetValues(typeof(CameraType)))
		{
			GameObject pos = Obj("camera " + type, root.transform, 0, 1, -6 + 0.5f * (int)type);
			pos.AddComponent<Camera>();
			pos.AddComponent<CameraPos>().cameraType = type;
		}
		// Only the stationary room gets a food object with an eat clip.
		if (_stationary)
		{
			room.foodAnim = Anim(Obj("food", root.transform, 1, 0, 0), "eat");
		}
	}
}
