/*
 * Covers the level-complete scene 5, animal and crocodile patrols, the chase camera, the kept
 * sound and music objects and the fades. CompleteStory skips play: it stores StorySelected
 * zero-based as StartStory does, loads scene 5 and runs one frame so its manager has started.
 * Scene changes are read from SceneManager.loadedScene after the 0.6 s runs that cover a fade.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;

// Level complete, animal patrol, the chase camera, sounds, music and fades.
public class SceneTests : Play
{
    LevelCompleteManager CompleteStory(int story)
    {
        PlayerPrefs.SetInt("StorySelected", story - 1);
        SceneManager.LoadScene(5);
        Engine.Frame();
        return Find("LevelCompleteManager").GetComponent<LevelCompleteManager>();
    }

    [Fact]
    public void LevelCompleteUnlocksTheNextStoryRestartsTheMusicAndNextPlaysIt()
    {
        MusicManager music = Find("MusicManager").GetComponent<MusicManager>();
        // The song is moved to 1 and the volume lowered first, so level complete is seen to put
        // both back: song 0, its clip, volume 1.
        music.changeMusic();
        music.GetComponent<AudioSource>().volume = 0.2f;
        LevelCompleteManager complete = CompleteStory(1);
        Assert.Equal(0, PlayerPrefs.GetInt("Story2Locked"));
        Assert.Equal(1, PlayerPrefs.GetInt("Story3Locked"));
        Assert.True(complete.NextButton.interactable);
        Assert.Equal(0, music.currentSong);
        Assert.Same(music.songs[0], music.GetComponent<AudioSource>().clip);
        Assert.Equal(1, music.GetComponent<AudioSource>().volume);
        Assert.Equal((1, 1), (Logged("cross-promotion"), Logged("interstitial")));

        // Next plays the click, fades for under 0.6 s, loads the story scene and advances
        // StorySelected from 0 to 1.
        complete.NextButtonPressed();
        Assert.Equal("Button", Find("SoundManager").GetComponent<AudioSource>().clip.name);
        Engine.Run(0.6f);
        Assert.Equal(3, SceneManager.loadedScene);
        Assert.Equal(1, PlayerPrefs.GetInt("StorySelected"));
    }

    [Fact]
    public void AfterStory10NextIsOffAndReplayOrMainMenuKeepTheStory()
    {
        // After story 10 there is no next; replay and main menu both keep StorySelected at 9. A
        // new scene 5 is loaded for the second button, since the replay left it.
        LevelCompleteManager complete = CompleteStory(10);
        Assert.False(complete.NextButton.interactable);
        complete.ReplayButtonPressed();
        Engine.Run(0.6f);
        Assert.Equal(3, SceneManager.loadedScene);
        Assert.Equal(9, PlayerPrefs.GetInt("StorySelected"));

        CompleteStory(10).MainMenuButtonPressed();
        Engine.Run(0.6f);
        Assert.Equal(1, SceneManager.loadedScene);
        Assert.Equal(9, PlayerPrefs.GetInt("StorySelected"));
    }

    [Fact]
    public void AnimalsIdleTwentySecondsAtEachPatrolPointInTurnThenRunToAnother()
    {
        StartStory(1);
        GameObject goat = Find("Goat");
        NavMeshAgent agent = goat.GetComponent<NavMeshAgent>();
        Animation animation = goat.GetComponent<Animation>();
        Transform[] points = goat.GetComponent<AnimalsAI>().PatrollingPoints;
        // The point the goat heads for is found by matching each point's position to the agent's
        // destination; entering its trigger makes the goat idle there with idle2.
        Transform point = Array.Find(points, p => p.position.Equals(agent.destination));
        Touch(goat, "OnTriggerEnter", point.gameObject);
        Assert.True(animation.IsPlaying("idle2"));
        // The wait is 20 s: at 19.9 s the destination is unchanged, and by 20.1 s the goat runs to
        // another point, where it idles with idle1.
        Engine.Run(19.9f);
        Assert.Equal(point.position, agent.destination);
        Engine.Run(0.2f);
        Assert.True(animation.IsPlaying("run"));
        Assert.NotEqual(point.position, agent.destination);

        Touch(goat, "OnTriggerEnter", Array.Find(points, p => p.position.Equals(agent.destination)).gameObject);
        Assert.True(animation.IsPlaying("idle1"));
    }

    [Fact]
    public void TheCrocodileSwimsBetweenPointsAndChasesOnlyAPlayerInTheWaterWithinSevenUnits()
    {
        PlayerMovementControl player = StartStory(1);
        GameObject crocodile = Find("Crocodile");
        NavMeshAgent agent = crocodile.GetComponent<NavMeshAgent>();
        Transform point = Array.Find(crocodile.GetComponent<AnimalsAI>().PatrollingPoints, p => p.position.Equals(agent.destination));
        Touch(crocodile, "OnTriggerEnter", point.gameObject);
        Engine.Run(20.1f);
        Assert.True(crocodile.GetComponent<Animation>().IsPlaying("swim"));

        // Speed 0 keeps the crocodile where it is placed. A player on land 6 units away is not
        // chased; once the player is on water, 8 units is still too far and 6 sets the destination
        // to the player, so the range lies between.
        agent.speed = 0;
        crocodile.transform.position = player.transform.position + new Vector3(0, 0, 6);
        Engine.Frame();
        Assert.NotEqual(player.transform.position, agent.destination);
        player.gameObject.SendMessage("OnCollisionStay", new Collision(Find("Tile")));
        crocodile.transform.position = player.transform.position + new Vector3(0, 0, 8);
        Engine.Frame();
        Assert.NotEqual(player.transform.position, agent.destination);
        crocodile.transform.position = player.transform.position + new Vector3(0, 0, 6);
        Engine.Frame();
        Assert.Equal(player.transform.position, agent.destination);
    }

    [Fact]
    public void TheChaseCameraLooksAtItsTargetRisesWhenCloseAndClosesInWhenFar()
    {
        StartStory(1);
        Transform camera = Find("ChaseCamera").transform, target = Level.Players[0];
        // From 20 units along +x, one frame turns the camera to yaw -90, toward the target, moves
        // it in to 19.95 and down to height 0.03. At 5 units it holds its distance; at 12 it stays
        // exactly where placed.
        camera.position = target.position + new Vector3(20, 0, 0);
        Engine.Frame();
        Assert.Equal(-90, camera.eulerAngles.y, 3);
        Assert.Equal(19.95f, camera.position.x - target.position.x, 3);
        Assert.Equal(0.03f, camera.position.y, 3);

        camera.position = target.position + new Vector3(5, 0, 0);
        Engine.Frame();
        Assert.Equal(5, camera.position.x - target.position.x, 3);
        Assert.Equal(0.03f, camera.position.y, 3);
        camera.position = target.position + new Vector3(12, 0, 0);
        Engine.Frame();
        Assert.Equal(target.position + new Vector3(12, 0, 0), camera.position);
    }

    [Fact]
    public void OneSoundManagerPlaysTheButtonAndBiteClips()
    {
        AssertOnlyTheFirstIsKept<SoundManager>("SoundManager");
        SoundManager sound = Find("SoundManager").GetComponent<SoundManager>();
        AudioSource source = sound.GetComponent<AudioSource>();
        // Each clip call swaps the source's clip; only the bite call is checked to start playback.
        sound.BiteSoundClip();
        Assert.Same(sound.BiteSound, source.clip);
        Assert.True(source.isPlaying);
        sound.ButtonSoundClip();
        Assert.Same(sound.ButtonSound, source.clip);
    }

    [Fact]
    public void OneMusicManagerMovesOnToItsNextSongAndWrapsRound()
    {
        AssertOnlyTheFirstIsKept<MusicManager>("MusicManager");
        MusicManager music = Find("MusicManager").GetComponent<MusicManager>();
        AudioSource source = music.GetComponent<AudioSource>();
        // changeMusic steps currentSong from 0 to 1 and then back to 0, setting the matching clip
        // each time.
        music.changeMusic();
        Assert.Equal(1, music.currentSong);
        Assert.Same(music.songs[1], source.clip);
        Assert.True(source.isPlaying);
        music.changeMusic();
        Assert.Equal(0, music.currentSong);
        Assert.Same(music.songs[0], source.clip);
    }

    [Fact]
    public void FadesBringTheCanvasInAndOutAndLoadTheSceneOnce()
    {
        SceneManager.LoadScene(3);
        // A loaded scene fades its Canvas in, partway at 0.25 s and full by 0.55 s.
        Engine.Run(0.25f);
        CanvasGroup canvas = Find("Canvas").GetComponent<CanvasGroup>();
        Assert.InRange(canvas.alpha, 0.3f, 0.7f);
        Engine.Run(0.3f);
        Assert.Equal(1, canvas.alpha);

        int loads = 0;
        SceneManager.host += scene => loads++;
        FadeManager fade = Find("FadeManager").GetComponent<FadeManager>();
        fade.FadeTransition(canvas.gameObject, 6);
        Engine.Run(0.25f);
        // A second FadeTransition called mid-fade does not add a load: after 0.75 s in all, scene
        // 6 has loaded exactly once, the faded canvas is destroyed and the FadeManager survives
        // the load.
        fade.FadeTransition(canvas.gameObject, 6);
        Assert.InRange(canvas.alpha, 0.3f, 0.7f);
        Engine.Run(0.5f);
        Assert.Equal(1, loads);
        Assert.Equal(6, SceneManager.loadedScene);
        Assert.False(canvas);
        Assert.True(fade);
    }
}
