/*
 * Keeps four volume levels. Awake loads them from PlayerPrefs and copies them onto the sliders,
 * and they are written back whenever a slider handler changes one and on quit. Every frame, Update
 * converts the linear levels to decibels on the mixer, except while the story flag is set, when
 * background and effects are forced to the bottom.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{
    public AudioMixer mixer;
    public StoryManager story;
    /// <summary>
    /// These are linear levels where 1 is full; TypeVol has no slider of its own.
    /// </summary>
    private float MasterVol,BGVol,SFXVol,TypeVol;
    public Slider masterSlider,BGSlider,SFXSlider;

    void Awake()
    {
        Load();
    }
    
    void Update()
    {        
        // The mixer is rewritten every frame, so clearing isStory restores the saved levels on the
        // next frame; master and typing volumes keep their last values during the story.
        if(story.isStory == true)
        {
            mixer.SetFloat("BGVolume", -80);
            mixer.SetFloat("SFXVolume", -80);   
        } else {
            // 20·log10 maps linear to decibels: 1 gives 0 dB, 0.5 about -6 dB and 0.1 gives -20
            // dB.
            mixer.SetFloat("MasterVolume", Mathf.Log10(MasterVol) * 20);
            mixer.SetFloat("BGVolume",Mathf.Log10(BGVol)*20);
            mixer.SetFloat("SFXVolume",Mathf.Log10(SFXVol)*20);
            mixer.SetFloat("TypeEffectVolume",Mathf.Log10(TypeVol)*20);
        }
    }

    public void MasterVolume(float val)
    {
        MasterVol = val;
        Save();
    }

    public void BGVolume(float val)
    {
        BGVol = val;
        Save();
    }

    public void SFXVolume(float val)
    {
        SFXVol = val;
        // One slider drives both the effects and the typing volume.
        TypeVol = val;
        Save();
    }

    void OnApplicationQuit() => Save();

    void Save()
    {
        PlayerPrefs.SetFloat("MasterVol",MasterVol);
        PlayerPrefs.SetFloat("BGVol",BGVol);
        PlayerPrefs.SetFloat("SFXVol",SFXVol);
        PlayerPrefs.SetFloat("TypeVol",TypeVol);

    }

    void Load()
    {
        // A volume that was never saved reads as full (1), which is 0 dB in the mixer.
        MasterVol = PlayerPrefs.GetFloat("MasterVol", 1f);
        BGVol = PlayerPrefs.GetFloat("BGVol", 1f);
        SFXVol = PlayerPrefs.GetFloat("SFXVol", 1f);
        TypeVol = PlayerPrefs.GetFloat("TypeVol", 1f);

        masterSlider.value = MasterVol;
        BGSlider.value = BGVol;
        SFXSlider.value = SFXVol;
    }
}
