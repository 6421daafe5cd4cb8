/*
 * Drives the main menu, audio settings, options screen, story typing, ending, and the TextMesh Pro
 * validators and dropdown sample through the host. Each test registers scenes with Host.AddScene,
 * loads them, and steps frames or taps keys. It then reads back scene names, mixer values,
 * PlayerPrefs and UI state. Several tests call Restart between phases to check what a new run
 * keeps, which by the base class is only PlayerPrefs. The static storyStart field and the Modes
 * table hold scene parts and display modes that the tests need again after loading.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void WalkingIntoTheStartGateLoadsTheTutorial()
    {
        // Holding right for 40 frames walks the menu player into the start gate, which loads the
        // tutorial.
        Host.Load("Mainmenu");

        Hold(KeyCode.RightArrow, 40);

        Assert.Equal("tutorial", Host.Scene);
    }

    [Fact]
    public void TheLogoBobsAndWalkingIntoTheQuitGateQuits()
    {
        // Mainmenu is registered again with a trigger tagged Quit at x -3, on the left, the side
        // opposite the start gate.
        Host.AddScene("Mainmenu", () =>
        {
            Scenes.Mainmenu();
            var gate = Scenes.Object("quit", null, -3, 1);
            gate.tag = "Quit";
            Scenes.Box(gate, 1, 2, true);
        });
        Host.Load("Mainmenu");
        Transform logo = Find<LogoAnim>().transform;

        // low starts at 0 and high at -2, so the first frame replaces both. From then on the
        // clamps keep the lowest and highest logo y inside the [-2, 0] band.
        float low = 0, high = -2;
        for (int i = 0; i < 200; i++)
        {
            Host.Step();
            low = Mathf.Clamp(low, -2, logo.position.y);
            high = Mathf.Clamp(high, logo.position.y, 0);
        }
        // The logo bobs between y -1.3 and -0.7, 0.3 on either side of -1, checked to two places.
        Assert.Equal(-1.3f, low, 2);
        Assert.Equal(-0.7f, high, 2);
        Hold(KeyCode.LeftArrow, 40);
        // The quit request is read through Host.QuitCalled.
        Assert.True(Host.QuitCalled);
    }

    [Fact]
    public void LandingGivesBothMenuJumpsBack()
    {
        Host.Load("Mainmenu");
        var menu = Find<MainMenuPlayer>();
        for (int round = 0; round < 2; round++)
        {
            // Two taps 10 frames apart use both jumps, so jumpCnt reads 0 in mid-air. Within 150
            // frames the player lands and it is back to 2; the second round shows the refill
            // repeats.
            Tap(KeyCode.Space);
            Host.Step(10);
            Tap(KeyCode.Space);
            Assert.Equal(0, menu.jumpCnt);
            Host.Step(150);
            Assert.Equal(2, menu.jumpCnt);
        }
    }

    /// <summary>
    /// Assigned while Mainmenu is built and read after it loads, so a test can start a story later;
    /// each AudioScene call replaces it.
    /// </summary>
    static GameObject storyStart;

    /// <summary>
    /// Builds Mainmenu from a camera, an inactive story starter and an AudioManager with three
    /// sliders. It loads the scene and steps once, so the manager's startup has run before it is
    /// returned.
    /// </summary>
    static AudioManager AudioScene(AudioMixer mixer)
    {
        Host.AddScene("Mainmenu", () =>
        {
            Scenes.Object("Main Camera").AddComponent<Camera>();
            storyStart = Scenes.Object("story");
            storyStart.AddComponent<StoryStart>();
            // Kept inactive, so a story starts only when the test switches it on.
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

    /// <summary>
    /// Reads one exposed mixer parameter by name; the bool that GetFloat returns is not checked.
    /// </summary>
    static float Db(AudioMixer mixer, string name)
    {
        mixer.GetFloat(name, out float value);
        return value;
    }

    [Fact]
    public void VolumesReachTheMixerInDecibelsAreRestoredAndMutedDuringAStory()
    {
        // One mixer serves both runs, so values written before the restart can be compared after
        // it.
        var mixer = new AudioMixer();
        AudioManager audio = AudioScene(mixer);
        // With empty prefs the sliders start at 1, and a linear 1 maps to 0 dB.
        Assert.Equal(1, audio.masterSlider.value);
        Assert.Equal(0, Db(mixer, "MasterVolume"));

        audio.SFXVolume(0.5f);
        Host.Step();
        // 20 · log10(0.5) ≈ -6.02 dB, and the type-effect channel follows the SFX setting too.
        Assert.Equal(-6.02f, Db(mixer, "SFXVolume"), 2);
        Assert.Equal(-6.02f, Db(mixer, "TypeEffectVolume"), 2);

        // Only PlayerPrefs outlive Restart, so the SFX slider reading 0.5 shows the volume was
        // saved there.
        Restart();
        audio = AudioScene(mixer);
        Assert.Equal(0.5f, audio.SFXSlider.value);
        storyStart.SetActive(true);
        Host.Step();
        // Starting the story mutes background and effects at -80 dB, the audio mixer's floor.
        Assert.Equal(-80, Db(mixer, "BGVolume"));
        Assert.Equal(-80, Db(mixer, "SFXVolume"));
    }

    /// <summary>
    /// The two 1280x720 modes differ only in refresh rate, and the options list is expected to keep
    /// only the 60 Hz entries.
    /// </summary>
    static readonly Resolution[] Modes =
    {
        new Resolution { width = 1280, height = 720, refreshRate = 60 },
        new Resolution { width = 1280, height = 720, refreshRate = 144 },
        new Resolution { width = 1920, height = 1080, refreshRate = 60 },
    };

    /// <summary>
    /// Sets the host's display modes before the tutorial loads, then follows the player's die
    /// canvas to its Option component.
    /// </summary>
    static Option Options()
    {
        Host.SetDisplayModes(Modes);
        return Tutorial().DieCanvas.GetComponent<DieCanvas>().Option.GetComponent<Option>();
    }

    [Fact]
    public void OptionsListSixtyHertzModesApplyAChoiceAndKeepTheScreenModeAcrossRuns()
    {
        Option option = Options();
        Assert.Equal(new[] { "1280x720 60hz", "1920x1080 60hz" }, option.resolutionsDropdown.options.Select(o => o.text));
        // Index 1, the 1920x1080 entry, is preselected, and activating the options applies it.
        Assert.Equal(1, option.resolutionsDropdown.value);

        option.gameObject.SetActive(true);
        Host.Step();
        Assert.Equal(1920, Screen.width);
        // Picking 1280x720 and clearing the fullscreen toggle take effect on the next frame.
        option.resolutionsDropdown.value = 0;
        option.fullscreenBtn.isOn = false;
        Host.Step();
        Assert.Equal(1280, Screen.width);
        Assert.Equal(FullScreenMode.Windowed, Screen.fullScreenMode);

        // Return closes the options, then the run quits through the pause screen. After Restart
        // the toggle is read back to check that windowed mode was saved.
        option.Return();
        option.player.PauseCanvas.GetComponent<PauseManager>().GameQuit();
        Host.Step();
        Restart();
        option = Options();
        Assert.False(option.fullscreenBtn.isOn);
        option.gameObject.SetActive(true);
        Host.Step();
        Assert.Equal(FullScreenMode.Windowed, Screen.fullScreenMode);

        // reset deletes the isNew key and leaves the game in the tutorial.
        option.reset();
        Host.Step();
        Assert.False(PlayerPrefs.HasKey("isNew"));
        Assert.Equal("tutorial", Host.Scene);

        Restart();
        // The only mode left is 144 Hz, which the 60 Hz filter drops, yet the saved windowed mode
        // is still applied when options open.
        Host.SetDisplayModes(new Resolution { width = 1920, height = 1080, refreshRate = 144 });
        option = Tutorial().DieCanvas.GetComponent<DieCanvas>().Option.GetComponent<Option>();
        option.gameObject.SetActive(true);
        Host.Step();
        Assert.Equal(FullScreenMode.Windowed, Screen.fullScreenMode);
    }

    [Fact]
    public void SpaceTypesTheStoryLineByLineWithItsPicturesThenLoadsTheNextScenes()
    {
        // The story scene gets a Type_Effect typing 50 characters a second, with its text, typing
        // sound and nine pictures as children.
        Type_Effect type = null;
        Host.AddScene("story", () =>
        {
            Scenes.Object("portal");
            Scenes.Object("StoryStart").AddComponent<StoryStart>();
            type = Scenes.Object("Type_Effect").AddComponent<Type_Effect>();
            type.CharPerSeconds = 50;
            type.msgText = Scenes.Child<Text>(type.transform, "msg");
            type.effectSource = Scenes.Child<AudioSource>(type.transform, "TypeSnd");
            type.storyImg = new GameObject[9];
            for (int i = 0; i < 9; i++) type.storyImg[i] = Scenes.Object("picture" + i, type.transform);
        });
        Host.AddScene("1-1", () => Scenes.Object("portal"));
        // A StoryManager is placed under the tutorial's Dontdestroy object before the story scene
        // is loaded.
        TutorialWith(() => Scenes.Object("StoryManager", GameObject.Find("Dontdestroy").transform).AddComponent<StoryManager>());
        SceneManager.LoadScene("story");
        Host.Step(2);

        // The first Space starts typing. Three frames later only the first three characters are
        // shown, and the typing sound is playing.
        Tap(KeyCode.Space);
        Host.Step(3);
        Assert.True(type.isAnim);
        Assert.Equal("밝은 ", type.msgText.text);
        Assert.True(type.effectSource.isPlaying);
        // A Space pressed while a line is typing completes it at once and ends the animation.
        Tap(KeyCode.Space);
        Assert.False(type.isAnim);
        Assert.Equal("밝은 달이 떠있던 날이었어요", type.msgText.text);
        // The next Space moves to the second picture and hides the first.
        Tap(KeyCode.Space);
        Assert.True(type.storyImg[1].activeSelf && !type.storyImg[0].activeSelf);
        // The test waits for a later line to finish, then one Space brings up the single-character
        // line.
        StepUntil(() => type.msgText.text == "유령이 아닌 존재가 이 세상에 나타났어요", 100);
        Tap(KeyCode.Space);
        Host.Step();
        Assert.Equal("?", type.msgText.text);

        // Each pass taps Space 40 times, 30 frames apart, to finish one talk. The first talk ends
        // in 1-1 and the second in Boss1Scene, and the story scene is reloaded in between.
        for (int talk = 0; talk < 2; talk++)
        {
            for (int i = 0; i < 40; i++)
            {
                Tap(KeyCode.Space);
                Host.Step(30);
            }
            Assert.Equal(new[] { "1-1", "Boss1Scene" }[talk], Host.Scene);
            SceneManager.LoadScene("story");
            Host.Step(2);
        }
    }

    [Fact]
    public void TheEndingShowsItsPictureAtTheHundredthSpaceAndEscapeGoesToTheMenu()
    {
        GameObject picture = null;
        Host.AddScene("Ending", () =>
        {
            picture = Scenes.Object("picture");
            picture.SetActive(false);
            Scenes.Object("ending").AddComponent<UpdateScenemanager>().Image = picture;
        });
        Host.Load("Ending");

        // 99 taps leave the picture hidden, and the hundredth shows it.
        for (int i = 0; i < 99; i++) Tap(KeyCode.Space);
        Assert.False(picture.activeSelf);
        Tap(KeyCode.Space);
        Assert.True(picture.activeSelf);
        Tap(KeyCode.Escape);
        Assert.Equal("Mainmenu", Host.Scene);
    }

    /// <summary>
    /// Passes each character to the validator, with the text and caret by reference, and returns
    /// the text the validator built up.
    /// </summary>
    static string Type(TMP_InputValidator validator, string keys)
    {
        string text = "";
        int pos = 0;
        foreach (char key in keys) validator.Validate(ref text, ref pos, key);
        return text;
    }

    [Fact]
    public void TheValidatorsTakeDigitsAndFormatAPhoneNumber()
    {
        // Non-digits are dropped. The phone validator adds the brackets, space and dash as digits
        // arrive, so ten digits give (555) 123-4567.
        Assert.Equal("123", Type(new TMP_DigitValidator(), "1a2-3"));
        Assert.Equal("(555) 123-4567", Type(new TMP_PhoneNumberValidator(), "555x1234567"));
        // A non-digit in the middle of a number is refused, and the validator returns the null
        // character.
        string text = "(55";
        int pos = 3;
        Assert.Equal((char)0, new TMP_PhoneNumberValidator().Validate(ref text, ref pos, '#'));
    }

    [Fact]
    public void TheDropdownSampleShowsBothValuesOrAnError()
    {
        Host.AddScene("sample", () =>
        {
            var sample = Scenes.Object("sample").AddComponent<DropdownSample>();
            // The sample's fields are filled by name through Scenes.Set.
            Scenes.Set(sample, "text", Scenes.Child<TextMeshProUGUI>(sample.transform, "text"));
            Scenes.Set(sample, "dropdownWithoutPlaceholder", Scenes.Child<TMP_Dropdown>(sample.transform, "plain"));
            Scenes.Set(sample, "dropdownWithPlaceholder", Scenes.Child<TMP_Dropdown>(sample.transform, "placeholder"));
        });
        Host.Load("sample");
        var text = Find<TextMeshProUGUI>();
        var sample = Find<DropdownSample>();
        TMP_Dropdown plain = GameObject.Find("plain").GetComponent<TMP_Dropdown>();
        TMP_Dropdown placeholder = GameObject.Find("placeholder").GetComponent<TMP_Dropdown>();

        // Values 1 and 2 are printed as 1 - 2, while a placeholder value of -1 counts as no
        // selection and gives the error text.
        plain.value = 1;
        placeholder.value = 2;
        sample.OnButtonClick();
        Assert.Equal("Selected values:\n1 - 2", text.text);
        placeholder.value = -1;
        sample.OnButtonClick();
        Assert.Equal("Error: Please make a selection", text.text);
    }
}
