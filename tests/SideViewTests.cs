/*
 * Drives the hospital's side view: how floors are stacked and built, how the camera scrolls, how
 * patients spawn and queue at the entrance, how paths go through the elevator, and how the doors
 * animate. The helpers find floors by type and waypoints by id, tell when a patient stands on the
 * last waypoint of its path with full progress, and print a path as floorId:waypointId pairs so
 * routes can be compared as strings. Timing checks wait on sideViewTime and lastAddedTime from the
 * save rather than on wall time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SideViewTests
{
	static Floor FloorOf(FloorType _type) { return Managers.floorManager.FindFloor(_type); }
	/// <summary>
	/// The id indexes the floor's waypoints array; the cast throws if the waypoint there is of
	/// another type.
	/// </summary>
	static T Child<T>(Floor _floor, int _id) where T : Waypoint { return (T)_floor.waypoints[_id]; }
	static WalkingAnimal Patient() { return Play.Find<WalkingAnimal>(); }
	static bool Arrived(AnimalData _ad) { return _ad.startWPId == _ad.waypointData.Length - 1 && _ad.wpProgress == 1; }
	static string Path(AnimalData _ad) { return string.Join(" ", _ad.waypointData.Select(w => w.floorId + ":" + w.waypointId)); }
	static float CameraY { get { return Camera.main.transform.position.y; } }

	/// <summary>
	/// Frames run while the key is down, and one more frame runs after KeyUp so the release is
	/// seen.
	/// </summary>
	static void HoldKey(KeyCode _key, float _seconds)
	{
		EngineHost.KeyDown(_key);
		Play.Run(_seconds);
		EngineHost.KeyUp(_key);
		EngineHost.Frame();
	}

	/// <summary>Enters the hospital and waits for the first patient at the entrance's waiting point.</summary>
	static WalkingAnimal EnterAndWaitForPatient()
	{
		Play.EnterHospital();
		Play.Until(() => Patient() != null && Arrived(Patient().animalData));
		return Patient();
	}

	static void AddFloor(FloorType _type, bool _constructionSite)
	{
		// Adds the floor straight to the save for all animal types. The flag chooses a
		// construction site, which the first test checks has no seats or drop zones.
		Play.Save.AddFloor(Play.Save.CreateFloorData(_type, AnimalType.All, _constructionSite), false);
	}

	[Fact]
	public void SideViewBuildsFloorsScrollsAndAdmitsOnePatientAtATime()
	{
		Play.Start();
		AddFloor(FloorType.Laboratory, true);
		Play.EnterHospital();

		// Floors stand bottom to top, 4 units apart. The new laboratory goes in below the
		// entrance, so Base sits at -12 and Roof at 4.
		Assert.Equal(new[] { FloorType.Base, FloorType.Laboratory, FloorType.Entrance, FloorType.Examination, FloorType.Roof },
			Managers.floorManager.floors.Select(f => f.floorData.floorType));
		Assert.Equal(new[] { -12f, -8f, -4f, 0f, 4f }, Managers.floorManager.floors.Select(f => f.transform.position.y));
		Floor lab = FloorOf(FloorType.Laboratory), exam = FloorOf(FloorType.Examination);
		Assert.Contains(lab.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("construction site"));
		Assert.DoesNotContain(exam.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("construction site"));
		Assert.Empty(lab.GetComponentsInChildren<Seat>());
		Assert.Empty(lab.GetComponentsInChildren<DecoDropZone>());
		Assert.Equal(2, exam.GetComponentsInChildren<Seat>().Length);
		Assert.Equal(2, exam.GetComponentsInChildren<DecoDropZone>().Length);

		// the first patient comes at once (the day starts with the delay passed) at the spawn point
		Play.Until(() => Patient() != null, 1);
		// Waypoint 2 of the entrance floor is where patients appear; the patient must be within
		// half a unit of it.
		Waypoint spawn = FloorOf(FloorType.Entrance).waypoints[2];
		Assert.True((spawn.transform.position - Patient().transform.position).magnitude < 0.5f);
		// One of the day's two collected patients has spawned, which leaves one in
		// collectedAnimals.
		Assert.Single(Play.Save.collectedAnimals);

		Play.Drag(new Vector2(512, 200), new Vector2(512, 500));
		Play.Run(1);
		Assert.True(CameraY < -5, "drag up scrolls down: " + CameraY);
		// Holding a key for 12 s runs the camera to its limits. The lower limit is -8, not the
		// base floor's -12.
		HoldKey(KeyCode.UpArrow, 12);
		Assert.Equal(4f, CameraY, 3); // the top floor
		HoldKey(KeyCode.DownArrow, 12);
		Assert.Equal(-8f, CameraY, 3); // one floor above the bottom floor

		WalkingAnimal first = Patient();
		Play.Until(() => Arrived(first.animalData));
		// lastAddedTime and sideViewTime share one clock. Even 25 s after the last spawn, no
		// second patient appears while the first holds the entrance.
		float spawned = Play.Save.lastAddedTime;
		Play.Until(() => Play.Save.sideViewTime > spawned + 25);
		Assert.Single(Play.All<WalkingAnimal>()); // the entrance is taken: the next one waits in the queue
		Assert.Single(Play.Save.collectedAnimals);

		Seat examSeat = Child<Seat>(exam, 4);
		examSeat.modelBlocked = examSeat.modelBlockedActive = examSeat.modelWalkHereHint = null; // a seat without highlight models
		Play.Tap(first);
		Play.Tap(examSeat);
		Assert.Equal(TreatmentState.InProgress, first.animalData.illnessData.state);
		// After the entrance is freed, the second patient is still held at 19.5 s past
		// lastAddedTime but appears within one more second. So the spawn falls between 19.5 and
		// 20.5 s.
		Play.Until(() => Play.Save.sideViewTime - Play.Save.lastAddedTime > 19.5f);
		Assert.Single(Play.Save.collectedAnimals); // not before the spawn delay
		Play.Until(() => Play.Save.collectedAnimals.Length == 0, 1);
		Assert.Equal(2, Play.All<WalkingAnimal>().Length);

		WalkingAnimal second = Play.All<WalkingAnimal>().First(w => w != first);
		Play.Until(() => Arrived(second.animalData));
		// Holding up scrolls the examination floor into view. The tap lands 0.4 units above the
		// seat, where the first patient sits, and the new path must avoid that seat.
		HoldKey(KeyCode.UpArrow, 12);
		Play.Tap(second);
		Play.Tap(Play.Screen(examSeat.GetComponent<Collider>().bounds.center + new Vector3(0, 0.4f, 0))); // above the patient on it
		Assert.DoesNotContain(exam.floorData.id + ":4", Path(second.animalData)); // the seat is taken
	}

	[Fact]
	public void TappedPatientIsSentToSeatsAndThroughTheDoorIntoTheRoom()
	{
		Play.Start();
		AddFloor(FloorType.Laboratory, false);
		WalkingAnimal patient = EnterAndWaitForPatient();
		AnimalData ad = patient.animalData;
		Floor lab = FloorOf(FloorType.Laboratory), exam = FloorOf(FloorType.Examination);
		int entranceId = FloorOf(FloorType.Entrance).floorData.id;
		// On the examination floor, waypoint 4 is a seat and waypoint 2 is the door; the
		// laboratory's waypoint 4 is a seat too.
		Seat labSeat = Child<Seat>(lab, 4), examSeat = Child<Seat>(exam, 4);
		Door door = Child<Door>(exam, 2);
		GameObject enter = door.GetComponentsInChildren<MultiButton>(true)[0].gameObject;
		Assert.False(patient.GetComponent<AnimalBubble>().enabled);
		Assert.False(enter.activeSelf);

		Play.Tap(patient);
		// One extra frame lets the GUI draw record the bubble's texture for the patient's next
		// room.
		EngineHost.Frame();
		Assert.True(patient.GetComponent<AnimalBubble>().enabled);
		Assert.Contains("DrawTexture:floor_examination", EngineHost.guiDrawn); // its next room
		Assert.True(door.modelWalkHereHint.activeSelf);
		Assert.True(examSeat.modelDefault.activeSelf); // the door takes the hint
		Assert.True(labSeat.modelDefault.activeSelf);

		Play.Tap(labSeat);
		// Floors are joined the way FindPath joins them: waypoint 0 on the floor being left, then
		// waypoint 1 on the new floor.
		Assert.EndsWith(entranceId + ":0 " + lab.floorData.id + ":1 " + lab.floorData.id + ":4", Path(ad));
		Assert.True(labSeat.modelBlockedActive.activeSelf);
		Play.Until(() => Arrived(ad));
		Play.Run(0.2f);
		// The laboratory is not this patient's next room, so it gets the wrong-floor mark and its
		// seat shows as blocked.
		Assert.True(patient.IsInWrongFloor());
		Assert.True(patient.wrongFloorMark.activeSelf);
		Assert.True(labSeat.modelBlocked.activeSelf);

		Play.Tap(door);
		Assert.EndsWith(lab.floorData.id + ":0 " + exam.floorData.id + ":1 " + exam.floorData.id + ":2", Path(ad));
		// The patient object is destroyed when it goes through the door; Unity's overloaded ==
		// makes a destroyed object equal null.
		Play.Until(() => patient == null);
		Play.Run(0.2f);
		Assert.True(enter.activeSelf);
		Assert.True(door.doorAnim.IsPlaying("open"));
		Assert.True(labSeat.modelDefault.activeSelf);

		Play.Tap(enter.transform);
		Play.Until(() => LevelLoader.GetLevel() is RoomView);
		Assert.Equal("examination_africa", LevelLoader.GetLevel().name);
		Assert.Equal(ad.id, RoomView.animalData.id);
	}

	[Fact]
	public void FindPathTakesTheElevatorOnlyToAnotherFloor()
	{
		Play.Start();
		Play.EnterHospital();
		int e = FloorOf(FloorType.Entrance).floorData.id, x = FloorOf(FloorType.Examination).floorData.id;
		WaypointManager wm = Managers.waypointManager;
		AnimalData ad = new AnimalData();
		ad.illnessData = new IllnessData();
		// A hand-made patient on a three-waypoint entrance path; only startWPId and the illness
		// state change between calls.
		ad.waypointData = new[] { new WPData(e, 2), new WPData(e, 3), new WPData(e, 4) };

		ad.startWPId = 2; // at the end of the path: the next waypoint is the last one
		wm.FindPath(ad, wm.GetWaypoint(x, 2));
		// The new path first repeats the leg in progress (e:4 twice), then leaves through e:0 to
		// x:1 and ends at x:2, and startWPId goes back to 0.
		Assert.Equal(e + ":4 " + e + ":4 " + e + ":0 " + x + ":1 " + x + ":2", Path(ad));
		Assert.Equal(0, ad.startWPId);

		ad.startWPId = 2; // riding the elevator: the next waypoint is already on the target floor
		wm.FindPath(ad, wm.GetWaypoint(x, 4));
		// Starting from the previous result with startWPId 2, the leg in progress runs from e:0 to
		// x:1. It is kept, and the path goes straight to x:4 with no extra trip.
		Assert.Equal(e + ":0 " + x + ":1 " + x + ":4", Path(ad));

		ad.illnessData.state = TreatmentState.Failed;
		ad.startWPId = 1;
		wm.FindPath(ad, wm.GetWaypoint(e, 4));
		// For a Failed patient the call changes neither the path nor startWPId.
		Assert.Equal(e + ":0 " + x + ":1 " + x + ":4", Path(ad));
		Assert.Equal(1, ad.startWPId);
	}

	[Fact]
	public void DoorPlaysCloseWhileEmptyAndOpenWhileAPatientIsAtIt()
	{
		Play.Start();
		WalkingAnimal patient = EnterAndWaitForPatient();
		AnimalData ad = patient.animalData;
		Door door = Child<Door>(FloorOf(FloorType.Examination), 2);
		Assert.True(door.doorAnim.IsPlaying("close"));
		Assert.False(door.doorAnim.IsPlaying("open"));
		Assert.Equal(1f, door.doorAnim["close"].normalizedTime); // a loaded door rests closed

		Play.Tap(patient);
		Play.Tap(door);
		// Waiting for both arrival and the patient object being gone means it has gone through the
		// door.
		Play.Until(() => Arrived(ad) && patient == null);
		EngineHost.Frame();
		Assert.True(door.doorAnim.IsPlaying("open"));
		Assert.False(door.doorAnim.IsPlaying("close"));

		ad.illnessData.state = TreatmentState.LeftRoom; // as the room leaves it when another room is next
		// Two frames are enough for the door to see the state change, send the patient on, start
		// the close clip and hide the enter button.
		EngineHost.Frames(2);
		Assert.EndsWith(":3", Path(ad)); // sent on to the door's exit
		Assert.True(door.doorAnim.IsPlaying("close"));
		Assert.False(door.doorAnim.IsPlaying("open"));
		Assert.False(door.GetComponentsInChildren<MultiButton>(true)[0].gameObject.activeSelf);
		Play.Run(1.1f);
		Assert.False(door.doorAnim.IsPlaying("close")); // it ran to its end: the door is shut
	}

	[Fact]
	public void ElevatorDoorOpensWhenAPatientComesNear()
	{
		Play.Start();
		WalkingAnimal patient = EnterAndWaitForPatient();
		ElevatorDoor elevator = Play.Find<ElevatorDoor>();
		Animation anim = elevator.GetComponentInChildren<Animation>();
		Assert.False(anim.IsPlaying("open"));

		Play.Tap(patient);
		Play.Tap(Child<Seat>(FloorOf(FloorType.Examination), 4));
		Play.Until(() => anim.IsPlaying("open"));
		// The elevator opens once the patient is within about 1.87 units (the square root of 3.5).
		// It closes again after the patient has risen more than 2 units above it.
		Assert.True((patient.transform.position - elevator.transform.position).sqrMagnitude < 3.5f);
		Play.Until(() => anim.IsPlaying("close"));
		Assert.True(patient.transform.position.y > elevator.transform.position.y + 2); // riding up
	}
}
