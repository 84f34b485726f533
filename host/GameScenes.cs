using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Yarn.Unity;

namespace Host
{
    /// <summary>The scenes the story is played in.</summary>
    public static partial class Scenes
    {
        static Scenes()
        {
            Table["First Scene"] = FirstScene;
            Table["Trail Start"] = TrailStart;
            Table["Watchtower"] = Watchtower;
            Table["Camping"] = Camping;
            Table["Trail End"] = TrailEnd;
            Table["Credits Scene"] = Credits;
            Table["Zombie Game"] = ZombieGame;
        }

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
            for (int t = 0; t < 2; t++)
            {
                var thread = new NotifSystem.Thread { contact = "Contact" + t, messages = new GameObject[3] };
                for (int m = 0; m < 3; m++) thread.messages[m] = Text($"Message{t}_{m}", $"Message{t}_{m}", false).gameObject;
                gm.notifSystem.list.Add(thread);
            }
            gm.phone = Make<Phone>("Phone");
            var runner = ui.dialogueRunner = Make<DialogueRunner>("DialogueRunner");
            runner.gameObject.AddComponent<InMemoryVariableStorage>();
            gm.volume = Make<PostProcessVolume>("PostProcessVolume");

            var player = gm.firstPersonController = Make<FirstPersonController>("PlayerFP");
            player.gameObject.tag = "Player";
            var fpCamera = gm.fpCamera = player.playerCamera = Make<Camera>("FPCamera", true, player.transform);
            fpCamera.gameObject.tag = "MainCamera";
            fpCamera.transform.localPosition = new Vector3(0, 1.6f, 0);
            gm.playerFP = player.gameObject;
            return gm;
        }

        /// <summary>The RV, its driving seat and camera, and its door, horn and crash triggers.</summary>
        static RVController RV(GameManager gm)
        {
            var rv = gm.rVController = Make<RVController>("RV");
            rv.gameObject.AddComponent<Rigidbody>();
            var seat = Seat("PlayerDrive", "DriveCamera", rv.transform);
            gm.playerDrive = seat.gameObject;
            rv.fov = seat;
            rv.drivingCam = seat.GetComponent<DrivingCam>();
            var driveCamera = gm.driveCamera = seat.thisCam;
            driveCamera.gameObject.tag = "MainCamera";
            Make<CheckPlayerInRV>("CheckPlayerInRV", true, rv.transform).gameObject.AddComponent<BoxCollider>().isTrigger = true;
            Make<HornTrigger>("HornTrigger", true, rv.transform);
            Make<RVCollisionCheck>("RVCollisionCheck", true, rv.transform);
            Make<Radio>("Radio", true, rv.transform);
            return rv;
        }

        /// <summary>A seat's view: the mouse-look rig with its zoom, and the camera as its first child.</summary>
        static FovZoom Seat(string name, string cameraName, Transform parent)
        {
            var zoom = Make<FovZoom>(name, true, parent);
            zoom.gameObject.AddComponent<DrivingCam>();
            zoom.thisCam = Make<Camera>(cameraName, true, zoom.transform);
            return zoom;
        }

        static void FirstScene()
        {
            var gm = Core();
            RV(gm);
            var optimization = Make<OptimizationFirstScene>("OptimizationFirstScene");
            optimization.gameObject.AddComponent<TestingFirstScene>();
            var diner = gm.dinerManager = Make<DinerManager>("DinerManager");
            diner.waitress = Make<Waitress>("Waitress");
            var booth = Make<DinerBooth>("Booth");
            booth.foodTray = booth.gameObject.AddComponent<FoodTray>();
            booth.fovFood = booth.gameObject.AddComponent<FovFood>();
            booth.fovZoom = booth.fovFood.fovZoom = Seat("BoothSeat", "BoothCamera", booth.transform);
            booth.movingCam = booth.fovZoom.GetComponent<DrivingCam>();
            booth.fovZoom.thisCam.enabled = false;
            diner.dinerNPCs = new[] { Make<DinerNPC>("Guest1"), Make<DinerNPC>("Guest2") };
            diner.badGuy = Make<BadGuyDiner>("Stranger");
            diner.peeTrigger = Make<PeeTrigger>("DinerPeeTrigger");
            Make<DinerSink>("DinerSink");
            Make<JukeBox>("JukeBox");
            Make<DinerTrafficManager>("DinerTrafficManager");
            Make<ItemPickUpDiner>("ItemPickUpDiner");
        }

