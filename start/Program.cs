// The start: plays the Unity engine's part. It builds the maze, and the scare scene when Human asks
// for it, in code; calls the scripts as the engine does, a frame for each line of standard input;
// and prints what the player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the game's scripts without the engine. It builds the maze objects in code and sends Start
/// to each, then handles standard input line by line: each line's contacts, click and arrow keys
/// are applied, then that many frames of Update and due invokes run. Game time, held keys, the
/// scene request and the quit flag are shared statics that Main resets and the scripts read or set.
/// When a script asks for a scene, the maze is printed once more and replaced by the scare scene's
/// camera and button.
/// </summary>
public static class Program
{
    // In Human's order: gate1 is the golden gate.
    static readonly string[] colours = { "gold", "darkBlue", "orange", "lightBlue", "green", "red", "purple", "pink" };
    /// <summary>
    /// Matched to colours by index, so each gate and key gets the colour it is named for.
    /// </summary>
    static readonly Color[] rgb = { new(1, 0.84f, 0), new(0, 0, 0.55f), new(1, 0.65f, 0), new(0.68f, 0.85f, 0.9f), new(0, 1, 0), new(1, 0, 0), new(0.5f, 0, 0.5f), new(1, 0.75f, 0.8f) };
    static readonly Dictionary<string, KeyCode> arrows = new() { ["up"] = KeyCode.UpArrow, ["down"] = KeyCode.DownArrow, ["left"] = KeyCode.LeftArrow, ["right"] = KeyCode.RightArrow };
    /// <summary>
    /// Set by the handler below when a script calls Application.Quit; it stops both the frame loop
    /// and the input loop.
    /// </summary>
    static bool quit;

    /// <summary>
    /// Subscribed once per process, while Main resets the flag, so repeated runs in one process
    /// each start unquit.
    /// </summary>
    static Program() => Application.quitting += () => quit = true;

