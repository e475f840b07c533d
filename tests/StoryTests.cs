/*
 * Walks the stories from the defaults the first run saves through their tutorials, goals, timers
 * and endings. Tests often set LevelManager's goal counters near a goal, deliver the last hit or
 * trigger with Hit and Touch as the host's physics would, then use the base class's win or fail
 * checks, which time the fade to scene 5 or 6.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The first run, a story's start, its goals, countdown, breaking, hunting, picking up, its end.
public class StoryTests : Play
{
    [Fact]
    public void FirstRunSavesTheDefaultsOnceAndKeepsOneGlobalObject()
    {
        // The base constructor ran Scenes.Start on an empty PlayerPrefs file, so these are
        // first-run values: story 1 unlocked and the others checked locked, a player index and
        // time limit per story, and keys for the carried items. A second Scenes.Start keeps an
        // unlocked story 2 unlocked.
        Assert.Equal((0, 1, 1), (PlayerPrefs.GetInt("Story1Locked"), PlayerPrefs.GetInt("Story2Locked"), PlayerPrefs.GetInt("Story10Locked")));
        Assert.Equal((0, 2, 1), (PlayerPrefs.GetInt("Story1Player"), PlayerPrefs.GetInt("Story3Player"), PlayerPrefs.GetInt("Story10Player")));
        Assert.Equal((200f, 300f), (PlayerPrefs.GetFloat("Story2Time"), PlayerPrefs.GetFloat("Story10Time")));
        Assert.True(PlayerPrefs.HasKey("Goat") && PlayerPrefs.HasKey("Wood") && PlayerPrefs.HasKey("Medicine"));
        AssertOnlyTheFirstIsKept<GlobalGameObject>("GlobalGameObject");

        PlayerPrefs.SetInt("Story2Locked", 0);
        Scenes.Start();
        Assert.Equal(0, PlayerPrefs.GetInt("Story2Locked"));
    }

    [Fact]
    public void AStoryStartsAfterItsTutorial()
    {
        // Story 2 is loaded directly to watch its tutorial: at 1.8 s the second tutorial page and
        // background show, the player is still hidden and one interstitial is logged.
        PlayerPrefs.SetInt("StorySelected", 1);
        SceneManager.LoadScene(3);
        Engine.Run(1.8f);
        LevelManager level = Level;
        Transform player = level.Players[1];
        Assert.True(level.TutorialPanel.transform.GetChild(1).gameObject.activeSelf);
        Assert.Same(level.TutotialPanelBackgroundImage[1], level.TutorialPanel.GetComponent<Image>().sprite);
        Assert.False(player.gameObject.activeSelf);
        Assert.Equal(1, Logged("interstitial"));

        // By 2 s the tutorial is gone and the story is set up: its container, Players[1] at its
        // spawn point and yaw, the follow camera at height 1 and distance 2.5, the minimap, goals
        // of 3 rocks and 4 wood, the 200 s timer from Story2Time, and song 1.
        Engine.Run(0.2f);
        Assert.False(level.TutorialPanel.activeSelf);
        Assert.True(level.StoryContainer.GetChild(1).gameObject.activeSelf);
        Assert.True(player.gameObject.activeSelf);
        Assert.Equal(level.PlayerSpawnPoint[1].transform.position, player.position);
        Assert.Equal(level.PlayerYAngle[1], player.eulerAngles.y);
        SmoothFollow follow = Find("Main Camera").GetComponent<SmoothFollow>();
        Assert.Same(player.FindChild("GameObject"), follow.target);
        Assert.Equal((1f, 2.5f), (follow.height, follow.distance));
        Assert.Same(player.gameObject, Find("MiniMap").GetComponent<bl_MiniMap>().m_Target);
        Assert.True(level.LevelofCollection && level.Timer);
        Assert.Equal((3, 4), (level.RockRequired, level.WoodRequired));
        Assert.InRange(level.TimeFloat, 199.5f, 200);
        Assert.Equal(1, Find("MusicManager").GetComponent<MusicManager>().currentSong);
    }

    [Fact]
    public void TheGoalPanelShowsTheGoalsThatAreOn()
    {
        StartStory(2);
        LevelManager level = Level;
        // Story 2 shows only the collection panel, each line as achieved / required, here 2 of 3
        // rocks and none of 4 wood.
        level.RockAchieved = 2;
        Engine.Frame();
        Assert.True(level.CollectionContainer.activeSelf);
        Assert.Equal(("2 / 3", "0 / 4"), (level.CollectionRockDetail.text, level.CollectionWoodDetail.text));
        Assert.False(level.HuntedContainer.activeSelf || level.MedicineContainer.activeSelf);
    }

    [Fact]
    public void TheCountdownRunsInSecondsHoldsWhilePausedAndStopsAtZeroFailingTheMission()
    {
        StartStory(4);
        LevelManager level = Level;
        Assert.True(level.TimeContainer.activeSelf);
        Assert.Equal("120 sec", level.timerText.text);
        float left = level.TimeFloat;
        // Story 4 counts down from 120: thirty frames of 1/30 s take one second off TimeFloat, and
        // a paused second takes nothing. From 0.01 s left one frame reaches zero, shows 0 sec,
        // clears Timer and fails the mission.
        for (int i = 0; i < 30; i++)
            Engine.Frame(1f / 30);
        Assert.Equal(left - 1, level.TimeFloat, 3);
        UI.PauseButtonPressed();
        float held = level.TimeFloat;
        Engine.Run(1);
        Assert.Equal(held, level.TimeFloat);

        UI.ResumeButtonPressed();
        level.TimeFloat = 0.01f;
        Engine.Frame();
        Assert.Equal("0 sec", level.timerText.text);
        Assert.False(level.Timer);
        AssertTheMissionFails();
    }

    [Fact]
    public void ToolsBreakTreesRocksAndCratesAndTheCollectionCompletesStory2()
    {
        PlayerMovementControl player = StartStory(2);
        LevelManager level = Level;
        // Wood is one short of 4 and rock one short of 3. The shovel fells the tree: wood counts
        // in the level and in saved PlayerPrefs, mesh and collider turn off, a BrokenTree copy is
        // put under it and CrushImpact plays. A hammered crate loses its minimap icon without
        // ending the story.
        level.WoodAchieved = 3;
        level.RockAchieved = 2;
        GameObject tree = Find("Tree"), crate = Find("WoodenCrate");
        GameObject icon = crate.GetComponent<bl_MiniMapItem>().cacheItem;
        Hit(tree, Shovel(player));
        Assert.Equal((4, 1), (level.WoodAchieved, PlayerPrefs.GetInt("Wood")));
        Assert.False(tree.GetComponent<MeshRenderer>().enabled || tree.GetComponent<BoxCollider>().enabled);
        Assert.Equal("BrokenTree(Clone)", tree.transform.GetChild(0).name);
        Assert.Equal("CrushImpact", tree.GetComponent<AudioSource>().clip.name);
        Hit(crate, Hammer(player));
        Engine.Frame();
        Assert.False(icon);
        Assert.Equal(3, SceneManager.loadedScene);

        // The last rock completes the goal. With 0.5 s left the timer runs out during the win's
        // wait, yet scene 5 still loads, so the win is not turned into a failure.
        level.TimeFloat = 0.5f;
        Hit(Find("Rock"), Hammer(player));
        Assert.Equal((3, 1), (level.RockAchieved, PlayerPrefs.GetInt("Rock")));
        AssertTheStoryIsWon();
    }

    [Fact]
    public void TheWrongToolShowsAPopupAndBreaksNothing()
    {
        PlayerMovementControl player = StartStory(2);
        Hit(Find("Rock"), Shovel(player));
        Assert.True(UI.InGamePopup.activeSelf);
        Assert.Equal("Please use hammer to broke rocks.", UI.InGamePopupText.text);
        Hit(Find("WoodenCrate"), Shovel(player));
        Assert.Equal("Please use hammer to broke wooden crade.", UI.InGamePopupText.text);
        Hit(Find("Tree"), Hammer(player));
        Assert.Equal("Please use axe to cut trees.", UI.InGamePopupText.text);
        Assert.Equal((0, 0), (Level.RockAchieved, Level.WoodAchieved));
        Assert.True(Find("Tree").GetComponent<MeshRenderer>().enabled && Find("WoodenCrate").GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void CratesDropRewardsButTreesAndRocksDoNot()
    {
        PlayerMovementControl player = StartStory(1);
        Hit(Find("Tree"), Shovel(player));
        Hit(Find("Rock"), Hammer(player));
        Assert.Null(Find("Reward(Clone)"));
        GameObject crate = Find("WoodenCrate");
        // Tree and rock drop no Reward. A single crate need not drop one, so fresh crate copies
        // are hammered, up to 20, until a Reward appears.
        for (int i = 0; i < 20 && Find("Reward(Clone)") == null; i++)
            Hit(Object.Instantiate(crate, crate.transform.position, Quaternion.identity), Hammer(player));
        Assert.NotNull(Find("Reward(Clone)"));
    }

    [Fact]
    public void HuntedAnimalsDieAreCountedAndCompleteStory3()
    {
        PlayerMovementControl player = StartStory(3);
        GameObject goat = Find("Goat");
        GameObject icon = goat.GetComponent<bl_MiniMapItem>().cacheItem;
        // A hit goat plays death, its agent stops and its collider turns off; its icon is gone
        // within 1 s and the goat within 3.1 s. Either tool kills, each kind is counted in
        // PlayerPrefs, and three hunts win story 3.
        Hit(goat, Hammer(player));
        Assert.True(goat.GetComponent<Animation>().IsPlaying("death"));
        Assert.Equal(0, goat.GetComponent<NavMeshAgent>().speed);
        Assert.False(goat.GetComponent<CapsuleCollider>().enabled);
        Engine.Run(1);
        Assert.False(icon);
        Hit(Find("Rabbit"), Shovel(player));
        Engine.Run(2.1f);
        Assert.False(goat);
        Hit(Find("Deer"), Hammer(player));
        Assert.Equal((1, 1, 1), (PlayerPrefs.GetInt("Goat"), PlayerPrefs.GetInt("Rabbit"), PlayerPrefs.GetInt("Deer")));
        Assert.Equal(3, Level.HuntedAnimal);
        AssertTheStoryIsWon();
    }

    [Fact]
    public void MetGoalsOpenTheWayHomeInStories6And7()
    {
        PlayerMovementControl player = StartStory(6);
        // In stories 6 and 7 a met goal shows that story's destination and a popup and turns its
        // goal flag off, and story 7 is still in scene 3 after 3 s. Scenes.Start runs again before
        // story 7, as the base constructor does before the first.
        Level.HuntedAnimal = 5;
        Hit(Find("Goat"), Hammer(player));
        Assert.True(Level.DestinationLevel6.activeSelf && UI.InGamePopup.activeSelf);
        Assert.False(Level.AnimalHunting);

        Scenes.Start();
        player = StartStory(7);
        Level.WoodAchieved = 4;
        Level.RockAchieved = 3;
        Hit(Find("Tree"), Shovel(player));
        Assert.True(Level.DestinationLevel7.activeSelf && UI.InGamePopup.activeSelf);
        Assert.False(Level.LevelofCollection);
        Engine.Run(3);
        Assert.Equal(3, SceneManager.loadedScene);
    }

    [Fact]
    public void PickingUpMedicineCountsItAndOpensTheWayToTheFriendInStory5()
    {
        PlayerMovementControl player = StartStory(5);
        GameUIControl ui = UI;
        // The pickup button shows while the player stays in a Reward or medicine trigger and hides
        // on exit.
        Touch(player.gameObject, "OnTriggerStay", Find("Reward"));
        Assert.True(ui.PickUpButton.activeSelf);
        Touch(player.gameObject, "OnTriggerExit", Find("Reward"));
        Assert.False(ui.PickUpButton.activeSelf);

        Level.MedicineAchive = 1;
        GameObject medicine = Find("Medicine");
        Touch(player.gameObject, "OnTriggerStay", medicine);
        Assert.True(ui.PickUpButton.activeSelf);
        Touch(player.gameObject, "OnTriggerExit", medicine);
        Assert.False(ui.PickUpButton.activeSelf);
        // Pressing pickup plays PickUp, and staying on the medicine then collects it: button and
        // collider turn off, both counts rise, destination 5 and a popup show, and the object is
        // gone within 1.1 s.
        ui.IsPickingupObjectButtonPressed();
        Assert.True(player.GetComponent<Animation>().IsPlaying("PickUp"));
        Touch(player.gameObject, "OnTriggerStay", medicine);
        Assert.False(ui.PickUpButton.activeSelf || medicine.GetComponent<Collider>().enabled);
        Assert.Equal((2, 1), (Level.MedicineAchive, PlayerPrefs.GetInt("Medicine")));
        Assert.True(Level.DestinationLevel5.activeSelf && ui.InGamePopup.activeSelf);
        Engine.Run(1.1f);
        Assert.False(medicine);
    }

    [Fact]
    public void ReachingTheFriendWithTheMedicineWinsStory8()
    {
        PlayerMovementControl player = StartStory(8);
        GameUIControl ui = UI;
        // Picking up medicine opens destination 8. Entering it spends the medicine, back to 0,
        // clears FriendInjuredLevel and stops the friend's health draining, after which the story
        // is won.
        ui.IsPickingupObjectButtonPressed();
        Touch(player.gameObject, "OnTriggerStay", Find("Medicine"));
        Assert.True(Level.DestinationLevel8.activeSelf);

        Touch(player.gameObject, "OnTriggerEnter", Level.DestinationLevel8);
        Assert.False(ui.FriendInjuredLevel);
        Assert.Equal(0, PlayerPrefs.GetInt("Medicine"));
        float health = ui.friendHealthFloat;
        Engine.Frame();
        Assert.Equal(health, ui.friendHealthFloat);
        AssertTheStoryIsWon();
    }

    [Fact]
    public void Story10TurnsFromMedicineToHuntingAndEndsAtTheBoatWithItsPanel()
    {
        PlayerMovementControl player = StartStory(10);
        LevelManager level = Level;
        // Story 10 starts as a medicine goal; with two already held, the next pickup switches it
        // to hunting 3 animals, with its popup.
        level.MedicineAchive = 2;
        UI.IsPickingupObjectButtonPressed();
        Touch(player.gameObject, "OnTriggerStay", Find("Medicine"));
        Assert.Equal("Good work. Now hunt some animals.", UI.InGamePopupText.text);
        Assert.False(level.LevelofMedicine);
        Assert.True(level.AnimalHunting);
        Assert.Equal(3, level.HuntingRequired);

        // The third hunt opens destination 10. Entering it shows StoryCompletePanel by 1.05 s, and
        // with 0.5 s left on the timer the win still follows.
        level.HuntedAnimal = 2;
        Hit(Find("Deer"), Hammer(player));
        Assert.True(level.DestinationLevel10.activeSelf);
        level.TimeFloat = 0.5f;
        Touch(player.gameObject, "OnTriggerEnter", level.DestinationLevel10);
        Engine.Run(1.05f);
        Assert.True(level.StoryCompletePanel.activeSelf);
        Engine.Run(0.95f);
        AssertTheStoryIsWon();
    }

    [Fact]
    public void ALandmineBlowsUpThePlayerAndFailsTheMission()
    {
        PlayerMovementControl player = StartStory(1);
        GameObject mine = Find("Landmine");
        // The mine is gone one frame after the touch, an Explosion copy appears, and the Explosion
        // clip and BlastDeath play before the mission fails.
        Touch(player.gameObject, "OnTriggerEnter", mine);
        Engine.Frame();
        Assert.False(mine);
        Assert.NotNull(Find("Explosion(Clone)"));
        Assert.Equal("Explosion", player.GetComponent<AudioSource>().clip.name);
        Assert.True(player.GetComponent<Animation>().IsPlaying("BlastDeath"));
        AssertTheMissionFails();
    }

    [Fact]
    public void TheCrocodilesBiteHoldsThePlayerInItsJawAndFailsTheMission()
    {
        PlayerMovementControl player = StartStory(1);
        AnimalsAI crocodile = Find("Crocodile").GetComponent<AnimalsAI>();
        // A collision from the player puts it in the crocodile's jaw, at the jaw's position, with
        // its collider off and its body kinematic; biteLow plays and the SoundManager plays Bite.
        Hit(crocodile.gameObject, player.gameObject);
        Assert.Same(crocodile.CrocodileJaw.transform, player.transform.parent);
        Assert.Equal(crocodile.CrocodileJaw.transform.position, player.transform.position);
        Assert.False(player.GetComponent<CapsuleCollider>().enabled);
        Assert.True(player.GetComponent<Rigidbody>().isKinematic);
        Assert.True(crocodile.GetComponent<Animation>().IsPlaying("biteLow"));
        Assert.Equal("Bite", Find("SoundManager").GetComponent<AudioSource>().clip.name);
        AssertTheMissionFails();
    }

    [Fact]
    public void RunningOutOfEnergyWhileSwimmingFailsTheMission()
    {
        PlayerMovementControl player = StartStory(1);
        player.gameObject.SendMessage("OnCollisionStay", new Collision(Find("Tile")));
        // 0.0002 energy runs out in one frame of swimming.
        Level.EnergyLevel = 0.0002f;
        Engine.Frame();
        AssertTheMissionFails();
    }

    [Fact]
    public void TheFriendsHealthRunningOutFailsTheMission()
    {
        StartStory(5);
        // Friend health of 0.00005 runs out in one frame: the bar reads 0 and FriendInjuredLevel
        // clears.
        UI.friendHealthFloat = 0.00005f;
        Engine.Frame();
        Assert.Equal(0, UI.FriendHealth.fillAmount);
        Assert.False(UI.FriendInjuredLevel);
        AssertTheMissionFails();
    }
}