        static void TrailStart()
        {
            var gm = Core();
            RV(gm);
            Make<TestingStartTrail>("TestingStartTrail");
            var trail = gm.trailStartManager = Make<TrailStartManager>("TrailStartManager");
            trail.parkRanger = Make<ParkRangerTrailStart>("ParkRanger");
            trail.badGuy = Make<BagGuyTrailStart>("Stranger");
            var items = gm.itemPickUp = Make<ItemPickUp>("ItemPickUp", true, gm.playerFP.transform);
            items.initialFlashLightInHand = Make<FlashLight>("FlashlightInHand", false, items.transform).gameObject;
            gm.uIManager.trailIntroText = Text("TrailIntroText", "Trail_Intro").gameObject.AddComponent<SceneIntroText>();
        }

        static void Watchtower()
        {
            var gm = Core();
            Make<TestingWatchTower>("TestingWatchTower");
            var tower = gm.watchTowerManager = Make<WatchTowerManager>("WatchTowerManager");
            var items = gm.itemPickUp = Make<ItemPickUp>("ItemPickUp", true, gm.playerFP.transform);
            foreach (var type in new[] { typeof(FlashLight), typeof(Binoculars), typeof(Compass), typeof(BearSpray), typeof(Gas), typeof(Matchbox),
                typeof(Anemometer), typeof(Mug), typeof(Casserole) })
                Make<Component>(type.Name).gameObject.AddComponent(type);
            Make<ComputerManager>("ComputerManager");
            Make<ConsoleManager>("ConsoleManager");
            Make<VideoController>("VideoController");
            Make<Radio>("Radio");
            Make<RadioVoiceOver>("RadioVoiceOver");
            Make<dialogueSFX>("dialogueSFX");
            Make<PictureMode>("PictureMode");
            Make<PortaPotty>("PortaPotty");
            tower.towerSunBlinds = new[] { Make<TowerSunBlind>("Blind1"), Make<TowerSunBlind>("Blind2") };
            tower.peeTri = Make<PeeTrigger>("TowerPeeTrigger");
            gm.uIManager.interactableObjectUI = Make<InteractableObjectUI>("InteractableObjectUI");
            gm.uIManager.consumeSlider = Make<ConsumeSlider>("ConsumeSlider");
            gm.cameraShake = Make<CameraShake>("CameraShake", false, gm.fpCamera.transform);
            gm.uIManager.introText = Text("IntroText", "Seq1_Intro").gameObject.AddComponent<SceneIntroText>();
        }

        static void Camping()
        {
            var gm = Core();
            Make<TestingCampfire>("TestingCampfire");
            var camp = gm.campfireManager = Make<CampfireManager>("CampfireManager");
            gm.itemPickUp = Make<ItemPickUp>("ItemPickUp", true, gm.playerFP.transform);
            camp.waterPot = Make<WaterPot>("Bucket");
            camp.bearSpray = Make<BearSpray>("BearSpray");
            Make<CultistCamp>("Camper");
            gm.uIManager.campIntroText = Text("CampIntroText", "Camp_Intro").gameObject.AddComponent<SceneIntroText>();
        }

        static void TrailEnd()
        {
            var gm = Core();
            var rv = RV(gm);
            rv.transform.position = new Vector3(0, 0, 40);
            var end = gm.trailEndManager = Make<TrailEndManager>("TrailEndManager");
            var cultist = end.cultist = Make<CultistTrailEnd>("Cultist");
            cultist.trailEndManager = end;
            cultist.transform.position = new Vector3(0, 0, -30);
        }

        static void Credits()
        {
            MainCamera();
            Make<EndCreditsManager>("EndCreditsManager");
        }

        static void ZombieGame()
        {
            var game = Make<MinigameManager>("MinigameManager");
            var player = game.firstPersonController = Make<FirstPersonController>("ZombiePlayer");
            player.playerCamera = Make<Camera>("ZombieCamera", true, player.transform);
            var gun = Make<Gun>("Gun", true, player.transform);
            gun.fpsCam = player.playerCamera;
            Make<GunParent>("GunModel", true, gun.transform).gun = gun;
            game.zombiePrefab = Make<Zombie>("Zombie");
            game.zombiePrefab.transform.position = new Vector3(0, 0, 20);
        }
    }
}
