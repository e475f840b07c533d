/*
 * Each test starts a story with StartStory, drives the player through AxisX, AxisY or the
 * GameUIControl button handlers, then advances time with Engine.Run or Engine.Frame and reads
 * animations, clips, UI objects and PlayerPrefs. Most timings are checked as a pair of runs, one
 * just short of an event and one just past it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Moving, actions, the HUD, the pause menu, the store and the in-game popup.
public class PlayerTests : Play
{
    [Fact]
    public void TheJoystickTurnsAndMovesThePlayerAndWaterMakesItSwim()
    {
        PlayerMovementControl player = StartStory(1);
        Animation animation = player.GetComponent<Animation>();
        // Half stick for one second moves the player from its start at z = -10, as the pickup test
        // shows, to -8.5: 1.5 units in that second.
        player.AxisY = 0.5f;
        Engine.Run(1);
        Assert.Equal(-8.5f, player.transform.position.z, 2);
        Assert.True(animation.IsPlaying("Walk_Forward"));
        Assert.Equal("Walk", player.GetComponent<AudioSource>().clip.name);
        player.AxisY = 1;
        Engine.Frame();
        Assert.True(animation.IsPlaying("Run"));
        player.AxisY = -1;
        Engine.Frame();
        Assert.True(animation.IsPlaying("Walk_Backward"));
        player.AxisY = 0;
        // One second at full right stick leaves the yaw at 50 degrees, to one decimal.
        player.AxisX = 1;
        Engine.Run(1);
        Assert.Equal(50, player.transform.eulerAngles.y, 1);
        player.AxisX = 0;
        Engine.Frame();
        Assert.True(animation.IsPlaying("Idle"));

        GameObject water = Find("Tile");
        // Staying on Tile puts the player on water, so moving plays Swim, drains EnergyLevel below
        // its starting 1 and hides both weapon buttons; the exit message alone, with no frame run,
        // restores the first button and clears IsOnWater.
        player.gameObject.SendMessage("OnCollisionStay", new Collision(water));
        player.AxisY = 0.5f;
        Engine.Frame();
        Assert.True(animation.IsPlaying("Swim"));
        Assert.True(Level.EnergyLevel < 1);
        Assert.False(UI.WeaponChangeAndHitButton[0].activeSelf || UI.WeaponChangeAndHitButton[1].activeSelf);
        player.gameObject.SendMessage("OnCollisionExit", new Collision(water));
        Assert.True(UI.WeaponChangeAndHitButton[0].activeSelf);
        Assert.False(player.IsOnWater);
    }

    [Fact]
    public void AHitWithTheHammerPlaysAndMakesItLiveForHalfASecond()
    {
        PlayerMovementControl player = StartStory(1);
        GameUIControl ui = UI;
        Animation animation = player.GetComponent<Animation>();
        GameObject hammer = Hammer(player);
        // The hammer is showing by 1.05 s after the press, with the WeaponChange clip set, and
        // WeaponChanging is off by 1.65 s.
        ui.WeaponChangingButtonPressed();
        Assert.True(animation.IsPlaying("Change_Weapon"));
        Engine.Run(1.05f);
        Assert.True(hammer.activeInHierarchy);
        Assert.Equal("WeaponChange", player.GetComponent<AudioSource>().clip.name);
        Engine.Run(0.6f);
        Assert.False(ui.WeaponChanging);

        // The hammer's BoxCollider is on only in a window: on at 0.55 s after the press and off by
        // 1.05 s, when Idle is back. IsHitting outlasts the collider and clears by 1.25 s.
        ui.IsHittingButtonPressed();
        Assert.True(animation.IsPlaying("Hit"));
        Assert.Equal("Attack", player.GetComponent<AudioSource>().clip.name);
        Engine.Run(0.55f);
        Assert.True(hammer.GetComponent<BoxCollider>().enabled);
        Engine.Run(0.5f);
        Assert.False(hammer.GetComponent<BoxCollider>().enabled);
        Assert.True(animation.IsPlaying("Idle"));
        Assert.True(ui.IsHitting);
        Engine.Run(0.2f);
        Assert.False(ui.IsHitting);
    }

    [Fact]
    public void TheWeaponCyclesFromHammerToShovelAndBackToTheBareHand()
    {
        PlayerMovementControl player = StartStory(1);
        GameObject hammer = Hammer(player), shovel = Shovel(player);
        // Each press moves HoldingWeaponInHand one step, hammer, then shovel, then bare hand, and
        // 1.25 s lets one change finish before the next press. The hit button, index 1, shows
        // while a tool is held and is hidden again with the bare hand.
        UI.WeaponChangingButtonPressed();
        Engine.Run(1.25f);
        Assert.True(UI.WeaponChangeAndHitButton[1].activeSelf);
        UI.WeaponChangingButtonPressed();
        Engine.Run(1.25f);
        Assert.True(shovel.activeInHierarchy);
        Assert.False(hammer.activeSelf);
        UI.WeaponChangingButtonPressed();
        Engine.Run(1.25f);
        Assert.False(player.Hand.activeSelf || shovel.activeSelf || hammer.activeSelf);
        Assert.False(UI.WeaponChangeAndHitButton[1].activeSelf);
        Assert.Equal(0, UI.HoldingWeaponInHand);
    }

    [Fact]
    public void OneActionRunsAtATimeWithTheJoystickHeldAndNoneAfterDeath()
    {
        PlayerMovementControl player = StartStory(1);
        GameUIControl ui = UI;
        // While a pickup runs, the change and hit presses are dropped, and the stick held at half
        // forward for 1.1 s leaves the player at its start z = -10; IsPickingUp clears by 1.25 s.
        ui.IsPickingupObjectButtonPressed();
        ui.WeaponChangingButtonPressed();
        ui.IsHittingButtonPressed();
        Assert.False(ui.WeaponChanging || ui.IsHitting);
        player.AxisY = 0.5f;
        Engine.Run(1.1f);
        Assert.Equal(-10, player.transform.position.z);
        Engine.Run(0.15f);
        Assert.False(ui.IsPickingUp);

        Level.MissionFailed();
        ui.IsHittingButtonPressed();
        ui.WeaponChangingButtonPressed();
        ui.IsPickingupObjectButtonPressed();
        Assert.False(ui.IsHitting || ui.WeaponChanging || ui.IsPickingUp);
    }

    [Fact]
    public void TheHudShowsTheSavedCountsTheEnergyAndTheFriendsHealthDraining()
    {
        // Story 5 is used because it shows the friend's health bar. Counts written after the start
        // reach the HUD in one frame as "X n", with the medicine count in BerriesText.
        StartStory(5);
        GameUIControl ui = UI;
        PlayerPrefs.SetInt("Deer", 1);
        PlayerPrefs.SetInt("Rabbit", 2);
        PlayerPrefs.SetInt("Goat", 3);
        PlayerPrefs.SetInt("Medicine", 4);
        PlayerPrefs.SetInt("Wood", 5);
        PlayerPrefs.SetInt("Rock", 6);
        Level.EnergyLevel = 0.5f;
        float health = ui.FriendHealth.fillAmount;
        Engine.Frame();
        Assert.Equal(new[] { "X 1", "X 2", "X 3", "X 4", "X 5", "X 6" },
            new[] { ui.DeerText.text, ui.RabbitText.text, ui.GoatText.text, ui.BerriesText.text, ui.WoodText.text, ui.RockText.text });
        Assert.Equal(0.5f, ui.EnergyLevel.fillAmount);
        Assert.True(ui.FriendHealthContainer.activeSelf);
        Assert.True(ui.FriendHealth.fillAmount < health);
    }

    [Fact]
    public void PauseStopsTimeAndTheMenuResumesReplaysOrLeaves()
    {
        StartStory(1);
        GameUIControl ui = UI;
        MusicManager music = Find("MusicManager").GetComponent<MusicManager>();
        int song = music.currentSong, ads = Logged("interstitial");
        // The store is opened first so pausing can be seen to close it and make its button usable
        // again.
        ui.StoreButtonPressed();
        ui.PauseButtonPressed();
        Assert.True(ui.PauseContainer.activeSelf);
        Assert.False(ui.StoreContainer.activeSelf);
        Assert.True(ui.StoreButton.interactable);
        // Pausing switches the song, raises music to volume 1, stops time, plays the Button clip
        // and logs one more interstitial; resuming drops music back to 0.2.
        Assert.NotEqual(song, music.currentSong);
        Assert.Equal(1, music.GetComponent<AudioSource>().volume);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Button", Find("SoundManager").GetComponent<AudioSource>().clip.name);
        Assert.Equal(ads + 1, Logged("interstitial"));

        ui.ResumeButtonPressed();
        Assert.False(ui.PauseContainer.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0.2f, music.GetComponent<AudioSource>().volume);

        ui.PauseButtonPressed();
        ui.ReplayButtonPressed();
        Assert.Equal(1, Time.timeScale);
        // Reset so that the 3 read after the fade can only come from the replay's load.
        SceneManager.loadedScene = -1;
        Engine.Run(0.6f);
        Assert.Equal(3, SceneManager.loadedScene);
        UI.PauseButtonPressed();
        UI.MainMenuButtonPressed();
        Assert.Equal(1, Time.timeScale);
        Engine.Run(0.6f);
        Assert.Equal(1, SceneManager.loadedScene);
    }

    [Fact]
    public void TheStoreOpensClosesAndSellsEnergyForMedicine()
    {
        StartStory(1);
        GameUIControl ui = UI;
        ui.StoreButtonPressed();
        Assert.True(ui.StoreContainer.activeSelf);
        Assert.False(ui.StoreButton.interactable);
        PlayerPrefs.SetInt("Medicine", 1);
        // Item 6 trades one medicine for 0.2 energy, taking EnergyLevel from the starting 1 to
        // 1.2; with no medicine left, item 3 leaves it there.
        ui.StoreObjectsButtonPressed(6);
        Assert.Equal(0, PlayerPrefs.GetInt("Medicine"));
        Assert.Equal(1.2f, Level.EnergyLevel, 4);
        ui.StoreObjectsButtonPressed(3);
        Assert.Equal(1.2f, Level.EnergyLevel, 4);
        ui.StoreCloseButtonPressed();
        Assert.False(ui.StoreContainer.activeSelf);
        Assert.True(ui.StoreButton.interactable);
    }

    [Fact]
    public void BuyingWithNoMedicineLeftShowsThePopupForOneAndAHalfSecondsOfGameTime()
    {
        StartStory(1);
        GameUIControl ui = UI;
        ui.StoreObjectsButtonPressed(6);
        Assert.Equal(1, Level.EnergyLevel);
        Assert.Equal(0, PlayerPrefs.GetInt("Medicine"));
        Assert.Equal("Insufficient amount of medicine.", ui.InGamePopupText.text);
        Assert.True(ui.InGamePopup.GetComponent<Animation>().IsPlaying("InGamePopup"));
        // The popup's time is game time: two seconds paused do not close it, and after resuming it
        // is still up at 1.4 s and gone by 1.6 s.
        ui.PauseButtonPressed();
        Engine.Run(2);
        Assert.True(ui.InGamePopup.activeSelf);
        ui.ResumeButtonPressed();
        Engine.Run(1.4f);
        Assert.True(ui.InGamePopup.activeSelf);
        Engine.Run(0.2f);
        Assert.False(ui.InGamePopup.activeSelf);

        ui.StoreObjectsButtonPressed(6);
        ui.ClosePopupPressed();
        Assert.False(ui.InGamePopup.activeSelf);
    }
}
