/*
 * Runs the game's scripts as a text program: Main builds the scene named by the first argument,
 * then reads commands from standard input and prints a report after each one. Build clears
 * PlayerLoop, creates the objects and fields that one script expects, keeps that script in the
 * static field script, and runs one frame. Command then either runs frames ("wait"), feeds pointer
 * input or trigger messages to the scene, or calls a public parameterless method of the script,
 * and most commands end with one more frame. Show picks its report by the type of script, so Build
 * must run before Command or Show.
 */
using System;
using System.Linq;
using System.Reflection;
using ControlFreak2;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does what the Unity player does for the scripts: builds a scene's objects, runs its frames and
/// passes on the player's presses, one command a line.
/// </summary>
public static class Player
{
    /// <summary>
    /// One frame lasts 1/60 s, so "wait 1" runs 60 frames and "wait 0.2" runs 12.
    /// </summary>
    public const float Frame = 1 / 60f;
    /// <summary>
    /// Set by Build to the scene's main behaviour, or to null for an unknown scene; Command looks
    /// up button methods on it and Show picks its report by its type.
    /// </summary>
    public static MonoBehaviour script;

    public static void Main(string[] args)
    {
        // With no argument the name is empty, which matches no case, so the reply lists the known
        // scenes.
        string scene = args.FirstOrDefault() ?? "";
        Console.WriteLine(Build(scene) ? Show() : "unknown scene: " + scene + " (splash, garage, orbit, spawn, animation, football)");
        string line;
        // ReadLine gives null at the end of input, which ends the program.
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line));
        }
    }

    public static bool Build(string scene)
    {
        // Clears the previous scene's objects, pending Invokes and coroutines, but not PlayerPrefs
        // or Screen, so saved values carry over into the next Build.
        PlayerLoop.NewScene();
        switch (scene)
        {
            case "splash":
                script = new GameObject("splash").AddComponent<SplashController>();
                break;
            case "garage":
                script = Garage();
                break;
            case "orbit":
                // This is the EventTrigger that Command's "drag" and "end" find with
                // FindObjectOfType.
                new GameObject("drag area").AddComponent<EventTrigger>();
                // The tag lets Camera.main find this camera.
                GameObject camera = new GameObject("camera") { tag = "MainCamera" };
                camera.transform.position = new Vector3(0, 0, -10);
                camera.AddComponent<Camera>();
                MouseOrbitScript orbit = camera.AddComponent<MouseOrbitScript>();
                orbit.target = new GameObject("target").transform;
                script = orbit;
                break;
            case "spawn":
                SpawnObjects spawner = new GameObject("spawner").AddComponent<SpawnObjects>();
                spawner.transform.position = new Vector3(0, 2, 0);
                // Each prefab carries a Renderer whose bounds are 1 by 1 by 1.
                spawner.obj = new[] { Prefab("cube"), Prefab("barrel") };
                spawner.objectsize = new Vector3(10, 4, 10);
                spawner.maxprefab = 10;
                script = spawner;
                break;
            case "animation":
                GameObject animated = new GameObject("animated");
                animated.AddComponent<Animator>();
                animationfunctionality flags = animated.AddComponent<animationfunctionality>();
                // Both spawn points start inactive, so GameObject.Find cannot see them until
                // something activates them.
                flags.spawnpoint = Make("spawnpoint", false);
                flags.spawnpoint1 = Make("spawnpoint1", false);
                script = flags;
                break;
            case "football":
                GameObject trigger = new GameObject("trigger");
                // The "enter" command sends OnTriggerEnter to the behaviours on this object.
                trigger.AddComponent<Collider>();
                script = trigger.AddComponent<items>();
                Body("ball", "football");
                Body("crate", "crate");
                break;
            default:
                script = null;
                // No frame runs; the scene stays empty because NewScene has already cleared it.
                return false;
        }
        // This first frame calls Start on every active behaviour, so the first report already
        // shows the state after Start.
        PlayerLoop.RunFrame(Frame);
        return true;
    }

    /// <summary>
    /// Runs one command and returns what the player then sees.
    /// </summary>
    public static string Command(string line)
    {
        // Empty entries are dropped, so "wait   1" still has two words; an empty line gives the
        // verb "".
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string verb = words.FirstOrDefault() ?? "";
        EventTrigger dragArea = UnityEngine.Object.FindObjectOfType<EventTrigger>();
        // Only public instance methods declared on the script's own class and taking no parameters
        // match, so inherited members such as Invoke or StartCoroutine cannot be called by name.
        MethodInfo button = script?.GetType().GetMethod(verb, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
        // "wait" is tested first, so it wins over a script method of the same name; a malformed
        // wait falls through to the other cases.
        if (verb == "wait" && words.Length == 2 && float.TryParse(words[1], out float seconds))
        {
            // The frame count is rounded: "wait 3.4" gives 204 frames and a wait under half a
            // frame gives none. This branch returns without the extra frame the other commands
            // run.
            for (int i = 0; i < Math.Round(seconds / Frame); i++)
            {
                PlayerLoop.RunFrame(Frame);
            }
            return Show();
        }
        // The axes are set before OnDrag so that any drag listener reading CF2Input sees dx and
        // dy; if any check fails, the verb falls through to "end", "enter" and then the script's
        // methods.
        if (verb == "drag" && dragArea && words.Length == 3 && float.TryParse(words[1], out float dx) && float.TryParse(words[2], out float dy))
        {
            CF2Input.SetAxis("Mouse X", dx);
            CF2Input.SetAxis("Mouse Y", dy);
            dragArea.OnDrag(new PointerEventData());
        }
        else if (verb == "end" && dragArea)
        {
            // Zeroing the axes stops later frames from reading the last drag's motion.
            CF2Input.SetAxis("Mouse X", 0);
            CF2Input.SetAxis("Mouse Y", 0);
            dragArea.OnEndDrag(new PointerEventData());
        }
        else if (verb == "enter" && script is items && words.Length == 2 && GameObject.Find(words[1])?.GetComponent<Collider>() is Collider other)
        {
            // Every behaviour on the trigger object with an OnTriggerEnter method gets the other
            // collider.
            script.gameObject.SendMessage("OnTriggerEnter", other);
        }
        else if (button != null)
        {
            button.Invoke(script, null);
        }
        else
        {
            return "unknown command: " + line;
        }
        // The extra frame lets Update react to the command and moves Invoke and coroutine timers
        // on by one frame.
        PlayerLoop.RunFrame(Frame);
        return Show();
    }

    public static string Show()
    {
        // Lists the names of active objects in the order they were created.
        string shown = "shown: " + string.Join(", ", PlayerLoop.objects.Where(go => go.activeSelf).Select(go => go.name));
        string asked = "scene asked for: " + (SceneManager.requestedScene ?? "none");
        // An unknown scene, with script null, matches no case and gets only the list of shown
        // objects.
        switch (script)
        {
            case SplashController:
                return asked + "; screen sleep: " + (Screen.sleepTimeout == SleepTimeout.NeverSleep ? "never" : "system setting");
            case VehicleSelection garage:
                // GetInt gives 0 for a key that was never set, so every key is always listed.
                string[] keys = { "TotalEarning", "Vehicle1", "Vehicle2", "Vehicle3", "Vehicle4", "Vehicle5", "Vehicle", "texture" };
                return $"index {garage.activeObjectIdx}, price \"{garage.vehiclepricetxt.text}\", earnings \"{garage.totalEarningTxt.text}\", loading bar {garage.loadingbar.value}\n"
                    + shown + "\nkeys: " + string.Join(", ", keys.Select(k => k + "=" + PlayerPrefs.GetInt(k))) + "\n" + asked;
            case MouseOrbitScript orbit:
                return $"isDrag {orbit.isDrag}, camera at {orbit.transform.position}, angles {orbit.transform.eulerAngles}";
            case SpawnObjects:
                // Copies are recognised by the "(Clone)" suffix that Instantiate adds to the name.
                GameObject[] copies = PlayerLoop.objects.Where(go => go.name.EndsWith("(Clone)")).ToArray();
                return copies.Length + " copies at " + string.Join(" ", copies.Select(go => go.transform.position));
            case animationfunctionality flags:
                return $"abc {flags.anim.GetBool("abc")}, abc2 {flags.anim.GetBool("abc2")}\n" + shown;
            case items:
                return string.Join(", ", PlayerLoop.objects.Where(go => go.GetComponent<Rigidbody>()).Select(go => go.name + " isKinematic " + go.GetComponent<Rigidbody>().isKinematic));
        }
        return shown;
    }

    static VehicleSelection Garage()
    {
        GameObject holder = new GameObject("vehicleSelectionScript");
        // Inactive while the fields are set, so that Awake and OnEnable find them, as in a loaded scene.
        holder.SetActive(false);
        holder.AddComponent<AudioSource>();
        VehicleSelection garage = holder.AddComponent<VehicleSelection>();
        // Set before the loop below, which fills only fields that are still null, so this one
        // keeps the holder itself.
        garage.vehicleSelectionScript = holder;
        // Every other object field gets an object of its own, named after the field.
        string[] shownAtStart = { "vehicelcam", "vehcicleselectionPanel", "backbutton", "unlockAll" };
        // Only public GameObject fields are filled here; arrays, texts, clips and the slider are
        // set by the lines below.
        foreach (FieldInfo field in typeof(VehicleSelection).GetFields().Where(f => f.FieldType == typeof(GameObject) && f.GetValue(garage) == null))
        {
            // The four names in shownAtStart start active and every other field object starts
            // inactive.
            field.SetValue(garage, Make(field.Name, shownAtStart.Contains(field.Name)));
        }
        // vehicelcam was created by the loop above, so this line depends on that field being a
        // GameObject.
        garage.vehicelcam.tag = "MainCamera";
        garage.vehicelcam.AddComponent<Camera>();
        garage.vehicleList = Enumerable.Range(1, 5).Select(n => Make("vehicle" + n, false)).ToArray();
        // Only the first card starts active, matching activeObjectIdx 0.
        garage.vehicles = Enumerable.Range(1, 5).Select(n => Make("vehicle" + n + " card", n == 1)).ToArray();
        // Prices go by index, so index 1 shows 200 and index 4 shows 800.
        garage.vehicleprice = new[] { 0, 200, 400, 600, 800 };
        garage.Vehicle2Price = 200;
        garage.Vehicle3Price = 400;
        garage.Vehicle4Price = 600;
        garage.Vehicle5Price = 800;
        garage.cameraOffset = new Vector3(0, 0.5f, 0);
        garage.click = new AudioClip { name = "click" };
        garage.SettingsClick = new AudioClip { name = "SettingsClick" };
        garage.totalEarningTxt = new GameObject("totalEarningTxt").AddComponent<Text>();
        garage.vehiclepricetxt = new GameObject("vehiclepricetxt").AddComponent<Text>();
        garage.vehiclepricetxt.text = "0$";
        garage.loadingbar = new GameObject("loadingbar").AddComponent<Slider>();
        // Activating the holder runs Awake and then OnEnable with every field already set; Start
        // follows in Build's first frame.
        holder.SetActive(true);
        return garage;
    }

    static GameObject Make(string name, bool active)
    {
        GameObject go = new GameObject(name);
        go.SetActive(active);
        return go;
    }

    static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        // bounds is a field here, so setting its size changes the renderer's stored bounds
        // directly.
        prefab.AddComponent<Renderer>().bounds.size = new Vector3(1, 1, 1);
        return prefab;
    }

    static void Body(string name, string tag)
    {
        GameObject body = new GameObject(name) { tag = tag };
        // Bodies start kinematic; the football test checks which of them the trigger turns
        // non-kinematic.
        body.AddComponent<Rigidbody>().isKinematic = true;
        body.AddComponent<Collider>();
    }
}
