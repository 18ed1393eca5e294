using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Drives the title menu panels, applies and saves option settings through PlayerPrefs, and loads
/// scenes behind a progress bar.
/// </summary>
public class Tite_Menu_Manager : MonoBehaviour
{
    //Menu Screens
    public GameObject Main_Menu;
    public GameObject Options_Menu;
    public GameObject Adv_Options_Menu;
    public GameObject Server_Browser;
    public GameObject New_Game;
    public GameObject Load_Game;

    //Loading Screens
    public GameObject loadingscreen;

    //Audiomixers
    public AudioMixer Main_Mixer;
    public AudioMixer Mixer_Music;
    public AudioMixer Mixer_SFX;

    //DropDown Values
    public TMP_Dropdown Graphics_Drop_Down;
    public TMP_Dropdown Vsync_Dropdown;
    public TMP_Dropdown Resolution_Dropdown;

    //Resolution Save
    Resolution[] resolutions;

    //Text
    public TMP_Text Loadingpercentage;

    //Togglevalues
    public Toggle Fullscreen;

    //Fullscreen values. Mainly for PlayerPrefs
    bool isFullscreened_prefsload;
    public bool isGamecompleted = false;
    public bool GFX_fog = false;

    //Slider Values
    public Slider Mouse_Sens_Slider;
    public Slider Volumeslidermusic;
    public Slider Volumeslidersfx;
    public Slider LoadingBar;

    //Gets values on game start-up.

    private void Awake()
    {
        
        // Cached once so the dropdown built in Start and SetResolution index the same array.
        resolutions = Screen.resolutions;
    }

    //Resolution Drop Down After Build
    void Start()
    {
        // Missing keys read as 0, so a first run gets quality level 0, VSync off, the toggle off
        // and 0 for both volumes.
        Player_Prefs_Load();
        Resolution_Dropdown.ClearOptions();

        List<string> options = new List<string>();

        int currentres = 0;

        for (int i = 0; i < resolutions.Length; i++)
        {
            string option = resolutions[i].width + " x " + resolutions[i].height;
            options.Add(option);

            // If no entry matches the current screen size, the first entry stays selected. With
            // several entries of the same size, the last one wins.
            if(resolutions[i].width == Screen.width && resolutions[i].height == Screen.height)
            {
                currentres = i;
            }
        }
        
        Resolution_Dropdown.AddOptions(options);
        Resolution_Dropdown.value = currentres;
        Resolution_Dropdown.RefreshShownValue();
    }

    //Loads and applies values from the know PlayerPrefs.
    void Player_Prefs_Load()
    {
        //Load and Set Graphics Quality
        int qualitylevel = PlayerPrefs.GetInt("Graphics_Quality");
        QualitySettings.SetQualityLevel(qualitylevel);

        //Load and Set VSync
        int vsync = PlayerPrefs.GetInt("Vsync");
        
        QualitySettings.vSyncCount = vsync;

        //Load and Set Fullscreen
        int Fullscreenint = PlayerPrefs.GetInt("Fullscreen");

        // Any stored value other than 0 or 1 leaves the flag false. The flag only sets the toggle
        // below.
        if(Fullscreenint == 0)
        {
            isFullscreened_prefsload = false;
        }

        else if(Fullscreenint == 1)
        {
            isFullscreened_prefsload = true;
        }

        //Load and Set Music Volume
        float volumemusic = PlayerPrefs.GetFloat("Volumeprefmusic");
        // The parameter names must match the exposed parameters on each mixer.
        Mixer_Music.SetFloat("volumemusic",volumemusic);

        //Load and Set sfx volume
        float volumesfx = PlayerPrefs.GetFloat("Volumeprefsfx");
        Mixer_SFX.SetFloat("volumesfx",volumesfx);

        //**Set Stuff after running prefs.**

        //Set Music Volume Slider Value
        Volumeslidermusic.SetValueWithoutNotify(PlayerPrefs.GetFloat("Volumeprefmusic"));

        //Set SFX Volume Slider Value
        Volumeslidersfx.SetValueWithoutNotify(PlayerPrefs.GetFloat("Volumeprefsfx"));

        //Set Graphics Drop Down Value
        Graphics_Drop_Down.SetValueWithoutNotify(PlayerPrefs.GetInt("Graphics_Quality"));

        //Set Vsync Drop Down Value To Saved Value
        Vsync_Dropdown.SetValueWithoutNotify(PlayerPrefs.GetInt("Vsync"));

        //Set Fullscreen Toggle Value
        Fullscreen.SetIsOnWithoutNotify(isFullscreened_prefsload);
    }

    //Quit the game when press the X in the main menu.
    public static void Quit_Game()
    {
        // Application.Quit does nothing in the editor, so the log line is the only sign there.
        Application.Quit();
        Debug.Log("Quitting!");
    }

    //Displays the New Game Menu
    public void DisplayNewGame()
    {
        New_Game.SetActive(true);
        Main_Menu.SetActive(false);
    }

    //Closes the new game menu
    public void ExitNewGame()
    {
        New_Game.SetActive(false);
        Main_Menu.SetActive(true);
    }

    //Displays the Load Game Menu
    public void DisplayLoadGame()
    {
        Main_Menu.SetActive(false);
        Load_Game.SetActive(true);
    }

    //Closes the load game menu
    public void ExitLoadGame()
    {
        Main_Menu.SetActive(true);
        Load_Game.SetActive(false);
    }

    public void DisplaySavedGames()
    {
        
    }

