/*
 * Drives the game scripts without the Unity editor: the constructor builds the scene with
 * Scene.Build, then calls every behaviour's Awake and after that every Start, by reflection. Run
 * takes one text command and either advances frames for a wait, or finds a public method by type
 * and name, converts the remaining words to its parameters and invokes it on the scene's component
 * or the type's Instance. Screen renders the active tree as indented text. Objects is the
 * traversal all three use, so its order decides which behaviour wakes first and which component a
 * command reaches.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: builds the scene, calls Awake then Start on its behaviours, runs frames and
/// carries out typed commands: "Type.Method args" or "wait SECONDS".
/// </summary>
public class Host
{
    /// <summary>
    /// Length of one simulated frame in seconds; a wait advances time in steps of this size.
    /// </summary>
    public const float FrameTime = 1f / 30;

    public readonly GameObject root;

    public Host()
    {
        root = Scene.Build();
        // All behaviours are gathered once, before any message is sent, so Awake runs on every one
        // before the first Start; GameManager.Start relies on this, since the Instance values it
        // reads are set in Awake.
        List<MonoBehaviour> behaviours = Objects().SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
        foreach (string message in new[] { "Awake", "Start" })
        {
            foreach (MonoBehaviour behaviour in behaviours)
            {
                // Found by reflection whether public or not, because Awake and Start are usually
                // private; a behaviour without the method is passed over.
                MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method != null)
                {
                    method.Invoke(behaviour, null);
                }
            }
        }
    }

    /// <summary>
    /// Carries out one command; a call prints what it returns, and a failed call prints why.
    /// </summary>
    public void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words[0] == "wait")
        {
            // The limit is parsed again on each pass and time grows by 1/30 per frame, so wait 1
            // runs frames until the summed time reaches 1, about 30 frames.
            for (float time = 0; time < float.Parse(words[1], CultureInfo.InvariantCulture); time += FrameTime)
            {
                MonoBehaviour.RunFrame(FrameTime);
            }
            return;
        }
        int dot = words[0].LastIndexOf('.');
        // For GameManager.Start the last dot is at index 11, giving type GameManager and method
        // Start; the type is looked up by full name in the assembly that holds GameManager.
        Type type = typeof(GameManager).Assembly.GetType(words[0].Substring(0, Math.Max(dot, 0)));
        // A method matches on its name and on having exactly as many parameters as there are words
        // after the command, so PlayerData.AddPropNum Key 5 needs two; the first match wins.
        MethodInfo method = type == null ? null : type.GetMethods().FirstOrDefault(m => m.Name == words[0].Substring(dot + 1) && m.GetParameters().Length == words.Length - 1);
        if (method == null)
        {
            Console.WriteLine("no such command: " + line);
            return;
        }
        try
        {
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = new object[parameters.Length];
            for (int i = 0; i < args.Length; i++)
            {
                Type parameterType = parameters[i].ParameterType;
                // Enum parameters take a member name, such as Key for PropType; other types go
                // through Convert.ChangeType with the invariant culture, so 2.5 reads as a float
                // whatever the machine's locale.
                args[i] = parameterType.IsEnum ? Enum.Parse(parameterType, words[i + 1]) : Convert.ChangeType(words[i + 1], parameterType, CultureInfo.InvariantCulture);
            }
            // Static methods are called with no target; instance methods are called on the object
            // Target returns.
            object result = method.Invoke(method.IsStatic ? null : Target(type), args);
            if (method.ReturnType != typeof(void))
            {
                // Sequences other than strings are joined with commas, so a List<int> of 3 and 5
                // prints => 3,5.
                Console.WriteLine("=> " + (result is System.Collections.IEnumerable && !(result is string) ? string.Join(",", ((System.Collections.IEnumerable)result).Cast<object>()) : result));
            }
        }
        catch (Exception e)
        {
            // Reflection wraps exceptions thrown inside the invoked method, so the inner
            // exception's message is printed when there is one.
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
    }

    /// <summary>
    /// What the screen shows: each active object, indented under its parent, with its text, sprite or
    /// playing particles.
    /// </summary>
    public string Screen()
    {
        StringBuilder screen = new StringBuilder();
        // Inactive objects and everything under them are skipped; the rest keep the depth-first
        // order of Objects.
        foreach (GameObject obj in Objects().Where(o => o.activeInHierarchy))
        {
            int depth = 0;
            // Depth counts ancestors: the root is at depth 0, its children are indented by 2
            // spaces.
            for (Transform parent = obj.transform.parent; parent != null; parent = parent.parent)
            {
                depth++;
            }
            string indent = new string(' ', depth * 2);
            Text text = obj.GetComponent<Text>();
            Image image = obj.GetComponent<Image>();
            ParticleSystem particle = obj.GetComponent<ParticleSystem>();
            screen.Append(indent + obj.name);
            if (text != null && !string.IsNullOrEmpty(text.text))
            {
                // Each further line of a multi-line text gets the object's indent plus three
                // spaces, so it stays under its owner.
                screen.Append(" \"" + text.text.Replace("\n", "\n" + indent + "   ") + "\"");
            }
            if (image != null && image.sprite != null)
            {
                screen.Append(" [" + image.sprite.name + "]");
            }
            if (particle != null && particle.isPlaying)
            {
                screen.Append(" (playing)");
            }
            screen.AppendLine();
        }
        return screen.ToString();
    }

    /// <summary>
    /// The scene's component of that type, else the type's Instance.
    /// </summary>
    private object Target(Type type)
    {
        // The first object in depth-first order that carries a component of that type supplies the
        // target.
        Component component = Objects().Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null);
        if (component != null)
        {
            return component;
        }
        PropertyInfo property = type.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);
        // FlattenHierarchy lets an Instance declared on a base class be found, as with the IData
        // tables; PlayerData's Instance is a field, which is why the field lookup follows.
        return property != null ? property.GetValue(null) : type.GetField("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy).GetValue(null);
    }

    /// <summary>
    /// A pre-order depth-first walk from root, yielded lazily; children are pushed last to first so
    /// they pop in sibling order: a parent, then its first child's whole subtree, then the next
    /// child's.
    /// </summary>
    private IEnumerable<GameObject> Objects()
    {
        Stack<Transform> stack = new Stack<Transform>();
        stack.Push(root.transform);
        while (stack.Count > 0)
        {
            Transform transform = stack.Pop();
            yield return transform.gameObject;
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                stack.Push(transform.GetChild(i));
            }
        }
    }
}