    public static void Main()
    {
        // Numbers print with a dot and "wait 2.9" parses the same on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        quit = false;
        SceneManager.loading = null;
        Time.time = 0;
        // A power-of-two frame length keeps game time exact: 64 frames add up to 1 second with no
        // rounding drift.
        Time.deltaTime = 1 / 64f;

        var scene = new List<GameObject>();
        // Every object must go through here: only listed objects get Start, Update and RunInvokes,
        // in the order they were added.
        GameObject Add(string name, string tag = null)
        {
            var added = new GameObject(name) { tag = tag };
            scene.Add(added);
            return added;
        }

        // The maze: the player, a gate and a key of each colour (three golden keys), the camera.
        var player = Add("player");
        var animator = player.AddComponent<Animator>();
        var human = player.AddComponent<Human>();
        human.keyInfo = Add("keyInfo").AddComponent<Text>();
        human.collectSound = Add("collectSound").AddComponent<AudioSource>();
        human.winSound = Add("winSound").AddComponent<AudioSource>();
        human.unlockDoorSound = Add("unlockDoorSound").AddComponent<AudioSource>();
        var gates = new List<GameObject>();
        for (int i = 0; i < colours.Length; i++)
        {
            // Human needs a public field per colour and gate1 to gate8; index i fills gate i+1, so
            // gold lands in gate1.
            typeof(Human).GetField(colours[i]).SetValue(human, new Material { color = rgb[i] });
            var gate = Add(colours[i] + " gate", "Gate");
            gate.AddComponent<MeshRenderer>().material = new Material { color = rgb[i] };
            typeof(Human).GetField("gate" + (i + 1)).SetValue(human, gate);
            gates.Add(gate);
            // Gold gets three keys that share the name "gold key"; every other colour gets one.
            for (int k = 0; k < (i == 0 ? 3 : 1); k++)
            {
                var key = Add(colours[i] + " key", "Key");
                key.AddComponent<MeshRenderer>().material = new Material { color = rgb[i] };
                key.AddComponent<Collider>();
            }
        }
        var camera = Add("camera");
        camera.AddComponent<MainCamera>().humanHead = player;
        MainCameraScareScene scare = null;

        void Show()
        {
            // Once the scare scene exists, the maze objects are gone and only the button's state
            // is printed.
            if (scare == null)
            {
                Console.WriteLine($"player {Show3(player.transform.position)} heading {Show1(player.transform.eulerAngles.y)} {(animator.GetBool("WalksParam") ? "walking" : "standing")}");
                Console.WriteLine($"camera {Show3(camera.transform.position)} looking {Show3(camera.transform.eulerAngles)}");
                Console.WriteLine("keys " + human.keyInfo.text);
                Console.WriteLine("gates " + string.Join(" ", gates.Select(g => g.name.Split(' ')[0] + " " + Show1(g.transform.position.y))));
            }
            else
                Console.WriteLine("cancel button " + (scare.cancelButton.gameObject.activeSelf ? "shown" : "hidden"));
        }

        foreach (var started in scene)
            started.SendMessage("Start");

        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // The line's contacts and click come first, then its frames with the arrows held.
            Input.held.Clear();
            int frames = 1;
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < words.Length; i++)
            {
                if (arrows.TryGetValue(words[i], out var arrow))
                    Input.held.Add(arrow);
                else if (words[i] == "wait" && i + 1 < words.Length && float.TryParse(words[++i], out float seconds))
                    frames = (int)(seconds / Time.deltaTime);
                else if (words[i] == "click" && scare != null && scare.cancelButton.gameObject.activeSelf)
                    scare.OnCancelButtonClick();
                else if ((words[i] == "key" || words[i] == "gate") && i + 1 < words.Length)
                {
                    // Only active objects match. Once an object is inactive it can't be touched
                    // again, and the next one of that name, such as another gold key, is found
                    // instead.
                    var touched = scene.FirstOrDefault(o => o.activeSelf && o.name == words[i + 1] + " " + words[i]);
                    i++;
                    // Keys arrive as trigger contacts with their collider, and anything else, such
                    // as a gate, as a collision. A name that isn't found does nothing.
                    if (touched?.tag == "Key")
                        player.SendMessage("OnTriggerEnter", touched.GetComponent<Collider>());
                    else if (touched != null)
                        player.SendMessage("OnCollisionEnter", new Collision { gameObject = touched });
                }
            }

            for (int frame = 0; frame < frames && !quit; frame++)
            {
                // Time moves before Update, so an Invoke with delay 0 made during Update runs in
                // the same frame's RunInvokes.
                Time.time += Time.deltaTime;
                foreach (var updated in scene)
                    updated.SendMessage("Update");
                foreach (var updated in scene)
                    updated.SendMessage("RunInvokes");

                // The scene is swapped between frames, so no maze object gets a message after the
                // request. The line's remaining frames run on the new scene.
                if (SceneManager.loading != null)
                {
                    // The maze as last seen, then the scare scene: the camera and its hidden button.
                    Show();
                    Console.WriteLine("scene " + SceneManager.loading);
                    SceneManager.loading = null;
                    scene.Clear();
                    scare = Add("camera").AddComponent<MainCameraScareScene>();
                    scare.cancelButton = Add("cancelButton").AddComponent<Button>();
                    scare.cancelButton.gameObject.SetActive(false);
                    foreach (var started in scene)
                        started.SendMessage("Start");
                }
            }
            // One print per input line, after all of its frames.
            Show();
        }
        if (quit)
            Console.WriteLine("game quit");
    }

    // Rounded, with no minus sign on zero.
    static string Show1(float value) => (MathF.Round(value, 2) + 0f).ToString("F2");
    /// <summary>
    /// Each part goes through Show1, which adds 0f so a value that rounds to minus zero prints as
    /// 0.00.
    /// </summary>
    static string Show3(Vector3 v) => $"{Show1(v.x)} {Show1(v.y)} {Show1(v.z)}";
}