    //Displays the Options Menu
    public void Displayoptions()
    {
        Options_Menu.SetActive(true);
        Main_Menu.SetActive(false);
    }

    //Closes the options menu
    public void Exitoptions()
    {
        Options_Menu.SetActive(false);
        Main_Menu.SetActive(true);
    }

    public void ExitAdvOptions()
    {
        Options_Menu.SetActive(true);
        Adv_Options_Menu.SetActive(false);
    }

    //Displays the Advanced Options Menu
    public void DisplayAdvOptions()
    {
        Options_Menu.SetActive(false);
        Adv_Options_Menu.SetActive(true);
    }

    public void openDCGgamestrellopage()
    {
        Application.OpenURL("https://boards.example/b/roadmap/game-roadmap");
    }

    public void openDCGgamesyoutubechannel()
    {
        Application.OpenURL("https://video.example/channel/studio-channel");
    }

    public void openDCGgamestwitter()
    {
        Application.OpenURL("https://social.example/studio");
    }

    public void openDCGgamesdiscordserver()
    {
        Application.OpenURL("https://chat.example/invite");
    }

    //Sets Quality of the Game.
    public void Quality_Dropdown(int qualityindex)
    {
        QualitySettings.SetQualityLevel(qualityindex);

        //Stores the drop down value as a int cause of savecode for player prefs
        PlayerPrefs.SetInt("Graphics_Quality", qualityindex);
    }

    //Sets Resolution
    public void SetResolution(int resolutionindex)
    {
        // The index must be a valid position in resolutions. This works because the dropdown
        // options are added in the same order as the array.
        Resolution resolution = resolutions[resolutionindex];

        Screen.SetResolution(resolution.width,resolution.height,Screen.fullScreen);
    }

    //Set Vsync values
    public void Vsync(int vsyncindex)
    {
        // Indices outside 0 to 2 leave vSyncCount as it was, but the index is still saved.
        if (vsyncindex == 0)
            QualitySettings.vSyncCount = 0;
        else if (vsyncindex == 1)
            QualitySettings.vSyncCount = 1;
        else if(vsyncindex == 2)
            QualitySettings.vSyncCount = 2;

        //Used for ints when saving. like quality level
        PlayerPrefs.SetInt("Vsync",vsyncindex);
    }

    //Set volume for music in options menu
    public void Volume_Slider_Music(float VolumeSliderMusic)
    {
        Mixer_Music.SetFloat("volumemusic", VolumeSliderMusic);
        PlayerPrefs.SetFloat("Volumeprefmusic", VolumeSliderMusic);
    }

    //Set volume for Sfx in options menu
    public void Volume_Slider_SFX(float VolumeSliderSFX)
    {
        Mixer_SFX.SetFloat("volumesfx",VolumeSliderSFX);
        PlayerPrefs.SetFloat("Volumeprefsfx", VolumeSliderSFX);
    }

    public void Mouse_Sensitivity_Slider(float Mouse_Sens)
    {
        PlayerPrefs.SetFloat("Mouse_Sensitivity", Mouse_Sens);
    }

    public void Reset_Mouse_Sens()
    {
        // Because this is set without notify, Mouse_Sensitivity_Slider does not run, so the stored
        // value stays 3.
        Mouse_Sens_Slider.SetValueWithoutNotify(0.5f);
        PlayerPrefs.SetFloat("Mouse_Sensitivity", 3);
    }

    //Set fullscreen and windowed
    public void fullscreen(bool isfullscreen)
    {
        Screen.fullScreen = isfullscreen;

        if (!isfullscreen)
        {
            Debug.Log("Windowed Mode");
            PlayerPrefs.SetInt("Fullscreen", 0);
        }
        else if(isfullscreen)
        {
            Debug.Log("Fullscreen Mode");
            PlayerPrefs.SetInt("Fullscreen", 1);
        }
            
    }

    //Load sceneindex from buttons
    public void Levelloader(int sceneindex)
    {
        StartCoroutine(Loadasync (sceneindex));
        // The time scale is reset so the loaded scene does not start with a changed or paused time
        // scale.
        Time.timeScale = 1f;
    }

    //Loading scenes with loading bar scripts
    IEnumerator Loadasync(int sceneindex)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneindex);

        loadingscreen.SetActive(true);

        Main_Menu.SetActive(false);

        while(!operation.isDone)
        {
            // LoadSceneAsync reports progress up to 0.9 while loading, so dividing by 0.9
            // stretches that to a full bar, e.g. 0.45 / 0.9 = 0.5, shown as "50%". Clamp01 keeps
            // the bar at 1 when progress reaches 1.0.
            float loadingprogress = Mathf.Clamp01(operation.progress / .9f);

            LoadingBar.value = loadingprogress;

            Loadingpercentage.text = (loadingprogress * 100f).ToString() + "%";

            yield return null;
        }

    }

    private void Update()
    {
        // With the else-if chain, one Escape press closes only the first open menu, checked in
        // this order.
        if(Input.GetKeyDown(KeyCode.Escape) && Options_Menu.activeInHierarchy == true)
        {
            Exitoptions();
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && New_Game.activeInHierarchy == true)
        {
            ExitNewGame();
        }
        else if(Input.GetKeyDown(KeyCode.Escape) && Load_Game.activeInHierarchy == true)
        {
            ExitLoadGame();
        }
        else if(Input.GetKeyDown(KeyCode.Escape) && Adv_Options_Menu.activeInHierarchy == true)
        {
            ExitAdvOptions();
        }

    }
}
