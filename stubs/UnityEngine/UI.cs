// A stand-in for Unity's UI and events: the members the game's scripts call, and the scene
// listeners that the host sets as Unity's scene files would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<(Object target, string method, string argument)> persistent = new List<(Object, string, string)>();
        readonly List<UnityAction> listeners = new List<UnityAction>();

        /// <summary>
        /// A listener as a scene or prefab sets it: a target, a public method of it, and an optional
        /// string argument.
        /// </summary>
        public void AddPersistentListener(Object target, string method, string argument = null)
        {
            persistent.Add((target, method, argument));
        }

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        /// <summary>
        /// Removes the listeners added at run time; the scene's stay.
        /// </summary>
        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        /// <summary>
        /// Calls the scene's listeners, then the run-time ones, skipping those whose target was
        /// destroyed.
        /// </summary>
        public void Invoke()
        {
            foreach (var (target, method, argument) in persistent.ToList().Where(call => !call.target.destroyed))
            {
                var arguments = argument == null ? new object[0] : new object[] { argument };
                target.GetType().GetMethod(method, arguments.Select(_ => typeof(string)).ToArray()).Invoke(target, arguments);
            }
            foreach (var call in listeners.ToList().Where(call => !(call.Target is Object target && target.destroyed)))
            {
                call();
            }
        }

        internal UnityEvent CopyPersistent(Func<Object, Object> remap)
        {
            var copy = new UnityEvent();
            foreach (var (target, method, argument) in persistent) copy.AddPersistentListener(remap(target), method, argument);
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = Color.black;
    }

    public class Image : Component
    {
        public Color color = Color.white;
    }

    public class Button : Component
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
