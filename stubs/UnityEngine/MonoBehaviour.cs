// Stands in for the Unity engine: behaviours and their coroutines, stepped once a frame by the host.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        private static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        private static readonly Dictionary<IEnumerator, string> names = new Dictionary<IEnumerator, string>();

        /// <summary>
        /// Runs the named IEnumerator method up to its first yield, then one step each frame.
        /// </summary>
        public void StartCoroutine(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            IEnumerator routine = (IEnumerator)method.Invoke(this, null);
            if (routine.MoveNext())
            {
                coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine));
                names[routine] = methodName;
            }
        }

        /// <summary>
        /// Stops every coroutine of this behaviour that was started under that name.
        /// </summary>
        public void StopCoroutine(string methodName)
        {
            coroutines.RemoveAll(c => c.Key == this && names[c.Value] == methodName);
        }

        /// <summary>
        /// The host's frame: sets Time.deltaTime and steps every running coroutine once; those of
        /// inactive objects stop, as the engine stops them.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            coroutines.RemoveAll(c => !c.Key.gameObject.activeInHierarchy);
            foreach (KeyValuePair<MonoBehaviour, IEnumerator> coroutine in coroutines.ToArray())
            {
                if (!coroutine.Value.MoveNext())
                {
                    coroutines.Remove(coroutine);
                }
            }
        }
    }
}
