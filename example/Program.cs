// Console host of the title menu: does the engine's part (the scene's objects, Awake, Start, Update, the controls).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Set when Application.quitting fires; Handle_Line returns its negation, so the read loop in
    /// Main stops after the frame that quit. It is never reset.
    /// </summary>
    static bool quit;

    static Host()
    {
        Application.quitting += () => quit = true;
    }

    public static void Main()
    {
        Tite_Menu_Manager menu = Build_Menu();
        var resolution = menu.Resolution_Dropdown;
        // Prints each option, with the one selected in Start in brackets.
        Console.WriteLine("Resolutions: " + string.Join(", ", resolution.options.Select((option, i) => i == resolution.value ? "[" + option.text + "]" : option.text)));
        Console.WriteLine("Controls: quality " + menu.Graphics_Drop_Down.value + ", VSync " + menu.Vsync_Dropdown.value + ", fullscreen " + menu.Fullscreen.isOn
            + ", music " + menu.Volumeslidermusic.value + ", SFX " + menu.Volumeslidersfx.value);
        string line;
        // Stops at the end of input or once a line quits the game.
        while ((line = Console.ReadLine()) != null && Handle_Line(menu, line)) { }
    }

    //Sets every field as the scene would, with only Main_Menu active, then starts the menu
    public static Tite_Menu_Manager Build_Menu()
    {
        var menu = new Tite_Menu_Manager();
        foreach (FieldInfo field in typeof(Tite_Menu_Manager).GetFields())
        {
            if (field.FieldType == typeof(GameObject))
            {
                // The screen takes its field's name, which Active_Screens later prints.
                var screen = new GameObject(field.Name);
                screen.SetActive(field.Name == "Main_Menu");
                field.SetValue(menu, screen);
            }
            else if (field.FieldType.IsClass)
                field.SetValue(menu, Activator.CreateInstance(field.FieldType));
        }
        // Awake runs before Start, as in the engine; SendMessage flags Awake so the mixers ignore
        // volumes set there.
        menu.SendMessage("Awake");
        menu.SendMessage("Start");
        return menu;
    }

    //One line is one frame: a control pressed or Escape down, then Update. False once the game quits.
    public static bool Handle_Line(Tite_Menu_Manager menu, string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Only a line that is exactly Escape presses the key; any other line clears it, so the key
        // is down for one frame only.
        Input.keyDown = line == "Escape" ? KeyCode.Escape : KeyCode.None;
        // DeclaredOnly keeps inherited members such as SendMessage from being typed as controls.
        MethodInfo control = words.Length == 0 ? null : typeof(Tite_Menu_Manager).GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);
        try
        {
            // The second word is converted to the control's first parameter type:
            // "Volume_Slider_SFX -5.5" gives the float -5.5, while "Vsync fast" or a missing
            // argument throws and is caught below. Further words are ignored.
            if (control != null)
                menu.SendMessage(words[0], words.Length < 2 ? null : Convert.ChangeType(words[1], control.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture));
            else if (Input.keyDown == KeyCode.None)
                Console.WriteLine("The menu has no " + line);
        }
        catch (Exception e)
        {
            // Reflection wraps what the control throws, so GetBaseException gives the inner
            // message.
            Console.WriteLine("Cannot do " + line + ": " + e.GetBaseException().Message);
        }
        // Update runs even when no control matched or the call failed; Escape is handled there.
        menu.SendMessage("Update");

        menu.Mixer_Music.GetFloat("volumemusic", out float music);
        menu.Mixer_SFX.GetFloat("volumesfx", out float sfx);
        Console.WriteLine("Screens: " + Active_Screens(menu) + " | Loading bar: " + menu.LoadingBar.value + " " + menu.Loadingpercentage.text);
        Console.WriteLine("Quality " + QualitySettings.GetQualityLevel() + ", VSync " + QualitySettings.vSyncCount + ", " + Screen.width + " x " + Screen.height
            + ", fullscreen " + Screen.fullScreen + ", music " + music + ", SFX " + sfx + ", mouse sensitivity " + PlayerPrefs.GetFloat("Mouse_Sensitivity"));
        return !quit;
    }

    public static string Active_Screens(Tite_Menu_Manager menu)
    {
        // OfType skips fields that are not GameObjects or are null.
        return string.Join(", ", typeof(Tite_Menu_Manager).GetFields().Select(field => field.GetValue(menu))
            .OfType<GameObject>().Where(screen => screen.activeInHierarchy).Select(screen => screen.name));
    }
}
