using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void WalkingIntoTheStartGateLoadsTheTutorial()
    {
        Host.Load("Mainmenu");

        Hold(KeyCode.RightArrow, 40);

        Assert.Equal("tutorial", Host.Scene);
    }

    [Fact]
    public void LandingGivesBothMenuJumpsBack()
    {
        Host.Load("Mainmenu");
        var menu = Find<MainMenuPlayer>();
        for (int round = 0; round < 2; round++)
        {
            Tap(KeyCode.Space);
            Host.Step(10);
            Tap(KeyCode.Space);
            Assert.Equal(0, menu.jumpCnt);
            Host.Step(150);
            Assert.Equal(2, menu.jumpCnt);
        }
    }

    static GameObject storyStart;

    static AudioManager AudioScene(AudioMixer mixer)
    {
        Host.AddScene("Mainmenu", () =>
        {
            Scenes.Object("Main Camera").AddComponent<Camera>();
            storyStart = Scenes.Object("story");
            storyStart.AddComponent<StoryStart>();
            storyStart.SetActive(false);
            var audio = Scenes.Object("AudioManager").AddComponent<AudioManager>();
            audio.mixer = mixer;
            audio.story = Scenes.Object("StoryManager").AddComponent<StoryManager>();
            audio.masterSlider = Scenes.Child<Slider>(audio.transform, "Master");
            audio.BGSlider = Scenes.Child<Slider>(audio.transform, "BG");
            audio.SFXSlider = Scenes.Child<Slider>(audio.transform, "SFX");
        });
        Host.Load("Mainmenu");
        Host.Step();
        return Find<AudioManager>();
    }

    static float Db(AudioMixer mixer, string name)
    {
        mixer.GetFloat(name, out float value);
        return value;
    }

    [Fact]
    public void VolumesReachTheMixerInDecibelsAreRestoredAndMutedDuringAStory()
    {
        var mixer = new AudioMixer();
        AudioManager audio = AudioScene(mixer);
        Assert.Equal(1, audio.masterSlider.value);
        Assert.Equal(0, Db(mixer, "MasterVolume"));

        audio.SFXVolume(0.5f);
        Host.Step();
        Assert.Equal(-6.02f, Db(mixer, "SFXVolume"), 2);
        Assert.Equal(-6.02f, Db(mixer, "TypeEffectVolume"), 2);

        Restart();
        audio = AudioScene(mixer);
        Assert.Equal(0.5f, audio.SFXSlider.value);
        storyStart.SetActive(true);
        Host.Step();
        Assert.Equal(-80, Db(mixer, "BGVolume"));
        Assert.Equal(-80, Db(mixer, "SFXVolume"));
    }
}
