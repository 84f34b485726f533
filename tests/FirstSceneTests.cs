/*
 * These tests play the "First Scene" through host input lines and check both the scene's component
 * state and the lines the player printed. AtDiner starts the scene in test mode and waits out the
 * fade-in. Inside, Ordered, Peed, Served and Paid each take a Game, append steps and return the
 * same Game, so they chain in story order: Served runs Ordered and then Peed, and Paid runs
 * Served. The static properties look up their component again on each access, so they always see
 * the current scene. Every test disposes its Game, which asserts that the engine logged no errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The RV and the diner in "First Scene".</summary>
    public class FirstSceneTests
    {
        /// <summary>
        /// FindObjectOfType with true also finds inactive objects, so these return a component even
        /// while its GameObject is disabled.
        /// </summary>
        static RVController RV => Game.One<RVController>();
        static DinerManager Diner => Game.One<DinerManager>();
        static Waitress Waitress => Game.One<Waitress>();
        static FoodTray Tray => Game.One<FoodTray>();

        /// <summary>The scene's developer start outside the diner, the RV parked.</summary>
        static Game AtDiner()
        {
            // The constructor points persistentDataPath at a fresh temp folder and starts the
            // scene.
            var game = new Game("First Scene");
            // This runs after the constructor, which starts the scene, so the lookup finds that
            // scene's instance.
            Game.One<TestingFirstScene>().inTestMode = true;
            // The scene's fade-in holds clicks for its first two seconds.
            return game.Do("wait 2.5");
        }

        /// <summary>
        /// This expects a Game already standing outside the diner, as AtDiner leaves it. The 11
        /// second wait covers the walk in and the waitress's greeting, which the door test then
        /// checks.
        /// </summary>
        static Game Inside(Game game) => game.Do("move DinerDoor", "click DinerDoor", "wait 11");

        /// <summary>Sits, orders a burger and a soda, and gets up again.</summary>
        static Game Ordered(Game game) => Inside(game).Do("move BoothSeat", "click BoothSeat", "wait 8", "option 1", "wait 1.5", "option 1", "wait 3");

        /// <summary>
        /// This expects the order to have been taken. Before the waitress greets, the washroom door
        /// does not open. Space comes first, then the walk into the washroom and the use of the
        /// toilet.
        /// </summary>
        static Game Peed(Game game) => game.Do("key Space", "wait 3", "move WashroomDoor", "click WashroomDoor", "wait 1",
            "move Toilet", "click Toilet", "wait 6");

        /// <summary>
        /// The 11 seconds at the booth match the food test, which waits 6 and then 5 before the
        /// tray shows.
        /// </summary>
        static Game Served(Game game) => Peed(Ordered(game)).Do("move BoothSeat", "click BoothSeat", "wait 11");

        /// <summary>
        /// The waits after each bite match the food test: 16 after the soda is its 4 plus 12. Both
        /// options here are 1, whereas the food test picks 1 and then 2.
        /// </summary>
        static Game Paid(Game game) => Served(game).Do("click burger", "wait 5", "click fries", "wait 4", "click soda", "wait 16",
            "option 1", "wait 12", "option 1", "wait 10");

        [Fact]
        public void Driving_moves_steers_and_stops_the_RV_and_space_gets_up()
        {
            using var game = new Game("First Scene");
            Assert.True(game.Printed("[audio] rvIdleAudioSource: rvIdleAudioSource") && game.Printed("[audio] Radio: radioSong0"));
            // Turning with the mouse at full axis for 0.5 s is checked against a range of yaw
            // rather than an exact angle.
            game.Do("wait 2.5", "axis Mouse X 1", "wait 0.5", "axis Mouse X 0");
            Assert.InRange(GameManager.instance.playerDrive.transform.localEulerAngles.y, 5f, 55f);
            // "hold W 4" keeps W down for four seconds of play.
            game.Do("hold W 4");
            Assert.Equal(RVController.RVState.DrivingRV, RV.rvState);
            Assert.True(RV.transform.position.z > 20);
            Assert.True(RV.avgRPM > 100);
            Assert.InRange(RV.needleSpeed.eulerAngles.z, 180f, 359f);
            Assert.True(game.Printed("[audio] rvAccelerateAudioSource: rvAccelerateAudioSource"));
            game.Do("axis Horizontal 1", "wait 2", "axis Horizontal 0");
            Assert.InRange(RV.transform.eulerAngles.y, 5f, 90f);
            // With W released, the RV is expected to come to a stop within 10 seconds and prompt
            // the player to get up.
            game.Do("wait 10");
            Assert.Equal(RVController.RVState.StoppedRV, RV.rvState);
            Assert.True(game.Printed("[text] ControlsText: GetUp"));
            // Space swaps the driving rig for the first-person one, and the asserts check that
            // exactly one of them is active.
            game.Do("key Space", "wait 2.5");
            Assert.Equal(RVController.RVState.GotUp, RV.rvState);
            Assert.True(GameManager.instance.playerFP.activeSelf);
            Assert.False(GameManager.instance.playerDrive.activeSelf);
        }

        [Fact]
        public void In_the_RV_the_door_radio_seat_and_horn_answer_clicks()
        {
            using var game = new Game("First Scene");
            // This drives for a second, waits for the stop and gets up, as the driving test does.
            game.Do("wait 2.5", "hold W 1", "wait 8", "key Space", "wait 2.5");
            game.Do("click RVDoor", "wait 1.2");
            Assert.True(RV.isDoorOpen);
            game.Do("move RVWashroomDoor", "click RVWashroomDoor");
            Assert.True(RV.isBathroomDoorOpen);
            // The radio's state is recorded first, so the check holds whichever way the radio
            // starts.
            bool radioWasStopped = RV.radio.isStopped;
            game.Do("move Radio", "click Radio");
            Assert.NotEqual(radioWasStopped, RV.radio.isStopped);
            // The seat is refused while the door is open.
            game.Do("move DriverSeat", "click DriverSeat", "wait 3");
            // A prefix match lets the subtitle line carry more after its key.
            Assert.Contains(game.Player.Lines, l => l.StartsWith("[text] SubtitleText: doorOpen"));
            Assert.False(GameManager.instance.playerDrive.activeSelf);
            // Clicking RVDoor again from inside shuts it, after which the driver's seat is
            // accepted.
            game.Do("move RVInside", "click RVDoor", "wait 1.5", "move DriverSeat", "click DriverSeat", "wait 3");
            Assert.False(RV.isDoorOpen);
            Assert.True(GameManager.instance.playerDrive.activeSelf);
            Assert.Equal(RVController.RVState.StoppedRV, RV.rvState);
            game.Do("click Horn");
            Assert.True(game.Printed("[audio] HornAudioSource: HornAudioSource"));
        }

        [Fact]
        public void Driving_north_streams_the_town_turns_to_the_sign_slows_by_the_diner_and_warns_past_it()
        {
            using var game = new Game("First Scene");
            var town = Game.One<OptimizationFirstScene>();
            Assert.False(town.batch1.activeSelf);
            // After 10 s of W, the nearer batches are on and batch4 is still off.
            game.Do("wait 2.5", "hold W 10");
            Assert.True(town.roseburg.activeSelf && town.batch1.activeSelf);
            Assert.False(town.batch4.activeSelf);
            // The horn's zone on the road sounds for the RV.
            Assert.True(game.Printed("[audio] AS: AS"));
            game.Do("hold W 4");
            Assert.True(game.Printed("[text] SubtitleText: GetFood"));
            Assert.True(GameManager.instance.driveCamera.fieldOfView < 50);
            game.Do("hold W 6");
            // After 20 s of W in all, the RV is close to its destination and slowing, and batch4
            // has been turned on.
            Assert.True(RV.isCloseToDestination && RV.rvSlowDown);
            Assert.True(town.batch4.activeSelf);
            // Driving on past the diner prints both the missed-diner and the grab-food subtitles.
            game.Do("hold W 10", "wait 21");
            Assert.True(game.Printed("[text] SubtitleText: MissedDiner"));
            Assert.True(game.Printed("[text] SubtitleText: GrabFood"));
            // On past the stretch and the trail's zone: the trail is not reached before the meal is paid.
            game.Do("hold W 30");
            Assert.False(RV.isCloseToDestination || RV.rvSlowDown);
            Assert.Equal("First Scene", game.Scene);
        }

        [Fact]
        public void Diner_door_lets_the_player_in_to_the_waitress_greeting_and_out()
        {
            using var game = Inside(AtDiner());
            Assert.Equal(DinerManager.DinerState.PlayerInside, Diner.dinerState);
            Assert.True(game.Printed("[line] Waitress: Evening. Sit anywhere you like, I'll be right with you."));
            Assert.True(Diner.waitressIntroDone);
            // Her footsteps start once a walk, not again every frame.
            Assert.InRange(game.Player.Lines.Count(l => l.StartsWith("[audio] WaitressFootsteps")), 1, 10);
            game.Do("move DinerDoor", "click DinerDoor", "wait 3");
            Assert.Equal(DinerManager.DinerState.PlayerOutside, Diner.dinerState);
            // Leaving places the player at the fixed spot outside the door.
            Assert.Equal(new Vector3(20, 0, 198), GameManager.instance.playerFP.transform.position);
        }

        [Fact]
        public void Jukebox_skips_to_the_next_song_and_traffic_passes()
        {
            using var game = Inside(AtDiner());
            game.Do("move JukeBox", "click JukeBox", "wait 2.2");
            Assert.True(game.Printed("[audio] jukeboxClick: dinerSongChange"));
            Assert.True(game.Printed("[audio] JukeBox: song1"));
            // Traffic passes once the player has been out in the street.
            Assert.Contains(Engine.objects, g => g.name == "Traffic" && g.activeSelf);
        }

        [Fact]
        public void Booth_order_goes_through_dialogue_options_to_the_kitchen()
        {
            using var game = Ordered(AtDiner());
            // Option 1 in each of the two dialogue steps gives 1 for the food order and 1 for the
            // drink order.
            Assert.Equal(1f, Diner.foodOrder);
            Assert.Equal(1f, Diner.drinkOrder);
            Assert.True(Diner.waitressOrderTaken);
            game.Do("wait 2");
            Assert.True(game.Printed("[text] SubtitleText: HabitPee"));
            // Two seconds on, she may still be walking to the kitchen or already waiting, so
            // either state passes.
            Assert.Contains(Waitress.state, new[] { Waitress.State.GoToKitchen, Waitress.State.Waiting });
        }

        [Fact]
        public void Asking_for_a_minute_brings_the_waitress_back_later()
        {
            using var game = Inside(AtDiner());
            // Option 4 leaves the order untaken and sends her back to wandering.
            game.Do("move BoothSeat", "click BoothSeat", "wait 8", "option 4", "wait 3");
            Assert.False(Diner.waitressOrderTaken);
            Assert.Equal(Waitress.State.RandomWalking, Waitress.state);
            game.Do("wait 14");
            // Her question is asked once at the booth and again on her return 14 s later, so
            // exactly two copies are expected.
            Assert.Equal(2, game.Player.Lines.Count(l => l == "[line] Waitress: What can I get you?"));
        }

        [Fact]
        public void Seats_and_washroom_stay_shut_before_the_waitress_greets()
        {
            using var game = AtDiner();
            // The wait of 2.6 s, against Inside's 11, stops before the greeting, so the booth seat
            // object is still inactive.
            game.Do("move DinerDoor", "click DinerDoor", "wait 2.6");
            Assert.False(Game.Named("BoothSeat").activeSelf);
            game.Do("move WashroomDoor", "click WashroomDoor", "wait 0.6");
            Assert.False(Diner.washroomDoorOpen);
        }

        [Fact]
        public void Washroom_pee_sets_the_flag_once_and_the_sink_and_dryer_run()
        {
            using var game = Peed(Ordered(AtDiner()));
            Assert.True(Diner.playerPeed);
            Assert.False(Diner.canPlayerPee);
            Assert.True(game.Printed("[audio] peeAS: peeAS"));
            // A second click on the toilet after peeing only prints the done line.
            game.Do("click Toilet");
            Assert.True(game.Printed("[text] SubtitleText: IWasDoneWithIt"));
            game.Do("wait 4", "move Sink", "click Sink", "wait 1.2");
            Assert.True(game.Printed("[audio] Sink: Sink"));
            // While the sink runs, the first-person controller is disabled.
            Assert.False(GameManager.instance.firstPersonController.enabled);
            game.Do("wait 6", "move HandDryer", "click HandDryer");
            Assert.True(game.Printed("[audio] HandDryer: HandDryer"));
            // "call" runs the manager's method by name through the host. The assert checks its
            // effect on the door's collider.
            game.Do("call DinerManager.DisableWashroomCollider");
            Assert.False(Game.Named("WashroomDoor").GetComponent<BoxCollider>().enabled);
        }

        [Fact]
        public void Food_comes_once_peed_and_eating_everything_brings_the_bill()
        {
            // Waiting 6 s rather than Served's 11 catches the waitress in the middle of serving.
            using var game = Peed(Ordered(AtDiner())).Do("move BoothSeat", "click BoothSeat", "wait 6");
            // Setting the food down, she holds her serving pose.
            Assert.Equal(1, Waitress.GetComponent<Animator>().GetInteger("State"));
            game.Do("wait 5");
            Assert.True(Diner.playerLockedToSeat);
            Assert.True(Tray.orderTray.activeSelf && Tray.burger.activeSelf && Tray.soda.activeSelf);
            // Only the ordered items show, so the sandwich stays off.
            Assert.False(Tray.sandwich.activeSelf);
            game.Do("click burger", "wait 5", "click fries", "wait 4", "click soda", "wait 4");
            Assert.True(Tray.mainEaten && Tray.sideEaten && Tray.drinkDrunk);
            Assert.True(game.Printed("[audio] notifAS: notifClip"));
            game.Do("wait 12");
            Assert.True(Diner.badGuyGoingToWashroom);
            Assert.True(game.Printed("[audio] StrangerFootsteps: StrangerFootsteps"));
            // After the bill, option 1 and then option 2 end the meal. The stranger's object is
            // then inactive.
            game.Do("option 1", "wait 12", "option 2", "wait 10");
            Assert.True(game.Printed("[line] Waitress: Here you go."));
            Assert.True(Diner.dinerDone);
            Assert.False(Diner.playerLockedToSeat);
            Assert.False(Diner.badGuy.gameObject.activeSelf);
        }

        [Fact]
        public void Guests_and_the_stranger_talk_when_clicked()
        {
            using var game = Inside(AtDiner());
            // Talking with a guest through option 1 earns the achievement and ends the
            // conversation.
            game.Do("move Guest2", "click Guest2", "wait 2.5", "option 1", "wait 3");
            Assert.True(game.Printed("[line] Guest: Rather you than me."));
            Assert.True(game.Printed("[achievement] TALKATIVE"));
            Assert.False(GameManager.instance.isConversing);
            // The stranger gives no options: his line comes within 5 s and the stared subtitle 3 s
            // later.
            game.Do("move Stranger", "click Stranger", "wait 5");
            Assert.True(game.Printed("[line] Stranger: ..."));
            game.Do("wait 3");
            Assert.True(game.Printed("[text] SubtitleText: HeStared"));
            Assert.False(GameManager.instance.isConversing);
        }

        [Fact]
        public void Diner_items_are_picked_up_and_thrown()
        {
            using var game = Inside(AtDiner());
            var hands = Game.One<ItemPickUpDiner>();
            game.Do("move Napkin", "click Napkin");
            Assert.True(hands.inHand);
            Assert.Equal(ItemPickUpDiner.CurrentItemType.Napkin, hands.currentItemType);
            // A click on another item while the napkin is held leaves the napkin in hand.
            game.Do("click Salt");
            Assert.Equal("Napkin", hands.currentItem.name);
            // G throws the held item, and the thrown item no longer has a parent.
            game.Do("key G", "wait 1");
            Assert.False(hands.inHand);
            Assert.Null(Game.Named("Napkin").transform.parent);
            game.Do("move Ketchup", "click Ketchup");
            Assert.Equal(ItemPickUpDiner.CurrentItemType.Ketchup, hands.currentItemType);
        }

        [Fact]
        public void Leaving_after_paying_drives_on_to_the_trail()
        {
            using var game = Paid(AtDiner());
            // This follows Paid: the player gets up, leaves the diner and tries the RV's washroom
            // door from inside.
            game.Do("key Space", "wait 3", "move DinerDoor", "click DinerDoor", "wait 3", "move RVInside", "click RVWashroomDoor");
            // The stranger got into the RV, hid in its washroom and jammed that door.
            Assert.True(RV.isDoorOpen);
            Assert.True(game.Printed("[text] SubtitleText: DoorJammed"));
            Assert.False(RV.isBathroomDoorOpen);
            // Twenty seconds of W still leave the player in the First Scene. Twelve more and a
            // short wait, 32 s of W in all, load Trail Start.
            game.Do("click RVDoor", "wait 1.5", "move DriverSeat", "click DriverSeat", "wait 4", "hold W 20");
            Assert.Equal("First Scene", game.Scene);
            game.Do("hold W 12", "wait 1.2");
            Assert.Equal("Trail Start", game.Scene);
        }

        [Fact]
        public void Walking_sprints_crouches_and_zooms()
        {
            using var game = Inside(AtDiner());
            var walker = GameManager.instance.firstPersonController;
            var start = walker.transform.position;
            game.Do("hold W 1");
            float walked = Vector3.Distance(start, walker.transform.position);
            // One second of walking covers 1.5 to 2.5 units.
            Assert.InRange(walked, 1.5f, 2.5f);
            start = walker.transform.position;
            // After a short shift tap, shift is pressed directly through Input so that it stays
            // down during the next W hold. It is released before the comparison.
            game.Do("hold LeftShift 0.1");
            Input.Press(KeyCode.LeftShift);
            game.Do("hold W 1");
            Input.Release(KeyCode.LeftShift);
            // Sprinting must beat 1.5 times the walk, so a 2.0 unit walk needs more than 3.0
            // units.
            Assert.True(Vector3.Distance(start, walker.transform.position) > walked * 1.5f);
            game.Do("key LeftControl");
            // Left Control crouches, bringing the CharacterController's height to crouchHeight.
            Assert.Equal(walker.crouchHeight, walker.GetComponent<CharacterController>().height);
            // Holding the right mouse button for a second zooms the view below 40.
            game.Do("hold Mouse1 1");
            Assert.True(GameManager.instance.fpCamera.fieldOfView < 40);
            // With zooming switched off, the same hold after a 2 s wait leaves the field of view
            // above 55.
            walker.canZoomIn = false;
            game.Do("wait 2", "hold Mouse1 1");
            Assert.True(GameManager.instance.fpCamera.fieldOfView > 55);
            float yaw = walker.transform.eulerAngles.y;
            game.Do("axis Mouse X 2", "wait 0.2", "axis Mouse X 0");
            // Mouse X input turns the walker's yaw away from its recorded value.
            Assert.NotEqual(yaw, walker.transform.eulerAngles.y);
        }
    }
}
