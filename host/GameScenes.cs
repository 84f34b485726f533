using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.PostProcessing;
using Yarn.Unity;

namespace Host
{
    /// <summary>The scenes the story is played in.</summary>
    public static partial class Scenes
    {
        static Scenes()
        {
            Table["First Scene"] = Story(FirstScene);
            Table["Trail Start"] = Story(TrailStart);
            Table["Watchtower"] = Story(Watchtower);
            Table["Camping"] = Story(Camping);
            Table["Trail End"] = Story(TrailEnd);
            Table["Credits Scene"] = Credits;
            Table["Zombie Game"] = ZombieGame;
        }

        static GameObject Named(string name) => Engine.objects.First(g => g.name == name);

        /// <summary>The story scenes' layer masks that the table leaves unset see every layer but Ignore Raycast's, where the trigger zones are.</summary>
        static System.Action Story(System.Action build) => () =>
        {
            build();
            foreach (var c in Engine.FindAll<MonoBehaviour>(true))
                foreach (var f in c.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
                    if (f.FieldType == typeof(LayerMask) && ((LayerMask)f.GetValue(c)).value == 0) f.SetValue(c, (LayerMask)Physics.DefaultRaycastLayers);
        };

        /// <summary>
        /// What every story scene holds: the input first (its Update runs before its readers'), the
        /// game manager, the UI with its texts, subtitles, phone and dialogue runner, and the walking
        /// player with its camera.
        /// </summary>
        static GameManager Core()
        {
            var input = Make<InputHandler>("InputHandler");
            var gm = Make<GameManager>("GameManager");
            gm.inputHandler = input;
            var ui = gm.uIManager = Make<UIManager>("UIManager");
            ui.controlsText = Text("ControlsText", "");
            var sub = gm.subtitle = Make<Subtitle>("Subtitle");
            sub.subtitleText = Text("SubtitleText", "", false);
            gm.notifSystem = ui.notifSystem = Make<NotifSystem>("NotifSystem");
            // The phone's screen holds the message threads, each with a button that shows its
            // contact's picture.
            gm.phone = Make<Phone>("Phone");
            gm.phone.phoneCanvas = new GameObject("PhoneCanvas");
            var picture = Make<UpdatePhoneImage>("ContactPicture", true, gm.phone.phoneCanvas.transform);
            picture.image = Make<UnityEngine.UI.Image>("ContactPictureImage", true, picture.transform);
            for (int t = 0; t < 2; t++)
            {
                var thread = new NotifSystem.Thread { contact = "Contact" + t, messages = new GameObject[5] };
                for (int m = 0; m < 5; m++) thread.messages[m] = Text($"Message{t}_{m}", $"Message{t}_{m}", false, gm.phone.phoneCanvas.transform).gameObject;
                gm.notifSystem.list.Add(thread);
                var contact = Make<UnityEngine.UI.Image>("Contact" + t + "Image", true, gm.phone.phoneCanvas.transform);
                contact.sprite = new Sprite { name = "Contact" + t };
                Button("Thread" + t, () => picture.UpdateImage(contact)).transform.SetParent(gm.phone.phoneCanvas.transform, false);
            }
            var consume = ui.consumeSlider = Make<ConsumeSlider>("ConsumeSlider");
            consume.slider = Make<UnityEngine.UI.Slider>("ConsumeBar", false);
            var runner = ui.dialogueRunner = Make<DialogueRunner>("DialogueRunner");
            runner.gameObject.AddComponent<InMemoryVariableStorage>();
            gm.volume = Make<PostProcessVolume>("PostProcessVolume");

            var player = gm.firstPersonController = Make<FirstPersonController>("PlayerFP");
            player.gameObject.tag = "Player";
            player.standingCenter = player.GetComponent<CharacterController>().center = new Vector3(0, 1, 0);
            var fpCamera = gm.fpCamera = player.playerCamera = Make<Camera>("FPCamera", true, player.transform);
            fpCamera.gameObject.tag = "MainCamera";
            fpCamera.transform.localPosition = new Vector3(0, 1.6f, 0);
            gm.playerFP = player.gameObject;
            return gm;
        }

        /// <summary>The player's hands: items are held before the camera and thrown the way it faces.</summary>
        static ItemPickUp Hands(GameManager gm)
        {
            var items = gm.itemPickUp = Make<ItemPickUp>("ItemPickUp", true, gm.playerFP.transform);
            items.playerCam = gm.fpCamera.transform;
            items.itemHere = Marker("Hand", Vector3.zero, gm.fpCamera.transform);
            items.itemHere.localPosition = new Vector3(0.25f, -0.3f, 0.5f);
            return items;
        }

        /// <summary>An object with a box collider at a place, for the scripts' clicks and triggers.</summary>
        static GameObject Box(string name, Vector3 position, float size = 0.5f, Transform parent = null, bool trigger = false)
        {
            var g = Make<BoxCollider>(name, true, parent);
            g.transform.position = position;
            g.size = Vector3.one * size;
            g.isTrigger = trigger;
            return g.gameObject;
        }

        /// <summary>
        /// One of the scene's trigger zones (the game's OnTrigger): its events fire when `who` walks
        /// or drives in and out.
        /// </summary>
        static OnTrigger Zone(string name, Vector3 at, Vector3 size, GameObject who, UnityAction enter, UnityAction exit = null, bool once = false)
        {
            var box = Make<BoxCollider>(name);
            box.transform.position = at;
            box.gameObject.layer = 2;
            box.isTrigger = true;
            box.size = size;
            return Zone(box.gameObject, who, enter, exit, once);
        }

        /// <summary>Another trigger on a zone, for another who.</summary>
        static OnTrigger Zone(GameObject area, GameObject who, UnityAction enter, UnityAction exit = null, bool once = false)
        {
            var zone = area.AddComponent<OnTrigger>();
            zone.enterGameObject = who;
            zone.onlyOnce = once;
            zone.triggerEvent = new UnityEvent();
            zone.triggerEventExit = new UnityEvent();
            zone.triggerEventStay = new UnityEvent();
            if (enter != null) zone.triggerEvent.AddListener(enter);
            if (exit != null) zone.triggerEventExit.AddListener(exit);
            return zone;
        }

        static Transform Marker(string name, Vector3 position, Transform parent = null)
        {
            var t = Make<Transform>(name, true, parent);
            t.position = position;
            return t;
        }

        /// <summary>Music and radio clips last minutes, not a placeholder's second.</summary>
        static AudioClip[] Clips(string name, int count, float seconds)
        {
            var clips = new AudioClip[count];
            for (int i = 0; i < count; i++) clips[i] = new AudioClip { name = name + i, length = seconds };
            return clips;
        }

        /// <summary>
        /// The RV on the road at the origin, facing +z: its body on four wheels, the driving seat
        /// with its camera, the door, seat, horn and radio to click, the bag, and its triggers.
        /// </summary>
        static RVController RV(GameManager gm)
        {
            var rv = gm.rVController = Make<RVController>("RV");
            var body = rv.rigidbody = rv.gameObject.AddComponent<Rigidbody>();
            body.mass = 2000;
            rv.boundsCollider = rv.gameObject.AddComponent<BoxCollider>();
            rv.boundsCollider.size = new Vector3(2.4f, 3f, 8f);
            rv.boundsCollider.center = new Vector3(0, 1.5f, 0);
            foreach (var (field, x, z) in new[] { ("frontRight", 1f, 2.5f), ("frontLeft", -1f, 2.5f), ("backRight", 1f, -2.5f), ("backLeft", -1f, -2.5f) })
            {
                var wheel = Make<WheelCollider>(field, true, rv.transform);
                wheel.transform.localPosition = new Vector3(x, 0.4f, z);
                Set(rv, field, wheel);
            }
            var seat = Seat("PlayerDrive", "DriveCamera", rv.transform);
            seat.transform.localPosition = new Vector3(-0.5f, 1.8f, 2.5f);
            gm.playerDrive = seat.gameObject;
            rv.fov = seat;
            rv.drivingCam = seat.MouseLook();
            gm.driveCamera = seat.thisCam;
            gm.driveCamera.gameObject.tag = "MainCamera";
            rv.fPTransform = Marker("RVInside", rv.transform.position + new Vector3(0, 0.2f, 0), rv.transform);
            rv.driverSeatCollider = Box("DriverSeat", new Vector3(-0.5f, 1f, 2.5f), 0.6f, rv.transform);
            rv.hornCollider = Box("Horn", new Vector3(-0.5f, 1.5f, 3.3f), 0.2f, rv.transform);
            rv.doorCollider = Box("RVDoor", new Vector3(1.2f, 1.2f, 0f), 0.5f, rv.transform).transform;
            rv.door = rv.doorCollider;
            rv.bag = Box("Bag", new Vector3(0.4f, 0.5f, -2.5f), 0.4f, rv.transform);
            rv.bag.tag = "Bag";
            var radio = rv.radio = Make<Radio>("Radio", true, rv.transform);
            radio.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 0.3f;
            radio.transform.localPosition = new Vector3(0.4f, 1.4f, 3.3f);
            radio.radioClips = Clips("radioSong", 3, 150);
            // The first song and the idle engine are already playing when the scene opens.
            radio.audioSource = radio.gameObject.AddComponent<AudioSource>();
            radio.audioSource.clip = radio.radioClips[0];
            radio.audioSource.playOnAwake = true;
            rv.rvIdleAudioSource = Sound("rvIdleAudioSource", 4, true);
            rv.rvIdleAudioSource.playOnAwake = true;
            // The needles sweep from the dial's left (0) to its right (full).
            rv.rpmMinAngle = rv.speedMinAngle = 90;
            rv.rpmMaxAngle = rv.speedMaxAngle = -90;
            // The washroom at the back slides its door open along the RV.
            rv.bathroomDoor = Box("RVWashroomDoor", new Vector3(0.6f, 1.2f, -1.442f), 0.6f, rv.transform).transform;
            var inside = Make<CheckPlayerInRV>("InsideRVTrigger", true, rv.transform);
            inside.inside = true;
            var insideBox = inside.gameObject.AddComponent<BoxCollider>();
            insideBox.isTrigger = true;
            insideBox.size = new Vector3(2f, 2f, 6f);
            insideBox.center = new Vector3(0, 1, 0);
            var outside = Make<CheckPlayerInRV>("OutsideRVTrigger", true, rv.transform);
            outside.transform.localPosition = new Vector3(2.5f, 0, 0);
            outside.gameObject.AddComponent<BoxCollider>().isTrigger = true;

            var crash = Make<RVCollisionCheck>("RVCollisionCheck", true, rv.transform);
            crash.transform.localPosition = new Vector3(0, 1f, 4.2f);
            var bumper = crash.gameObject.AddComponent<BoxCollider>();
            bumper.isTrigger = true;
            bumper.size = new Vector3(2.4f, 1f, 0.4f);
            return rv;
        }

        /// <summary>
        /// A seat's view: the rig with its zoom that turns left and right, and as its first child the
        /// camera that looks up and down.
        /// </summary>
        static FovZoom Seat(string name, string cameraName, Transform parent)
        {
            var zoom = Make<FovZoom>(name, true, parent);
            zoom.thisCam = Make<Camera>(cameraName, true, zoom.transform);
            zoom.thisCam.gameObject.AddComponent<DrivingCam>().playerBody = zoom.transform;
            return zoom;
        }

        static DrivingCam MouseLook(this FovZoom seat) => seat.thisCam.GetComponent<DrivingCam>();

        /// <summary>
        /// The road from the RV's start north to the diner at z = 200: the diner's door, its
        /// inside with one booth and its tray, the waitress and her waypoints, two guests, the
        /// stranger, the washroom with its door, pee spot, sink and blower, and the jukebox.
        /// </summary>
        static void FirstScene()
        {
            var gm = Core();
            gm.playerFP.SetActive(false);
            RV(gm);
            var horn = Make<HornTrigger>("HornTrigger");
            horn.transform.position = new Vector3(0, 1, 100);
            var hornZone = horn.gameObject.AddComponent<BoxCollider>();
            hornZone.isTrigger = true;
            hornZone.size = new Vector3(8, 4, 4);
            var optimization = Make<OptimizationFirstScene>("OptimizationFirstScene");
            var testing = optimization.gameObject.AddComponent<TestingFirstScene>();
            var diner = gm.dinerManager = Make<DinerManager>("DinerManager");
            diner.dinerDoor = Box("DinerDoor", new Vector3(20, 1.2f, 200), 0.6f);
            diner.playerOutside = testing.playerOutsideDiner = Marker("OutsideDiner", new Vector3(20, 0, 198)).gameObject;
            gm.rVController.lookAtDiner = Marker("DinerSign", new Vector3(20, 4, 200)).gameObject;
            diner.playerInside = Marker("InsideDiner", new Vector3(20, 0, 202)).gameObject;
            diner.washroomDoorCollider = Box("WashroomDoor", new Vector3(14, 1.2f, 204), 0.6f);
            diner.washroomDoor = diner.washroomDoorCollider.transform;
            diner.peeTrigger = Make<PeeTrigger>("Toilet");
            diner.peeTrigger.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
            diner.peeTrigger.transform.position = new Vector3(12, 1, 206);
            var sink = Make<DinerSink>("Sink");
            sink.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 0.4f;
            sink.transform.position = new Vector3(12, 1, 203);
            var blower = Make<DinerSink>("HandDryer");
            blower.thisIsBlower = true;
            blower.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 0.4f;
            blower.transform.position = new Vector3(11, 1.4f, 203);

            var booth = Make<DinerBooth>("Booth");
            diner.booths = new[] { booth };
            booth.seatCollider = Box("BoothSeat", new Vector3(24, 0.6f, 206), 0.6f);
            booth.waitressHere = Marker("WaitressAtBooth", new Vector3(23, 0, 207)).gameObject;
            booth.playerGetup = Marker("BoothGetUp", new Vector3(23, 0, 205)).gameObject;
            booth.playerInSeat = new GameObject("PlayerInSeat") { isPlaceholder = true };
            booth.playerInSeat.SetActive(false);
            booth.fovZoom = Seat("BoothSeatView", "BoothCamera", booth.playerInSeat.transform);
            booth.fovZoom.transform.position = new Vector3(24, 1.3f, 205.6f);
            booth.camera = booth.fovZoom.thisCam;
            booth.camera.gameObject.tag = "MainCamera";
            booth.movingCam = booth.fovZoom.MouseLook();
            booth.fovFood = booth.gameObject.AddComponent<FovFood>();
            booth.fovFood.fovZoom = booth.fovZoom;
            var tray = booth.foodTray = booth.gameObject.AddComponent<FoodTray>();
            tray.orderTray = new GameObject("OrderTray");
            tray.orderTray.SetActive(false);
            // Each meal's and drink's colliders sit on its model, which shows only when ordered.
            foreach (var (model, colliders) in new[] { ("burger", new[] { ("burgerCollider", -0.3f), ("friesCollider", 0f) }),
                ("sandwich", new[] { ("sandwichCollider", -0.3f), ("onionringsCollider", 0f) }), ("meatball", new[] { ("meatballSubCollider", -0.3f), ("nuggetsSubCollider", 0f) }),
                ("soda", new[] { ("sodaCollider", 0.3f) }), ("coffee", new[] { ("coffeeCollider", 0.3f) }), ("slush", new[] { ("slushCollider", 0.3f) }) })
            {
                var food = new GameObject(model + "Model");
                food.transform.SetParent(tray.orderTray.transform, false);
                food.SetActive(false);
                Set(tray, model, food);
                foreach (var (collider, x) in colliders)
                    Set(tray, collider, Box(collider.Replace("SubCollider", "").Replace("Collider", ""), new Vector3(24 + x, 0.9f, 206.4f), 0.15f, food.transform));
            }
            tray.eatMainAudioSource = Sound("eatMain", 4);
            tray.eatSideAudioSource = Sound("eatSide", 3);
            tray.drinkAudioSource = Sound("drink", 3);

            var waitress = diner.waitress = Make<Waitress>("Waitress");
            waitress.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.6f, 1.8f, 0.6f);
            waitress.transform.position = new Vector3(18, 0, 212);
            waitress.animator = waitress.GetComponent<Animator>();
            waitress.footsteps = Sound("WaitressFootsteps", 1, true);
            waitress.beforeIntroWaypoints = new[] { Marker("Counter1", new Vector3(18, 0, 212)), Marker("Counter2", new Vector3(17, 0, 213)), Marker("Counter3", new Vector3(19, 0, 213)) };
            waitress.waypoints = new[] { Marker("Floor1", new Vector3(18, 0, 210)), Marker("Floor2", new Vector3(20, 0, 211)), Marker("Floor3", new Vector3(22, 0, 211)) };
            waitress.kitchenWaypoint = Marker("Kitchen", new Vector3(16, 0, 216));
            waitress.checkWaypoint = Marker("Register", new Vector3(19, 0, 214));
            waitress.lookHere = Marker("WaitressFace", new Vector3(0, 1.6f, 0), waitress.transform);
            waitress.lookHereSeat = waitress.lookHere;
            waitress.headSittingTarget = Marker("WaitressHeadTarget", Vector3.zero, waitress.transform);

            diner.dinerNPCs = new[] { Guest("Guest1", new Vector3(26, 1, 210)), Guest("Guest2", new Vector3(26, 1, 212)) };
            var stranger = diner.badGuy = Make<BadGuyDiner>("Stranger");
            stranger.transform.position = new Vector3(22, 1, 212);
            stranger.GetComponent<BoxCollider>().size = new Vector3(0.6f, 1.6f, 0.6f);
            stranger.washroomWaypoint = Marker("StrangerInWashroom", new Vector3(13, 1, 205));
            stranger.footstepsAS = Sound("StrangerFootsteps", 1, true);

            var jukebox = Make<JukeBox>("JukeBox");
            jukebox.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.8f, 1.6f, 0.6f);
            jukebox.transform.position = new Vector3(28, 0.8f, 204);
            jukebox.songs = Clips("song", 3, 180);
            var traffic = Make<DinerTrafficManager>("DinerTrafficManager");
            // The car the street's traffic is made of: off until a copy drives by, heard as it comes.
            var passing = Sound("PassingCar", 6);
            passing.playOnAwake = true;
            passing.transform.position = new Vector3(10, 0.75f, 190);
            passing.gameObject.SetActive(false);
            traffic.cars = new[] { passing.gameObject };
            var pickUp = Make<ItemPickUpDiner>("ItemPickUpDiner", true, gm.playerFP.transform);
            pickUp.cam = gm.fpCamera;
            pickUp.playerCam = gm.fpCamera.transform;
            pickUp.itemHere = Marker("Hand", new Vector3(0.3f, 1.3f, 0.5f), gm.fpCamera.transform);
            foreach (var (item, tag, x) in new[] { ("Napkin", "Napkin", 25.5f), ("Ketchup", "Ketchup", 25.8f), ("Salt", "Salt", 26.1f), ("Pepper", "Pepper", 26.4f) })
                Box(item, new Vector3(x, 0.9f, 203), 0.15f).tag = tag;
            // The salt shaker goes back to its table when carried off.
            Named("Salt").AddComponent<ResetPosition>();

