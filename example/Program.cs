using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the scene, then reads host events from standard input, one a line, until
/// the input ends. Its physics stand-in sets the boat on the water and sends the contacts.
/// </summary>
public static class Program
{
    static Player boat;
    static bool onWater;
    static readonly HashSet<Collider> inside = new HashSet<Collider>();

    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Start()
    {
        Scene.Register();
        SceneManager.LoadScene(Scene.Name);
        Host.Physics = Step;
        // The engine shows a first frame before anything can be touched.
        Host.Frame();
    }

    /// <summary>One host event: press, release, frames N, jump V, stop, call Type.Method [arg], screen.</summary>
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "press":
                Input.Press();
                break;
            case "release":
                Input.Release();
                break;
            case "frames":
                Host.Frames(int.Parse(words[1]));
                break;
            case "jump":
                Jump(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "stop":
                boat.GetComponent<Rigidbody>().velocity = Vector3.zero;
                break;
            case "call":
                Call(words[1], string.Join(" ", words.Skip(2)));
                break;
            case "screen":
                Screen(Host.Objects.First(g => g.name == "Canvas").transform, "");
                break;
            default:
                Console.WriteLine("unknown event: " + line);
                break;
        }
    }

    /// <summary>What a button, toggle or field does: that public method of the scene's component (or a static one).</summary>
    static void Call(string target, string argument)
    {
        var dot = target.LastIndexOf('.');
        var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).First(t => t.Name == target.Substring(0, dot));
        var method = type.GetMethod(target.Substring(dot + 1));
        var component = method.IsStatic ? null : Host.Objects.Select(g => g.GetComponent(type)).First(c => c != null);
        var parameters = method.GetParameters().Select(p => Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        method.Invoke(component, parameters);
    }

    static void Screen(Transform node, string indent)
    {
        if (!node.gameObject.activeInHierarchy)
        {
            return;
        }
        var text = node.GetComponent<Text>()?.text ?? node.GetComponent<InputField>()?.text;
        var toggle = node.GetComponent<Toggle>();
        var button = node.GetComponent<Button>();
        Console.WriteLine(indent + node.name
            + (text != null ? ": " + text.Replace("\n", " ") : "")
            + (toggle != null ? (toggle.isOn ? ": on" : ": off") : "")
            + (button != null && !button.interactable ? " (disabled)" : ""));
        for (int i = 0; i < node.childCount; i++)
        {
            Screen(node.GetChild(i), indent + "  ");
        }
    }

    /// <summary>A wave throws the boat up: it leaves the water at that speed.</summary>
    static void Jump(float speed)
    {
        if (!onWater)
        {
            return;
        }
        onWater = false;
        var body = boat.GetComponent<Rigidbody>();
        body.velocity = new Vector3(body.velocity.x, speed, body.velocity.z);
        foreach (var hull in new[] { boat.BackCollider, boat.FrontCollider })
        {
            boat.SendMessage("OnCollisionExit", Contact(hull));
        }
    }

    static Collision Contact(Transform hull)
    {
        return new Collision { contacts = new[] { new ContactPoint { point = hull.position } } };
    }

    /// <summary>
    /// Run after the bodies move: a falling boat that reaches its resting height over the water
    /// is set there and touches it (upright: both hull points, then it lies flat; upside down: the
    /// water's trigger); on the water it stays at that height. Entering a trigger box sends OnTriggerEnter.
    /// </summary>
    static void Step()
    {
        var player = Host.Find<Player>();
        if (player != boat)
        {
            boat = player;
            onWater = false;
            inside.Clear();
        }
        var body = boat.GetComponent<Rigidbody>();
        var position = boat.transform.position;
        var water = Host.Objects.Where(g => g.CompareTag("Wave") && g.activeInHierarchy).Select(g => g.GetComponent<BoxCollider>()).FirstOrDefault(w =>
        {
            w.Bounds(out var min, out var max);
            return position.x >= min.x && position.x <= max.x;
        });
        if (!body.isKinematic && water != null)
        {
            water.Bounds(out _, out var top);
            float rest = top.y + Scene.RestHeight;
            if (onWater && position.y > rest + 0.01f)
            {
                onWater = false;
            }
            if (onWater || position.y <= rest)
            {
                boat.transform.position = new Vector3(position.x, rest, position.z);
                body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
                if (!onWater)
                {
                    onWater = true;
                    if (boat.transform.up.y > 0)
                    {
                        boat.SendMessage("OnCollisionEnter", Contact(boat.BackCollider));
                        boat.SendMessage("OnCollisionEnter", Contact(boat.FrontCollider));
                        // Once the landing is judged, the water levels the boat.
                        boat.transform.eulerAngles = new Vector3(0, boat.transform.eulerAngles.y, 0);
                    }
                    else
                    {
                        boat.SendMessage("OnTriggerEnter", water);
                    }
                }
            }
        }
        foreach (var trigger in Host.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<BoxCollider>()).Where(c => c != null && c.isTrigger && c.enabled).ToList())
        {
            trigger.Bounds(out var min, out var max);
            if (!Physics.Inside(boat.transform.position, min, max))
            {
                inside.Remove(trigger);
            }
            else if (inside.Add(trigger))
            {
                boat.SendMessage("OnTriggerEnter", trigger);
            }
        }
    }
}
