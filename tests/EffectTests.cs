using System;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class EffectTests
{
    [Fact]
    public void HeatMovesTheNeedleDarkensTheViewAndEndsEachGame()
    {
        Play.Sauna();
        var effects = EffectManager.Instance;
        var overlay = UnityEngine.Object.FindObjectOfType<ScreenOverlay>();
        Engine.Run(3);
        // With nothing heating the stove, 3 s bring the temperature down to within one step of
        // minTemp, between 55 - 0.05 = 54.95 and 55.
        Assert.InRange(effects.temperature, effects.minTemp - effects.tempDecrease, effects.minTemp);
        Assert.Equal(effects.temperature, GameObject.Find("tempViisari").transform.localEulerAngles.z);

        for (int game = 0; game < 2; game++)
        {
            // The right hand over the stove places the scoop there. After 1.5 s the overlay is
            // darker than its minimum, and 4 s later the game has returned to scene 0 with the
            // overlay and blur reset.
            Play.HandOverStove();
            Engine.Run(1.5f);
            Assert.True(overlay.intensity > effects.minBlackness);
            Engine.Run(4);
            Assert.Equal(0, Engine.scene);
            Assert.Equal(effects.minBlackness, overlay.intensity);
            Assert.Equal(effects.minBlur, UnityEngine.Object.FindObjectOfType<DepthOfField>().maxBlurSize);

            // The next game starts from the start button.
            Play.HandInStartButton();
            Engine.Run(6);
            Assert.Equal(1, Engine.scene);
        }
    }

    [Fact]
    public void BottleAtTheMouthDrinksBlursClearsTheViewAndTooMuchRestarts()
    {
        Game.Setup();
        Play.Stand();
        Engine.Run(0.5f);
        var effects = EffectManager.Instance;
        var overlay = UnityEngine.Object.FindObjectOfType<ScreenOverlay>();
        var blur = UnityEngine.Object.FindObjectOfType<DepthOfField>();
        // Heats the player and runs one frame so that the darkened overlay can be compared against
        // once drinking starts.
        effects.IncreaseTemperature(0.5f);
        Engine.Frame();
        float dark = overlay.intensity;

        Play.BottleToMouth();
        Engine.Run(1.5f);
        Assert.True(effects.isDrinking);
        Assert.True(SoundEffect.se.drink.isPlaying);
        Assert.True(overlay.intensity < dark);
        Assert.True(blur.maxBlurSize > 0);

        Play.BottleLow();
        Engine.Run(1);
        float blurred = blur.maxBlurSize;
        Engine.Run(6);
        Assert.False(effects.isDrinking);
        Assert.True(blur.maxBlurSize < blurred);

        // The button is taken before the last drink. Afterwards that object reads false as a
        // destroyed Unity object, while a new StartButton exists, so scene 0 was reloaded.
        var button = GameObject.Find("StartButton");
        Play.BottleToMouth();
        Engine.Run(4);
        Assert.False(button);
        Assert.True(GameObject.Find("StartButton"));
    }

    [Fact]
    public void SoundsPickAClipAndStartNothingNewWhileOnePlays()
    {
        Game.Setup();
        Engine.Run(0.1f);
        var se = SoundEffect.se;
        foreach (var (play, source, clips) in new (Action, AudioSource, AudioClip[])[] { (se.Steam, se.steaming, se.steamSounds), (se.Drinks, se.drink, se.drinking) })
        {
            play();
            var clip = source.clip;
            Assert.Contains(clip, clips);
            // Twenty frames of 0.02 s are 0.4 s, less than a clip's 1 s, so each later play() call
            // finds the source still playing and leaves its clip.
            for (int i = 0; i < 20; i++)
            {
                Engine.Frame();
                play();
            }
            Assert.Same(clip, source.clip);
        }
    }
}