            // The edge of the map, and a window's blind by the booth.
            var edge = Make<fellOffTheMap>("MapEdge");
            edge.transform.position = new Vector3(-40, 0, 100);
            var edgeZone = edge.gameObject.AddComponent<BoxCollider>();
            edgeZone.isTrigger = true;
            edgeZone.size = new Vector3(10, 4, 200);
            var window = Make<openBlinds>("DinerWindow");
            window.transform.position = new Vector3(25.5f, 1, 206);
            var windowZone = window.gameObject.AddComponent<BoxCollider>();
            windowZone.isTrigger = true;
            windowZone.size = new Vector3(1, 2, 1);
            window.blind = Make<SkinnedMeshRenderer>("DinerBlind", true, window.transform);

            // An older car in the diner's car park, its driver's view, and the helpers a scene can hold.
            gm.uIManager.controlsText.gameObject.tag = "ControlsText";
            Make<UnityEngine.UI.Image>("BlackPanel").gameObject.tag = "BlackPanel";
            var car = Make<carEP2>("OldCar");
            car.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            car.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4);
            car.transform.position = new Vector3(30, 0.75f, 195);
            car.mainPlayer = gm.playerFP;
            var driver = Seat("OldCarDriver", "OldCarCamera", car.transform);
            driver.transform.localPosition = new Vector3(-0.4f, 0.6f, 0.3f);
            driver.thisCam.gameObject.tag = "MainCamera";
            driver.gameObject.SetActive(false);
            car.carPlayer = driver.gameObject;
            car.getOutHere = Marker("OldCarSide", new Vector3(28, 0, 195), car.transform);
            car.motorForce = 6;
            car.accelerateValue = 3;
            var typing = Make<Typing>("DinerSign");
            typing.text = "Diner_Sign";
            typing.speed = 4;
            typing.tm1 = Make<TextMesh>("DinerSignFront", true, typing.transform);
            typing.tm2 = Make<TextMesh>("DinerSignBack", true, typing.transform);
            Make<DialogueManager>("DialogueManager");
            var gamma = gm.fpCamera.gameObject.AddComponent<GammaCorrection>();
            gamma.gammaValue = 1.2f;

