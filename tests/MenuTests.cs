/*
 * Drives the title menu through the host as a player would: each test builds a menu with
 * Host.Build_Menu, plays lines through Handle_Line and checks the engine settings, the saved prefs
 * and the active screens. PlayerPrefs, QualitySettings and Screen are static, so values one test
 * sets stay for the tests after it. Saved prefs go to a temporary file chosen before any test
 * runs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

//One class, as the engine's state is static; each test goes through the host's build of the menu and its typed lines
public class MenuTests
{
    static MenuTests()
    {
        // PlayerPrefs reads this variable once, when it is initialized, so it must be set before
        // the first PlayerPrefs call; GetTempFileName creates an empty file, so prefs start with
        // no keys.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetTempFileName());
    }

    /// <summary>
    /// Each step plays one line as a frame, then expects the active screens, comma separated, after
    /// it.
    /// </summary>
    static void Play(Tite_Menu_Manager menu, params (string line, string screens)[] steps)
    {
        foreach (var (line, screens) in steps)
        {
            Host.Handle_Line(menu, line);
            Assert.Equal(screens, Host.Active_Screens(menu));
        }
    }

    [Fact]
    public void Start_restores_saved_settings()
    {
        // Saved before the menu is built so that Start finds them.
        PlayerPrefs.SetInt("Graphics_Quality", 4);
        PlayerPrefs.SetInt("Vsync", 1);
        PlayerPrefs.SetInt("Fullscreen", 1);
        PlayerPrefs.SetFloat("Volumeprefmusic", -12.5f);
        PlayerPrefs.SetFloat("Volumeprefsfx", -30f);

        Tite_Menu_Manager menu = Host.Build_Menu();

        Assert.Equal((4, 1), (QualitySettings.GetQualityLevel(), QualitySettings.vSyncCount));
        menu.Mixer_Music.GetFloat("volumemusic", out float music);
        menu.Mixer_SFX.GetFloat("volumesfx", out float sfx);
        // The mixers ignore writes during Awake, so these values show that Start applied the saved
        // volumes.
        Assert.Equal((-12.5f, -30f), (music, sfx));
        Assert.Equal((4, 1, true, -12.5f, -30f), (menu.Graphics_Drop_Down.value, menu.Vsync_Dropdown.value, menu.Fullscreen.isOn, menu.Volumeslidermusic.value, menu.Volumeslidersfx.value));
    }

    [Fact]
    public void Start_lists_resolutions_and_selects_the_current_one()
    {
        // 2560 x 1440 is the third mode, so the dropdown must select index 2.
        Screen.SetResolution(2560, 1440, true);

        Tite_Menu_Manager menu = Host.Build_Menu();

        Assert.Equal(Screen.resolutions.Select(r => r.width + " x " + r.height), menu.Resolution_Dropdown.options.Select(o => o.text));
        Assert.Equal("2560 x 1440", menu.Resolution_Dropdown.options[menu.Resolution_Dropdown.value].text);
    }

    [Fact]
    public void Screens_open_and_close_back()
    {
        Play(Host.Build_Menu(), ("DisplayNewGame", "New_Game"), ("ExitNewGame", "Main_Menu"), ("DisplayLoadGame", "Load_Game"), ("ExitLoadGame", "Main_Menu"),
            ("Displayoptions", "Options_Menu"), ("DisplayAdvOptions", "Adv_Options_Menu"), ("ExitAdvOptions", "Options_Menu"), ("Exitoptions", "Main_Menu"));
    }

    [Fact]
    public void Escape_closes_the_open_screen()
    {
        // Escape takes the same way back as the Exit controls, one screen per press.
        Play(Host.Build_Menu(), ("DisplayNewGame", "New_Game"), ("Escape", "Main_Menu"), ("DisplayLoadGame", "Load_Game"), ("Escape", "Main_Menu"),
            ("Displayoptions", "Options_Menu"), ("DisplayAdvOptions", "Adv_Options_Menu"), ("Escape", "Options_Menu"), ("Escape", "Main_Menu"));
    }

    [Fact]
    public void Settings_apply_and_are_saved()
    {
        Tite_Menu_Manager menu = Host.Build_Menu();
        // SetResolution 0 picks the first mode, 1280 x 720; "Vsync fast" cannot be read as a
        // number, so Handle_Line catches the failure and VSync stays 2; "fullscreen false" is
        // saved as 0.
        foreach (string line in new[] { "Quality_Dropdown 3", "SetResolution 0", "Vsync 2", "Vsync fast", "fullscreen false", "Volume_Slider_Music -20", "Volume_Slider_SFX -5.5" })
            Host.Handle_Line(menu, line);

        menu.Mixer_Music.GetFloat("volumemusic", out float music);
        menu.Mixer_SFX.GetFloat("volumesfx", out float sfx);
        Assert.Equal((3, 1280, 720, 2, false, -20f, -5.5f), (QualitySettings.GetQualityLevel(), Screen.width, Screen.height, QualitySettings.vSyncCount, Screen.fullScreen, music, sfx));
        Assert.Equal((3, 2, 0), (PlayerPrefs.GetInt("Graphics_Quality"), PlayerPrefs.GetInt("Vsync"), PlayerPrefs.GetInt("Fullscreen")));
        Assert.Equal((-20f, -5.5f), (PlayerPrefs.GetFloat("Volumeprefmusic"), PlayerPrefs.GetFloat("Volumeprefsfx")));
    }

    [Fact]
    public void Mouse_sensitivity_and_its_reset_are_saved()
    {
        Tite_Menu_Manager menu = Host.Build_Menu();

        Host.Handle_Line(menu, "Mouse_Sensitivity_Slider 0.8");
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("Mouse_Sensitivity"));

        Host.Handle_Line(menu, "Reset_Mouse_Sens");
        // The reset saves 3 but moves the slider to 0.5, so both are checked.
        Assert.Equal(3f, PlayerPrefs.GetFloat("Mouse_Sensitivity"));
        Assert.Equal(0.5f, menu.Mouse_Sens_Slider.value);
    }

    [Fact]
    public void Levelloader_fills_the_loading_bar()
    {
        Tite_Menu_Manager menu = Host.Build_Menu();

        // The stub's StartCoroutine runs the whole load within this one line, so the bar is
        // already full when it returns.
        Host.Handle_Line(menu, "Levelloader 1");

        Assert.Equal("loadingscreen", Host.Active_Screens(menu));
        Assert.Equal((1f, "100%"), (menu.LoadingBar.value, menu.Loadingpercentage.text));
    }

    [Fact]
    public void Links_open_and_quit_ends_the_game()
    {
        Tite_Menu_Manager menu = Host.Build_Menu();
        var output = new StringWriter();
        Console.SetOut(output);

        foreach (string link in new[] { "openDCGgamestrellopage", "openDCGgamesyoutubechannel", "openDCGgamestwitter", "openDCGgamesdiscordserver" })
            Assert.True(Host.Handle_Line(menu, link));
        // Quit_Game raises Application.quitting, which sets the host's flag, so this and every
        // later line return false.
        Assert.False(Host.Handle_Line(menu, "Quit_Game"));

        // Distinct makes sure each link control opened a different address.
        Assert.Equal(4, output.ToString().Split('\n').Where(line => line.StartsWith("Opening https://")).Distinct().Count());
    }
}