            // The scene's trigger zones: on the road north, the town coming into view, the diner's
            // sign, the stretch past the diner where the RV slows, the road on beyond it; outside
            // the diner, the street; inside, the washroom; and south, the road back.
            var rv = gm.rVController;
            GameObject driven = rv.gameObject, walker = gm.playerFP;
            Zone("TownTrigger", new Vector3(0, 2, 60), new Vector3(60, 6, 4), driven, optimization.LoadRoseburg, once: true);
            Zone("DinerSignTrigger", new Vector3(0, 2, 150), new Vector3(60, 6, 4), driven, rv.LookAtDiner, once: true);
            Zone("DestinationTrigger", new Vector3(10, 2, 240), new Vector3(60, 6, 120), driven,
                () => { rv.DecreaseMaxRPM(); rv.EnterDestination(); }, () => { rv.ResetMaxRPM(); rv.ExitDestination(); });
            Zone("MissedDinerTrigger", new Vector3(0, 2, 235), new Vector3(60, 6, 4), driven, rv.MissedDiner);
            Zone("OnToTheTrailTrigger", new Vector3(0, 2, 310), new Vector3(60, 6, 4), driven, rv.FadeOutIfDinerComplete);
            Zone("StreetTrigger", new Vector3(20, 2, 195), new Vector3(30, 4, 12), walker, traffic.StartTraffic, once: true);
            Zone("WashroomTrigger", new Vector3(11.8f, 1.5f, 204.5f), new Vector3(3.6f, 3, 6), walker, diner.PlayerEnterWashroom, diner.PlayerExitWashroom);
            Zone("RoadBackTrigger", new Vector3(0, 2, -20), new Vector3(60, 6, 4), driven, gm.WentBack2, once: true);
            Zone("RoadBackEndTrigger", new Vector3(0, 2, -45), new Vector3(60, 6, 4), driven, gm.WentBack, once: true);
        }

        static AudioSource Sound(string name, float seconds, bool loop = false)
        {
            var a = Make<AudioSource>(name);
            a.clip = new AudioClip { name = name, length = seconds };
            a.loop = loop;
            return a;
        }

        static DinerNPC Guest(string name, Vector3 position)
        {
            var guest = Make<DinerNPC>(name);
            guest.transform.position = position;
            guest.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.6f, 1.6f, 0.6f);
            guest.dialogueNode = name;
            guest.lookHere = Marker(name + "Face", position + new Vector3(0, 0.6f, 0), guest.transform);
            return guest;
        }

        /// <summary>
        /// The trail's car park north of the RV: the guard house with its door, window and the
        /// ranger's chair and computer, the gate across the trail, and the stranger's car.
        /// </summary>
        static void TrailStart()
        {
            var gm = Core();
            gm.playerFP.SetActive(false);
            // The RV rolls in from the south while the intro is typed and parks by the guard house.
            RV(gm).transform.position = new Vector3(0, 0, -80);
            Make<TestingStartTrail>("TestingStartTrail");
            var trail = gm.trailStartManager = Make<TrailStartManager>("TrailStartManager");
            // The guard house stands at x 7..12, z 48.5..54, its door in the south wall.
            trail.guardHouseDoor = Box("GuardHouseDoor", new Vector3(7.6f, 1.2f, 48.5f), 0.6f).transform;
            var ranger = trail.parkRanger = Make<ParkRangerTrailStart>("ParkRanger");
            // He hides round the guard house's back corner; his body counts for its triggers.
            ranger.transform.position = new Vector3(13.5f, 0, 46.5f);
            Body(ranger);
            ranger.targetPos1 = Marker("RangerCorner", new Vector3(7, 0, 46));
            ranger.targetPos2 = Marker("RangerInFront", new Vector3(4, 0, 44));
            ranger.chairWaypoint = Marker("RangerChairSpot", new Vector3(8.5f, 0, 50.5f));
            ranger.chairTransform = Marker("RangerChair", new Vector3(9, 0, 51));
            ranger.gateWaypoint = Marker("RangerAtGate", new Vector3(1.5f, 0, 58));
            ranger.gate = Marker("Gate", new Vector3(0, 1, 60));
            ranger.lookHere = Marker("RangerFace", new Vector3(13.5f, 1.7f, 46.5f), ranger.transform);
            ranger.footsteps = Sound("RangerFootsteps", 1, true);
            var stranger = trail.badGuy = Make<BagGuyTrailStart>("Stranger");
            stranger.transform.position = new Vector3(-15, 0, 55);
            stranger.WindowWaypoint = Marker("GuardHouseWindow", new Vector3(6.5f, 0, 51));
            stranger.WindowWaypoint2 = Marker("StrangerGone", new Vector3(-20, 0, 70));
            var items = Hands(gm);
            items.initialFlashLightInHand = Make<FlashLight>("FlashlightInHand", false, items.transform).gameObject;
            gm.uIManager.trailIntroText = Text("TrailIntroText", "Trail_Intro").gameObject.AddComponent<SceneIntroText>();
            ranger.gameObject.AddComponent<RangerJumpscareTalk>();
            // The scene's trigger zones: the trail past the gate; before the guard house, where the
            // player on foot coming up sets off the ranger's jumpscare; its inside; the strip at its
            // door, where the walking ranger going in or coming out has the door opened; and his
            // chair, back at which for good he has it shut.
            Zone("TrailTrigger", new Vector3(0, 1.5f, 66), new Vector3(12, 3, 2), gm.playerFP, trail.EnterTrail);
            Zone("GuardHouseFront", new Vector3(8, 1.5f, 45.5f), new Vector3(8, 3, 5), gm.playerFP, ranger.StartJumpScare, once: true);
            Zone("GuardHouseTrigger", new Vector3(9.5f, 1.5f, 51.25f), new Vector3(5, 3, 5.5f), gm.playerFP, trail.PlayerEnteredGuardHouse, trail.PlayerLeftGuardHouse);
            Zone("GuardHouseDoorway", new Vector3(7.6f, 1.5f, 48.5f), new Vector3(3, 3, 1.2f), ranger.gameObject, ranger.CheckOpenDoor);
            Zone("RangerChairTrigger", new Vector3(8.5f, 1, 50.5f), new Vector3(1, 2, 1), ranger.gameObject, ranger.CheckCloseDoor);
        }

        /// <summary>
        /// The ranger's jumpscare talk animation: once he stands before the player, its events fire
        /// his TalkToPlayer, and a moment later StartTalkToPlayer, as the animation would.
        /// </summary>
        class RangerJumpscareTalk : MonoBehaviour
        {
            System.Collections.IEnumerator Start()
            {
                var ranger = GetComponent<ParkRangerTrailStart>();
                var animator = GetComponent<Animator>();
                yield return new WaitUntil(() => ranger.state == ParkRangerTrailStart.State.JumpscareTalkToPlayer && animator.GetInteger("State") == 1);
                ranger.TalkToPlayer();
                yield return new WaitForSeconds(1.5f);
                ranger.StartTalkToPlayer();
            }
        }

        /// <summary>
        /// The fire tower north of the trail, its base at (100, 0, 100): the generator, shed and
        /// wood store below, and up the stairs (y = 10) the balcony with its window boards and the
        /// locked door, and inside the table, chair and computer, radio, bed, stove and switch. The
        /// computer's screen holds the login, the desktop, the report form, the terminal, the video
        /// player and the game window.
        /// </summary>
        static void Watchtower()
        {
            var gm = Core();
            gm.playerFP.transform.position = new Vector3(100, 0, 92);
            var testing = Make<TestingWatchTower>("TestingWatchTower");
            // Picking up runs before the tower's clicks, so an item the tower has just taken from the hand is not picked up again that frame.
            var items = Hands(gm);
            var tower = gm.watchTowerManager = Make<WatchTowerManager>("WatchTowerManager");
            // No RV up here: a thrown bag stays where it falls.
            UnityEngine.SceneManagement.Placeholders.LeaveEmpty(gm, "rVController");
            var ui = gm.uIManager;
            ui.escText = Text("EscText", "EscToRead", false);

            Vector3 up = new Vector3(100, 10, 100);
            tower.generator = Box("Generator", new Vector3(95, 0.6f, 100), 0.8f);
            tower.lightSwitchShedCollider = tower.lightSwitchShed = Box("ShedSwitch", new Vector3(95, 1.4f, 103), 0.2f);
            tower.woodStorage = Box("WoodStore", new Vector3(97, 0.6f, 96), 0.8f);
            tower.door = Box("TowerDoor", up + new Vector3(0, 1.2f, -3), 0.6f);
            tower.lightSwitchCollider = tower.lightSwitch = Box("LightSwitch", up + new Vector3(-1, 1.4f, -2.7f), 0.2f);
            tower.table = Box("Table", up + new Vector3(2, 0.45f, 1), 0.6f);
            tower.chair = Box("Chair", up + new Vector3(1.2f, 0.5f, 0.6f), 0.5f);
            tower.computer = Box("Computer", up + new Vector3(2.3f, 1.1f, 1.3f), 0.4f);
            tower.radioCollider = Box("RadioSet", up + new Vector3(0.4f, 1, 1.4f), 0.3f);
            tower.bed = Box("Bed", up + new Vector3(-2.5f, 0.5f, -1), 1f);
            tower.stoveDoor = Box("StoveDoor", up + new Vector3(-1, 1.2f, 2.9f), 0.3f);
            tower.towerSunBlinds = new[] { Make<TowerSunBlind>("WindowBoardEast"), Make<TowerSunBlind>("WindowBoardWest") };
            tower.towerSunBlinds[0].transform.position = up + new Vector3(3.7f, 1.5f, 0);
            tower.towerSunBlinds[1].transform.position = up + new Vector3(-3.7f, 1.5f, 0);
            foreach (var board in tower.towerSunBlinds) board.GetComponent<BoxCollider>().size = new Vector3(0.1f, 1, 1.2f);
            tower.peeTri = Make<PeeTrigger>("BalconyEdge");
            tower.peeTri.transform.position = up + new Vector3(0, 0.5f, -4.5f);
            // The views the player takes on the chair and in bed, each a rig shown only while used; one
            // that faces away from +z (out from the balcony) turns within a rig set its way.
            FovZoom View(string name, Vector3 at, float yaw = 0)
            {
                Transform facing = null;
                if (yaw != 0)
                {
                    facing = Marker(name + "Facing", at);
                    facing.rotation = Quaternion.Euler(0, yaw, 0);
                }
                var view = Seat(name, name + "Camera", facing);
                view.transform.position = at;
                view.thisCam.gameObject.tag = "MainCamera";
                view.gameObject.SetActive(false);
                return view;
            }
            var seat = tower.fovZoom = View("PlayerOnComputer", up + new Vector3(1.2f, 1.3f, 0.6f));
            tower.playerOnComputer = seat.gameObject;
            tower.movingCam = seat.MouseLook();
            tower.sittingCam = seat.thisCam;
            var inBed = tower.bedFovZoom = View("PlayerInBed", up + new Vector3(-2.5f, 1f, -1));
            tower.playerInBed = inBed.gameObject;
            tower.bedMovingCam = inBed.MouseLook();
            tower.bedCam = inBed.thisCam;
            var inBedSeq5 = tower.bedFovZoomSeq5 = View("PlayerInBedSeq5", inBed.transform.position);
            tower.playerInBedSeq5 = inBedSeq5.gameObject;
            tower.bedMovingCamSeq5 = inBedSeq5.MouseLook();
            tower.bedCamSeq5 = tower.playerInBedSeq5Camera = inBedSeq5.thisCam;
            // The fifth night's visitor walks the balcony: to the east window, round to the door for
            // the ritual where the skull is left, and off down the stairs at the west corner into the woods.
            var cultist = tower.cultist = Make<Cultist>("Cultist", false);
            cultist.transform.position = up + new Vector3(6, 0, 6);
            Body(cultist);
            cultist.viewPoint = Marker("CultistHead", up + new Vector3(6, 1.6f, 6), cultist.transform);
            cultist.flashLightViewPoint = Marker("CultistFlashlight", up + new Vector3(6, 1.2f, 6.3f), cultist.transform);
            cultist.waypointEarly = Marker("EastWindowOutside", up + new Vector3(4.5f, 0, 1));
            cultist.lookIn1 = Marker("EastWindow", up + new Vector3(3.7f, 1.5f, 1));
            cultist.waypoint1 = Marker("BalconyByTheDoor", up + new Vector3(1.5f, 0, -4.5f));
            cultist.lookIn2 = Marker("RitualSpot", up + new Vector3(0, 0.3f, -4.2f));
            cultist.waypoint1_5 = Marker("BalconyCorner", up + new Vector3(4.5f, 0, -4.5f));
            cultist.lookIn1_5 = Marker("DoorFromCorner", up + new Vector3(0, 1.2f, -3));
            cultist.waypoint2 = Marker("VisitorGoesOff", new Vector3(88, 0, 93));
            cultist.footsteps = Sound("CultistFootsteps", 1, true);
            tower.skullParent = Box("Skull", up + new Vector3(0, 0.3f, -4.2f), 0.4f);
            tower.skullParent.SetActive(false);
            // The sixth night's callers: the ranger at the door with supplies, and the stranger below by the wood store.
            var ranger = tower.parkRanger = Make<ParkRangerTower>("Billy", false);
            ranger.transform.position = up + new Vector3(0, 0, -4.2f);
            ranger.waypointDownstairs = Marker("StairsTopForBilly", up + new Vector3(-4.5f, 0, -4.5f));
            ranger.lookHere = Marker("BillyFace", up + new Vector3(0, 1.7f, -4.2f), ranger.transform);
            var strangerSeq6 = tower.badGuySeq6 = Make<BadGuyWatchTowerSeq6>("StrangerAtTheStore", false);
            strangerSeq6.transform.position = new Vector3(99, 0, 93);
            strangerSeq6.viewPoint = Marker("StrangerFace", new Vector3(99, 1.7f, 93), strangerSeq6.transform);
            strangerSeq6.lookHere = strangerSeq6.viewPoint;
            strangerSeq6.targetPos1 = Marker("StrangerByTheStore", new Vector3(98, 0, 94.5f));
            strangerSeq6.waypoint = Marker("StrangerGoesOff", new Vector3(80, 0, 80));
            tower.microwaveDoor = Box("MicrowaveDoor", up + new Vector3(3, 1.2f, 2.2f), 0.3f);
            tower.casseroleColliderInsideMicrowave = Box("MicrowaveInside", up + new Vector3(3.3f, 1.2f, 2.2f), 0.25f).GetComponent<BoxCollider>();
            // The sixth night opens on the binoculars' stand at the balcony rail.
            var binoStand = View("PlayerBino", up + new Vector3(0, 1.6f, -4.2f));
            tower.playerBino = binoStand.gameObject;
            tower.playerBinoMovingCam = binoStand.MouseLook();
            tower.playerBinoCam = binoStand.thisCam;
            tower.radioLookAt = Marker("RadioLookAt", up + new Vector3(0.4f, 1.1f, 1.4f));
            tower.playerPee = View("PlayerPee", up + new Vector3(0, 1.6f, -3.8f), 180).gameObject;
            var coffee = View("PlayerCoffee", up + new Vector3(1, 1.6f, -3.8f), 180);
            tower.playerCoffee = coffee.gameObject;
            tower.playerCoffeeMovingCam = coffee.MouseLook();
            // The mug held on the balcony is shown, and sipped from, only in the third night.
            tower.mug = Make<Mug>("MugInHand", false, coffee.thisCam.transform);
            tower.mugInHand = tower.mug.transform;
            var stranger = tower.badGuy = Make<BadGuyWatchtower>("StrangerBelow", false);
            stranger.transform.position = new Vector3(90, 0, 80);
            stranger.duringPeeWaypoint = Marker("UnderTheBalcony", new Vector3(98, 0, 88));
            stranger.runOffWaypoint = Marker("TreeLine", new Vector3(85, 0, 75));
            stranger.runOffWaypoint2 = Marker("Forest", new Vector3(70, 0, 60));
            stranger.towerLookAt = Marker("TowerTop", up);

            // The player comes up the trail with the ranger's flashlight and the bag in hand.
            var flashlight = Make<FlashLight>("Flashlight", true, items.itemHere);
            flashlight.gameObject.tag = "Flashlight";
            flashlight.GetComponent<BoxCollider>().size = Vector3.one * 0.2f;
            flashlight.transform.localPosition = new Vector3(-0.333f, 0.0803f, 0.0754f);
            flashlight.lightComp = new GameObject("FlashlightBeam");
            items.initialFlashLightInHand = items.flashLightItem = flashlight.gameObject;
            items.flashLight = flashlight;
            flashlight.inHand = items.inHandFlashlight = true;
            var bag = items.bag = items.currentItem = Box("Bag", Vector3.zero, 0.4f, items.itemHere);
            bag.tag = "Bag";
            bag.transform.localPosition = new Vector3(0.1452f, -0.1233f, 0.1458f);
            items.currentItemType = ItemPickUp.CurrentItemType.Bag;
            items.inHand = items.inHandBag = true;
            items.inHandCount = 1;
            // Each item lies on the table upstairs, a second of it in the shed below; both are put
            // back on their places at a night's start.
            GameObject Item(string name, string tag, Vector3 at, string place)
            {
                var item = Box(name, at, 0.2f);
                item.tag = tag;
                Set(tower, place, Marker(name + "Place", at).gameObject);
                return item;
            }
            var itemKinds = new (string name, string tag, System.Type type, string field)[]
            {
                ("Binoculars", "Binoculars", null, "bino"), ("Compass", "Compass", typeof(Compass), "compass"), ("BearSpray", "Spray", typeof(BearSpray), "bearSpray"),
                ("GasCan", "Gas", typeof(Gas), "gas"), ("Matchbox", "Matchbox", typeof(Matchbox), "matchBox"), ("Anemometer", "Anemometer", typeof(Anemometer), "anemometer"),
            };
            for (int i = 0; i < itemKinds.Length; i++)
            {
                var (name, tag, type, field) = itemKinds[i];
                var item = Item(name, tag, up + new Vector3(-1 + i * 0.5f, 0.9f, 2.5f), field + "Position");
                var spare = Item(name + "Shed", tag, new Vector3(94, 0.9f, 101 + i * 0.5f), field + "PositionShack");
                Set(tower, field + "Shack", spare);
                if (type == null) continue;
                item.AddComponent(type);
                spare.AddComponent(type);
            }
            Set(tower, "flashLightPosition", Marker("FlashlightPlace", up + new Vector3(1.5f, 0.9f, -1.5f)).gameObject);
            var shedLight = Item("FlashlightShed", "Flashlight", new Vector3(94, 0.9f, 104), "flashLightPositionShack");
            shedLight.AddComponent<FlashLight>().lightComp = new GameObject("ShedFlashlightBeam");
            tower.flashLightShack = shedLight;
            // The binoculars' view works on the walking player's camera.
            tower.binoculars = items.binocularsModel = Named("Binoculars");
            gm.fpCamera.gameObject.AddComponent<Binoculars>();
            items.compass = Named("Compass").GetComponent<Compass>();
            items.spray = Named("BearSpray").GetComponent<BearSpray>();
            items.matchBox = Named("Matchbox").GetComponent<Matchbox>();
            items.anemometer = Named("Anemometer").GetComponent<Anemometer>();
            var gas = tower.gas = Named("GasCan").GetComponent<Gas>();
            var matches = items.matchBox;
            gas.gasPs = Make<ParticleSystem>("GasPour", true, gas.transform);
            gas.gasPs.gameObject.AddComponent<ParticleCollisionChecker>();
            matches.spawnPosition = Marker("MatchSpawn", matches.transform.position, matches.transform);
            // Prefabs the scripts clone wait below the world.
            var match = Make<MatchStick>("MatchStick");
            match.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 0.05f;
            match.transform.position = new Vector3(0, -100, 0);
            matches.matchStickPrefab = match.gameObject;
            var spareMatches = Named("MatchboxShed").GetComponent<Matchbox>();
            spareMatches.matchStickPrefab = match.gameObject;
            spareMatches.spawnPosition = Marker("ShedMatchSpawn", spareMatches.transform.position, spareMatches.transform);
            var pile = Box("WoodPile", new Vector3(0, -100, 0), 0.6f);
            pile.tag = "Wood";
            items.woodPilePrefab = pile;
            // The stove's fire box, where wood is put and lit.
            tower.woodStovePosition = Marker("StoveInside", up + new Vector3(-1, 0.6f, 3.2f));
            tower.woodCheck = Make<BoxCollider>("StoveWoodSpot");
            tower.woodCheck.transform.position = up + new Vector3(-1, 0.6f, 3.2f);
            tower.woodCheck.size = Vector3.one * 0.4f;

            // The kitchen corner: fridge with its food, oven, and the casserole dish on the counter.
            tower.fpsPositionSeq3 = tower.fpsPositionSeq4 = Marker("TrailHead", new Vector3(100, 0, 92));
            // Where the player stands up at the fifth night's bed, off the sixth night's binocular stand, and from the seventh night's chair.
            tower.playerBed = Marker("BedSide", up + new Vector3(-1.5f, 0, -1)).gameObject;
            tower.seq6FpsPosition = Marker("BinocularStandSide", up + new Vector3(0.5f, 0, -3.6f));
            tower.seq7PlayerPosition = Marker("ChairSide", up + new Vector3(1.2f, 0, -0.4f));
            tower.fridgeDoor = Box("FridgeDoor", up + new Vector3(3, 1.7f, -1.5f), 0.3f);
            foreach (var (food, z) in new[] { ("Cheese", -2.5f), ("Pasta", -2.2f), ("Pepproni", -1.9f), ("Sauce", -1.6f), ("Tomatoes", -1.3f), ("Milk", -1f) })
                Box(food, up + new Vector3(3.2f, 0.9f, z), 0.15f).tag = "FridgeFood";
            tower.ovenDoor = Box("OvenDoor", up + new Vector3(2.8f, 0.35f, 1.2f), 0.3f);
            tower.stoveInsideCollider = Box("OvenInside", up + new Vector3(3.3f, 0.35f, 1.2f), 0.3f);
            tower.insideStovePosition = tower.stoveInsideCollider;
            tower.ovenDoneAS = Sound("ovenDoneAS", 2);
            tower.casseroleColliderInsideFridge = Box("FridgeShelf", up + new Vector3(3.3f, 1.4f, -2.4f), 0.3f).GetComponent<BoxCollider>();
            tower.casseroleParentInsideFridge = tower.casseroleColliderInsideFridge.transform;
            var dish = tower.casserole = Make<Casserole>("Casserole");
            dish.tag = "Casserole";
            dish.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.35f, 0.15f, 0.25f);
            dish.transform.position = up + new Vector3(2.6f, 0.9f, -0.6f);
            dish.finishedGameobjects = new GameObject[9];
            for (int i = 0; i < 9; i++)
            {
                dish.finishedGameobjects[i] = new GameObject("CasseroleLeft" + i);
                dish.finishedGameobjects[i].SetActive(false);
            }
            var eating = View("PlayerInBedEating", up + new Vector3(-2.5f, 1f, -1));
            tower.playerInBedEating = eating.gameObject;
            tower.casseroleParent = Marker("BedTray", up + new Vector3(-2.3f, 0.9f, -0.6f));

            // The computer's manager sits in its UI, shown only while the player is at the computer.
            ui.computerUI = new GameObject("ComputerUI");
            ui.computerUI.SetActive(false);
            Transform screen = ui.computerUI.transform;
            var pc = ui.computerManager = Make<ComputerManager>("ComputerManager", true, screen);
            // Saved unfocused: the minigame takes the focus only once its window opens.
            pc.zombieFocused = false;
            pc.inputPassword = Make<TMPro.TMP_InputField>("PasswordField", true, screen);
            pc.wrongPassword = Text("WrongPassword", "WrongPassword", false, screen).gameObject;
            pc.weatherCondition = Make<TMPro.TMP_Dropdown>("WeatherCondition", true, screen);
            foreach (var field in new[] { "formDate", "formTime", "temperatureInput", "windSpeedInput", "campersAssisted", "reportedBy", "time" })
                Set(pc, field, Make<TMPro.TMP_InputField>(field, true, screen));
            pc.videoPlayer = Make<UnityEngine.Video.VideoPlayer>("VideoPlayer", true, screen);
            pc.videoPlayer.clip = new UnityEngine.Video.VideoClip { name = "TowerVideo", frameCount = 300, frameRate = 30 };
            pc.videoSlider = Make<UnityEngine.UI.Slider>("VideoSlider", true, screen);

            var console = pc.consoleManager = Make<ConsoleManager>("ConsoleManager", true, screen);
            console.contentParent = new GameObject("ConsoleLines");
            console.contentParent.transform.SetParent(screen, false);
            console.currentCursor = Make<TMPro.TMP_InputField>("ConsoleLine", true, console.contentParent.transform);
            var line = new GameObject("ConsoleLinePrefab") { isPlaceholder = true };
            line.SetActive(false);
            Make<TMPro.TMP_InputField>("ConsoleInput", true, line.transform);
            console.currentCursorPrefab = line;
            foreach (var field in typeof(ConsoleManager).GetFields())
                if (field.Name.EndsWith("Prefab") && field.FieldType == typeof(GameObject) && field.Name != "currentCursorPrefab")
                    field.SetValue(console, Text(field.Name.Replace("Prefab", ""), "Console_" + field.Name.Replace("Prefab", ""), false).gameObject);

            // The sixth night's videos on the desktop, each window with its own player and clip.
            foreach (var name in new[] { "Plant", "Ross", "Cat" })
            {
                var video = Make<VideoController>("VideoController" + name, true, screen);
                video.videoPlayer = Make<UnityEngine.Video.VideoPlayer>("VideoPlayer" + name, true, video.transform);
                video.videoPlayer.clip = new UnityEngine.Video.VideoClip { name = name + "Video", frameCount = 300, frameRate = 30 };
                // Its slider tells the controller when its value changes.
                video.videoSlider = Make<UnityEngine.UI.Slider>("VideoSlider" + name, true, video.transform);
                video.videoSlider.onValueChanged.AddListener(_ => video.VideoValueChanged());
                Set(pc, "videoController" + name, video);
            }
            // In the cabin: the music radio on its shelf, the thermometer on the west wall, and the fire
            // finder in the middle of the room.
            tower.radio = Box("TowerRadio", up + new Vector3(-3.2f, 1, 2), 0.3f).AddComponent<Radio>();
            tower.thermometerCollider = Box("Thermometer", up + new Vector3(-3.6f, 1.2f, 1.2f), 0.2f);
            tower.osborneFireFinder = Box("FireFinder", up + new Vector3(0, 1.1f, 0), 0.6f);
            tower.radio.radioClips = Clips("radioSong", 3, 150);
            Make<RadioVoiceOver>("RadioVoiceOver");
            Make<dialogueSFX>("dialogueSFX");
            var picture = tower.pictureMode = Make<PictureMode>("PictureMode");
            var viewfinder = View("PictureCamera", up + new Vector3(1, 1.6f, -3.8f), 180);
            picture.cameraParent = viewfinder.gameObject;
            picture.cameraPicture = viewfinder.thisCam;
            picture.movingCam = viewfinder.MouseLook();
            // The viewfinder zooms with the picture mode's wheel, not the seat's right button.
            viewfinder.disableFov = true;
            // The porta-potty by the shed: its door and lid to click, the seat, and the microphone
            // meter shown while hidden inside.
            var potty = tower.portaPotty = Make<PortaPotty>("PortaPotty");
            potty.transform.position = new Vector3(92, 0, 94);
            potty.watchtowerManager = tower;
            potty.pottyDoorCol = Box("PottyDoor", new Vector3(92, 1.1f, 93.2f), 0.5f);
            potty.doorRend = potty.pottyDoorCol.AddComponent<MeshRenderer>();
            potty.doorRend.materials = new[] { new Material { name = "PottyDoorOut" }, new Material { name = "PottyDoorIn" } };
            potty.lid = Box("PottyLid", new Vector3(92.3f, 0.5f, 94.4f), 0.3f);
            tower.seq7peeTrigger = Box("PottySeat", new Vector3(91.7f, 0.4f, 94.4f), 0.3f).AddComponent<PeeTrigger>();
            // A microphone level meter, its bar inside a hidden panel that the hiding place shows.
            micProcess Meter(string name, out GameObject panel)
            {
                panel = new GameObject(name + "Panel");
                panel.SetActive(false);
                var meter = Make<micProcess>(name);
                meter.fill = Make<UnityEngine.UI.Image>(name + "Fill", true, panel.transform);
                meter.rr = 5;
                return meter;
            }
            Make<micInput>("Microphone");
            potty.micProcess = Meter("PottyMic", out potty.micUI);
            // The eighth night: the cult's camp across the lake, seen from the balcony; the photo's
            // filters on the viewfinder; the cultist who comes up the stairs and through the door to
            // the stove, and back down past the shed; the space under the bed; the crowd on the trail.
            picture.cultViewpoint = tower.cultViewpoint = Marker("CultCamp", new Vector3(130, 2, 60));
            // The camp's cultists round their fire, the first their leader, and where they run to.
            tower.cultCamp = new GameObject("CultCampSite");
            tower.cultCamp.SetActive(false);
            picture.cultFirewood = Marker("CultCampFire", new Vector3(130.25f, 0.3f, 59), tower.cultCamp.transform);
            tower.cultistsInCamp = new CultistCampSeq8[4];
            for (int i = 0; i < 4; i++)
            {
                var member = tower.cultistsInCamp[i] = Make<CultistCampSeq8>("CampCultist" + i, true, tower.cultCamp.transform);
                member.transform.position = new Vector3(128 + i * 1.5f, 0, 58 + i % 2 * 2);
                member.isLeader = i == 0;
                member.Head = Make<UnityEngine.Animations.Rigging.Rig>("CampCultistHead" + i, true, member.transform);
            }
            tower.cultistHeads = tower.cultistsInCamp.Select(c => c.Head).ToArray();
            tower.cultistAnimators = tower.cultistsInCamp.Select(c => c.GetComponent<Animator>()).ToArray();
            picture.cultToPosAcrossLake = Marker("CampCultistsRunTo", new Vector3(140, 0, 45));
            picture.cultLeaderToPosAcrossLake = Marker("CampLeaderRunsTo", new Vector3(145, 0, 50));
            for (int i = 0; i < 2; i++) viewfinder.thisCam.gameObject.AddComponent<CameraFilterPack_Color_BrightContrastSaturation>();
            viewfinder.thisCam.gameObject.AddComponent<CameraFilterPack_Blur_Movie>();
            viewfinder.thisCam.gameObject.AddComponent<Lean.Gui.LeanShake>();
            var intruder = tower.cultistSeq8 = Make<CultistSeq8>("CultistSeq8", false);
            intruder.transform.position = new Vector3(85, 0, 70);
            Body(intruder);
            (string name, Vector3 at)[] route = { ("outsideDoor", up + new Vector3(0, 0, -4.3f)), ("i1", up + new Vector3(0, 0, -2)), ("i2", up + new Vector3(-1.5f, 0, 0)),
                ("i3", up + new Vector3(1, 0, 1.5f)), ("x", up + new Vector3(-0.5f, 0, 2.2f)), ("j1", up + new Vector3(-4.5f, 0, -4.5f)), ("j2", new Vector3(96, 0, 92)),
                ("j3", new Vector3(94, 0, 96)), ("y", new Vector3(94, 0, 101)) };
            foreach (var (name, at) in route)
            {
                Set(intruder, name + "Waypoint", Marker("Cultist8_" + name, at));
                string look = name == "outsideDoor" ? "lookInDoor" : "lookIn" + name.ToUpper();
                Set(intruder, look, Marker("Cultist8_" + look, at + new Vector3(0, 1.5f, 0.5f)));
            }
            // Under the bed the view turns on a rig, so the scare can swing the rig to its viewpoint.
            tower.playerUnderBed = new GameObject("PlayerUnderBed");
            tower.playerUnderBed.transform.position = up + new Vector3(-2.5f, 0.25f, -1);
            tower.playerUnderBed.SetActive(false);
            var underBed = View("UnderBedView", up + new Vector3(-2.5f, 0.25f, -1));
            underBed.transform.SetParent(tower.playerUnderBed.transform, true);
            underBed.gameObject.SetActive(true);
            tower.movingCamUnderBed = underBed.MouseLook();
            tower.fovZoomUnderBed = underBed;
            tower.underBedJumpscarePostion = Marker("BesideTheBed", up + new Vector3(-1.2f, 0, -1));
            tower.underBedJumpscareViewPoint = Marker("AboveTheBedSide", up + new Vector3(-1.2f, 1.5f, -1));
            tower.micProcess = Meter("BedMic", out ui.microphoneUI);
            var crowd = tower.cultistCrowd = new CultistCrowdSeq8[3];
            for (int i = 0; i < 3; i++)
            {
                crowd[i] = Make<CultistCrowdSeq8>("CrowdCultist" + i, false);
                crowd[i].transform.position = new Vector3(60 + i * 3, 0, 20);
                crowd[i].goToP = Marker("CrowdStop" + i, new Vector3(62 + i * 3, 0, 34));
            }
            tower.cultistCrowdAttacker = crowd[1];
            crowd[1].mainAttacker = true;
            ui.interactableObjectUI = Make<InteractableObjectUI>("InteractableObjectUI");
            gm.cameraShake = Make<CameraShake>("CameraShake", false, gm.fpCamera.transform);
            // Each night's intro, typed over the black screen, hidden until then.
            foreach (var (field, key) in new[] { ("introText", "Seq1_Intro"), ("introText2", "Seq2_Intro"), ("introText3", "Seq3_Intro"), ("introText5", "Seq5_Intro"),
                ("introText6", "Seq6_Intro"), ("introText7_1", "Seq7_Intro1"), ("introText7_2", "Seq7_Intro2"), ("introText8_1", "Seq8_Intro1"), ("introText8_2", "Seq8_Intro2") })
                Set(ui, field, Text("I" + field.Substring(1), key, false).gameObject.AddComponent<SceneIntroText>());
            // The tower's floor and balcony, that what falls up there lands on.
            Box("TowerDeck", up + new Vector3(0, -0.1f, 0)).GetComponent<BoxCollider>().size = new Vector3(10, 0.2f, 10);
            // Developer mode's starting places; the bed side and the flashlight's place are the tower's own.
            testing.playerBed = tower.playerBed;
            testing.flashLightPosition = tower.flashLightPosition;
            foreach (var (field, at) in new[] { ("playerInRoom", up + new Vector3(0.5f, 0, -1.5f)), ("bagPosition", up + new Vector3(-3, 0.3f, 0.5f)),
                ("playerOutsideShack", new Vector3(97, 0, 101)), ("playerOutsideUpstairs", up + new Vector3(0, 0, -4.2f)), ("playerInPortaPotty", new Vector3(92, 0, 94.3f)) })
                Set(testing, field, Marker("Dev_" + field, at).gameObject);
            ui.seq6IntroManager = WatchtowerIntro("Seq6Intro", "Seq6", false);
            ui.seq7IntroManager = WatchtowerIntro("Seq7Intro", "Seq7", false);
            ui.seq8IntroManager = WatchtowerIntro("Seq8Intro", "Seq8", false);
            // The fixtures the player clicks are tagged so, as the scene tags them; the nights re-tag some.
            foreach (var fixture in new[] { "TowerDoor", "Generator", "ShedSwitch", "WoodStore", "Table", "Chair", "Computer", "RadioSet", "Bed", "StoveDoor",
                "TowerRadio", "Thermometer", "FireFinder", "FridgeDoor", "OvenDoor", "MicrowaveDoor", "PottyDoor", "PottyLid", "PottySeat" })
                Named(fixture).tag = "Clickable";
            TowerZones(tower, gm.playerFP, gm.phone, up);
        }

        /// <summary>A walking figure's body, that the scene's trigger zones count.</summary>
        static void Body(Component walker)
        {
            walker.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            var body = walker.GetComponent<BoxCollider>();
            body.size = new Vector3(0.6f, 1.8f, 0.6f);
            body.center = new Vector3(0, 0.9f, 0);
        }

        /// <summary>
        /// The tower's trigger zones, around the cabin (x 96.3..103.7, z 97..103 at y 10) on its
        /// balcony (x and z 95..105) and on the ground below. Those the nights switch on start off.
        /// </summary>
        static void TowerZones(WatchTowerManager tower, GameObject player, Phone phone, Vector3 up)
        {
            GameObject Off(OnTrigger zone) { zone.gameObject.SetActive(false); return zone.gameObject; }
            // Sizes and centres of the places the zones cover, upstairs at y 10..13 and on the ground at y 0..3.
            Vector3 cabin = up + new Vector3(0, 1.5f, 0), cabinSize = new Vector3(6.2f, 3, 5.2f);
            Vector3 south = up + new Vector3(0, 1.5f, -4.05f), stripSize = new Vector3(10, 3, 1.9f);
            Vector3 insideDoor = up + new Vector3(0, 1.5f, -2), insideDoorSize = new Vector3(3, 3, 1);
            Vector3 stairsFoot = new Vector3(96.5f, 1.5f, 91.5f), stairsFootSize = new Vector3(5, 3, 5);

            // Places on the balcony to walk to: its east and west sides, and the head of the stairs; below, their foot.
            Marker("EastBalcony", up + new Vector3(4.8f, 1.2f, 1));
            Marker("WestBalcony", up + new Vector3(-4.8f, 1.2f, -1));
            Marker("StairsHead", up + new Vector3(-4.2f, 1.2f, -4.2f));
            Marker("StairsFoot", new Vector3(96.5f, 0, 91.5f));
            // Walking in and out: the cabin, the four sides of the balcony, the ground; the phone has
            // a bar of signal in the cabin, two out on the balcony and none below.
            Zone("CabinInside", cabin, cabinSize, player, () => { tower.PlayerInside(); phone.PhoneSignal(1); });
            foreach (var (side, at, size) in new[] { ("South", south, stripSize), ("North", up + new Vector3(0, 1.5f, 4.05f), stripSize),
                ("East", up + new Vector3(4.4f, 1.5f, 0), new Vector3(1.2f, 3, 10)), ("West", up + new Vector3(-4.4f, 1.5f, 0), new Vector3(1.2f, 3, 10)) })
                Zone("Balcony" + side, at, size, player, () => { tower.PlayerOutside(); phone.PhoneSignal(2); });
            Zone("TowerGround", new Vector3(100, 1.5f, 95), new Vector3(40, 3, 40), player, () => { tower.PlayerDownstairs(); phone.PhoneSignal(0); });
            // The second night's pee spot at the balcony's edge, and back in at the door the wolf and the light.
            tower.peeTrigger = Off(Zone("PeeSpot", up + new Vector3(0, 1.5f, -4.4f), new Vector3(2, 3, 1.2f), player, tower.PeeTriggerEnter, tower.PeeTriggerExit));
            tower.WolfAndLightTrigger = Zone("WolfAndLightTrigger", insideDoor, insideDoorSize, player, tower.WolfSoundAndLight).gameObject;
            // The trail down to the lake, taken on the third night.
            Marker("LakeTrail", new Vector3(90, 0, 84));
            tower.laceyTrailTrigger = Off(Zone("LakeTrailTrigger", new Vector3(90, 1.5f, 84), new Vector3(6, 3, 6), player, tower.FadeToNextScene));
            // That night the other trails are blocked off; walking into one says it is the wrong way.
            Marker("EastTrail", new Vector3(114, 0, 86));
            tower.seq3TrailBlockers = Off(Zone("WrongTrailTrigger", new Vector3(114, 1.5f, 86), new Vector3(6, 3, 6), player, tower.Seq3WrongTrailSub));

            // The fifth night: up in the cabin the visitor starts his walk; out on the balcony a look
            // at him sets him on the player, as does one at the stairs' foot while he is on them.
            tower.seq5Triggers = new[]
            {
                Off(Zone("CultistWalkAroundTrigger", cabin, cabinSize, player, tower.TriggerCultistWalkAround, once: true)),
                Off(Zone("LookOutTrigger", south, stripSize, player, () => tower.JumpScareWhenLook(true), () => tower.JumpScareWhenLook(false))),
            };
            tower.seq5CultistDisableTrigger = Off(Zone("StairsFootTrigger", stairsFoot, stairsFootSize, player, () => tower.JumpScareDownStairs(true), () => tower.JumpScareDownStairs(false)));
            GameObject visitor = tower.cultist.gameObject;
            tower.seq5CultistGoneTrigger = Off(Zone("VisitorGoneTrigger", new Vector3(89, 1.5f, 93), new Vector3(2, 3, 2), visitor, tower.Seq5CultistGone));
            // Hunting, he forces the shut door as he comes to it.
            Zone("VisitorAtTheDoor", up + new Vector3(0, 1.5f, -3), new Vector3(2.4f, 3, 0.8f), visitor, tower.CultistOpenDoor);
            // The visitor's areas: A where he comes from and goes off to (the balcony's far corner,
            // the woods past the stairs' foot), B the east side, C the north and west sides, D the
            // south-east corner, E before the door, F the stairs.
            foreach (var (area, at, size) in new[] { (1, up + new Vector3(5.5f, 1.5f, 5.5f), new Vector3(5, 4, 5)), (1, new Vector3(90, 1.5f, 93.5f), new Vector3(6, 4, 5)), (2, up + new Vector3(4.6f, 1.5f, 0), new Vector3(2.2f, 4, 6)),
                (3, up + new Vector3(0, 1.5f, 4.2f), new Vector3(7, 4, 1.6f)), (3, up + new Vector3(-4.6f, 1.5f, 0.5f), new Vector3(1.6f, 4, 7)),
                (4, up + new Vector3(4, 1.5f, -4.2f), new Vector3(3, 4, 2.6f)), (5, up + new Vector3(-0.35f, 1.5f, -4.2f), new Vector3(5.7f, 4, 2.6f)),
                (6, new Vector3(95.6f, 6, 95.6f), new Vector3(2.4f, 13, 2.4f)) })
                Zone("VisitorArea" + area, at, size, visitor, () => tower.cultist.EnterArea(area));

            // The sixth night: the stranger by the wood store.
            tower.seq6Triggers = new[] { Off(Zone("WoodStoreTrigger", new Vector3(98, 1.5f, 94), new Vector3(6, 3, 6), player, () => tower.BadGuyConvoTrigger(true), () => tower.BadGuyConvoTrigger(false))) };
            // Until the food and the report are done, the head of the stairs turns the player back;
            // once Billy has called, going down to the stairs' foot and the wood store turns the ambience down.
            tower.seq6DownstairsBlocker = Off(Zone("Seq6StairsBlocker", up + new Vector3(-4, 1.5f, -4), new Vector3(2, 3, 2), player, tower.Seq6BlockerSub));
            tower.seq6TriggerAmbDown = Off(Zone("Seq6AmbienceDown", new Vector3(97, 1.5f, 93.5f), new Vector3(8, 3, 7), player, tower.AmbToNegative16));

            // The seventh night: out in the rain; up the stairs before the pee, the block and its
            // line; up once the power is back, on into the eighth night.
            tower.Seq7DrenchedSubTrigger = Off(Zone("DrenchedTrigger", south, stripSize, player, tower.Seq7DrenchedSub, once: true));
            tower.peeStairsTrigger = Off(Zone("PeeStairsTrigger", stairsFoot, stairsFootSize, player, tower.PeeStairsSub));
            tower.peeStairsBlock = Box("StairsBlock", new Vector3(95.5f, 1.5f, 93.5f), 1.5f);
            tower.peeStairsBlock.SetActive(false);
            tower.Seq7FadeOutTrigger = Off(Zone("Seq7FadeOutTrigger", south, stripSize, player, tower.Seq7FadeOut, once: true));

            // The eighth night: the other tower's light seen from the balcony, the camera mount at
            // the rail, Connor's word on the way out after the first call, the cultist noticed
            // after the photo.
            tower.seq8TriggerTurnOffConnorLight = Off(Zone("OtherTowerTrigger", south, stripSize, player, tower.TurnOffConnorLight, once: true));
            tower.seq8TriggerMount = Off(Zone("MountTrigger", up + new Vector3(0.5f, 1.5f, -4.05f), new Vector3(5, 3, 1.9f), player, () => tower.Seq8Mount(true), () => tower.Seq8Mount(false)));
            tower.seq8TriggerConnorStandUp = Off(Zone("ConnorStandUpTrigger", insideDoor, insideDoorSize, player, tower.Seq8StandUpConvoConnor, once: true));
            tower.seq8TriggerLookAtCultist = Off(Zone("LookAtCultistTrigger", south, stripSize, player, tower.Seq8CultistEnableAndLookAt, once: true));
            // Its areas, the same for the player and the cultist: A the north side, B the west side,
            // C the east side, D before the door, E by the stairs' top, F the cabin's front, I its
            // back by the stove, G the stairs' foot, H under the tower, J round the porta-potty, K the shed.
            GameObject intruder = tower.cultistSeq8.gameObject;
            var seq8 = new System.Collections.Generic.List<GameObject>();
            foreach (var (area, at, size) in new[] { (0, up + new Vector3(0, 1.5f, 4.1f), new Vector3(10, 4, 1.8f)), (1, up + new Vector3(-4.4f, 1.5f, 0), new Vector3(1.2f, 4, 6.2f)),
                (2, up + new Vector3(4.4f, 1.5f, 0), new Vector3(1.2f, 4, 6.2f)), (2, up + new Vector3(3.25f, 1.5f, -4.05f), new Vector3(3.5f, 4, 1.9f)),
                (3, up + new Vector3(0, 1.5f, -4.05f), new Vector3(3, 4, 1.9f)), (4, up + new Vector3(-3.25f, 1.5f, -4.05f), new Vector3(3.5f, 4, 1.9f)),
                (5, up + new Vector3(0, 1.5f, -1.25f), new Vector3(6.2f, 4, 3.5f)), (8, up + new Vector3(0, 1.5f, 1.75f), new Vector3(6.2f, 4, 2.5f)),
                (6, stairsFoot, stairsFootSize), (7, new Vector3(97, 1.5f, 100), new Vector3(4, 3, 6)), (9, new Vector3(92.75f, 1.5f, 95), new Vector3(4.5f, 3, 5)),
                (10, new Vector3(93.25f, 1.5f, 101), new Vector3(3.5f, 3, 6)) })
            {
                var zone = Zone("Seq8Area" + area, at, size, player, () => tower.EnterArea(area));
                Zone(zone.gameObject, intruder, () => tower.cultistSeq8.EnterArea(area));
                seq8.Add(Off(zone));
            }
            // Running from the cultist, he is heard on the grass at the stairs' foot; down the trail
            // the crowd steps out, further on it follows, and further still the night ends.
            tower.runningSoundTriggers = new[] { Zone("CultistOnTheGrass", stairsFoot, stairsFootSize, intruder, () => { tower.cultistSeq8.runningOnStairsAS.Stop(); tower.cultistSeq8.runningOnGrassAS.Play(); }).gameObject };
            // The stairs from foot to top, where his run up is heard on the steps; running at the
            // player, the heartbeat comes up at the stairs' top and the ambience goes; once he is down
            // at their foot, relief. Walking down to the stairs' foot, he bars the way up with the
            // player told to run, until he is off at the shed.
            Zone("CultistOnTheStairs", new Vector3(96.5f, 6, 93), new Vector3(5, 12, 8), intruder, tower.cultistSeq8.StartStairsFootsteps);
            tower.seq8TriggerCulsistRunningSounds = Off(Zone("CultistAtTheStairsTop", up + new Vector3(-4.4f, 1.5f, -4.4f), new Vector3(1.6f, 3, 1.6f), intruder, tower.HeartBeatAndNoAmb));
            tower.seq8TriggerCulsistDownstairsSounds = Off(Zone("CultistDownstairs", stairsFoot, stairsFootSize, intruder, tower.HeartBeatStopAndAmb));
            tower.seq8TriggerStopFromGoingUp = Off(Zone("Seq8StairsBlocker", stairsFoot, stairsFootSize, player, tower.Seq8RunSub));
            Zone("CultistAtTheShed", new Vector3(94, 1.5f, 101), new Vector3(3, 3, 3), intruder, tower.DisableStairBlocker);
            Marker("TrailBend", new Vector3(80, 0, 62));
            Marker("TrailDown", new Vector3(72, 0, 48));
            seq8.Add(Off(Zone("CrowdTrigger", new Vector3(80, 1.5f, 62), new Vector3(8, 3, 8), player, tower.CrowdJumpScare, once: true)));
            seq8.Add(Off(Zone("CrowdFollowTrigger", new Vector3(77, 1.5f, 57), new Vector3(8, 3, 6), player, tower.CrowdMoveToPlayer, once: true)));
            seq8.Add(Off(Zone("OutroTrigger", new Vector3(72, 1.5f, 48), new Vector3(8, 3, 8), player, tower.TriggerOutro, once: true)));
            tower.seq8Triggers = seq8.ToArray();
            // Inside the porta-potty.
            Zone("PottyInside", new Vector3(92, 1, 94.2f), new Vector3(1, 2, 1), player, tower.portaPotty.PlayerInsideEntered, tower.portaPotty.PlayerInsideExited);
        }

        /// <summary>
        /// The campers' camp by the lake, north of the trail's end: the burning fire, the lake's
        /// shore to fill the bucket at, the bucket, and the camper by his tent.
        /// </summary>
        static void Camping()
        {
            var gm = Core();
            gm.playerFP.transform.position = new Vector3(50, 0, 40);
            Make<TestingCampfire>("TestingCampfire");
            var camp = gm.campfireManager = Make<CampfireManager>("CampfireManager");
            var items = Hands(gm);
            camp.bearSpray = Make<BearSpray>("BearSpray", true, items.itemHere);
            camp.bearSpray.gameObject.tag = "Spray";
            camp.fireCollider = Box("Campfire", new Vector3(50, 0.4f, 50), 0.8f).GetComponent<BoxCollider>();
            camp.fireLight = new GameObject("CampfireLight");
            camp.fire = Make<ParticleSystem>("Flames", true, camp.fireCollider.transform);
            camp.smoke = Make<ParticleSystem>("Smoke", true, camp.fireCollider.transform);
            camp.smokeFireOut = Make<ParticleSystem>("SmokeFireOut", true, camp.fireCollider.transform);
            camp.waterColliderParent = new GameObject("LakeShore");
            Box("LakeWater", new Vector3(44, 0.2f, 50), 1f, camp.waterColliderParent.transform);
            var bucket = camp.waterPot = Make<WaterPot>("Bucket");
            bucket.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 0.3f;
            bucket.tag = "Bucket";
            bucket.transform.position = new Vector3(48, 0.3f, 46);
            bucket.water = new GameObject("BucketWater");
            bucket.water.transform.SetParent(bucket.transform, false);
            bucket.water.SetActive(false);
            var camper = Make<CultistCamp>("Camper");
            camper.transform.position = new Vector3(54, 0, 54);
            camper.waypoint1 = Marker("BehindTheTree", new Vector3(58, 0, 58));
            camper.lookAt = gm.playerFP.transform;
            // Coming near the camp, the player hears the camper whistle.
            Zone("CampTrigger", new Vector3(52, 1.5f, 52), new Vector3(16, 3, 16), gm.playerFP, camper.StartWhistling, once: true);
            gm.uIManager.campIntroText = Text("CampIntroText", "Camp_Intro").gameObject.AddComponent<SceneIntroText>();
        }

        /// <summary>
        /// A watchtower-style intro or outro: a title typed out, then story texts in a chain, the
        /// last of which marks the manager done.
        /// </summary>
        static IntroManagerWatchtower WatchtowerIntro(string name, string key, bool active)
        {
            var intro = Make<IntroManagerWatchtower>(name, active);
            intro.anyKeyText = Text(name + "AnyKey", key + "_AnyKey", false, intro.transform).gameObject;
            var title = Text(name + "Title", key + "_Title", true, intro.transform);
            title.maxVisibleCharacters = 0;
            intro.titleText = title.gameObject.AddComponent<TypewriterEffectWatchtower>();
            IntroSubChainWatchtower next = null;
            for (int i = 2; i >= 1; i--)
            {
                var text = Text(name + "Story" + i, key + "_Story" + i, true, intro.transform);
                text.enabled = false;
                var sub = text.gameObject.AddComponent<IntroSubChainWatchtower>();
                sub.introParent = intro;
                sub.storySubTexts = new GameObject[0];
                if (next != null) Set(sub, "nextText", next.gameObject);
                else UnityEngine.SceneManagement.Placeholders.LeaveEmpty(sub, "nextText");
                next = sub;
            }
            intro.firstSubText = next;
            return intro;
        }

        /// <summary>
        /// The trail's end at dawn: the player on the trail, the RV parked 40 m ahead, and the
        /// cultist behind; driving off shows the outro.
        /// </summary>
        static void TrailEnd()
        {
            var gm = Core();
            var rv = RV(gm);
            gm.playerDrive.SetActive(false);
            rv.transform.position = new Vector3(0, 0, 40);
            // At the trail's end the RV stands silent: its engine off, its radio quiet.
            rv.rvIdleAudioSource.playOnAwake = rv.radio.audioSource.playOnAwake = false;
            var end = gm.trailEndManager = Make<TrailEndManager>("TrailEndManager");
            var cultist = end.cultist = Make<CultistTrailEnd>("Cultist");
            cultist.trailEndManager = end;
            cultist.transform.position = new Vector3(0, 0, -30);
            // Halfway to the RV the cultist breaks into a run.
            Zone("ChaseTrigger", new Vector3(0, 1.5f, 15), new Vector3(30, 3, 2), gm.playerFP, end.StartChase, once: true);
            gm.uIManager.seq8OutroManager = WatchtowerIntro("Outro", "Outro", false);
        }

        /// <summary>The credits: the RV along its road, and the credit panels.</summary>
        static void Credits()
        {
            MainCamera();
            var credits = Make<EndCreditsManager>("EndCreditsManager");
            credits.speed = 10;
            credits.holdTime = 3;
            credits.pathCreator = Make<PathCreation.PathCreator>("Road");
            for (int i = 0; i < 3; i++) Marker("RoadPoint" + i, new Vector3(0, 0, i * 40), credits.pathCreator.transform);
            credits.creditPanels = new[] { Text("CreditsPanel1", "Credits_1").gameObject, Text("CreditsPanel2", "Credits_2").gameObject };
        }

        /// <summary>
        /// The computer's zombie game, loaded beside the tower: its player with the gun at the
        /// origin, the zombie that waves are cloned from (body and head), and where they rise.
        /// </summary>
        static void ZombieGame()
        {
            var game = Make<MinigameManager>("MinigameManager");
            var player = game.firstPersonController = Make<FirstPersonController>("ZombiePlayer");
            player.playerCamera = Make<Camera>("ZombieCamera", true, player.transform);
            player.playerCamera.transform.localPosition = new Vector3(0, 1.6f, 0);
            var gun = Make<Gun>("Gun", true, player.transform);
            gun.fpsCam = player.playerCamera;
            gun.range = 40;
            Make<GunParent>("GunModel", true, gun.transform).gun = gun;
            var zombie = game.zombiePrefab = Make<Zombie>("Zombie");
            zombie.gameObject.tag = "Zombie";
            var body = zombie.gameObject.AddComponent<BoxCollider>();
            body.size = new Vector3(0.6f, 1.5f, 0.6f);
            body.center = new Vector3(0, 0.75f, 0);
            var head = Box("Head", new Vector3(0, 1.75f, 0), 0.3f, zombie.transform);
            head.tag = "Zombie";
            game.spawnPoints = new[] { Marker("Grave1", new Vector3(0, 0, 18)), Marker("Grave2", new Vector3(6, 0, 18)), Marker("Grave3", new Vector3(-6, 0, 18)) };
            game.scoreText = Text("ScoreText", "0");
            game.menuPanel = Text("ZombieMenu", "Zombie_Menu").gameObject;
            game.gameOverPanel = Text("ZombieGameOver", "Zombie_GameOver", false).gameObject;
        }
    }
}
