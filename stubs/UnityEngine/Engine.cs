// A stand-in for the Unity engine: its scene, player loop and time.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The engine's part: the scene's objects and the player loop, run one frame at a time by
    /// the host.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();

        /// <summary>
        /// How many frames have run; an input action counts as triggered in the frame it waits for.
        /// </summary>
        internal static int frame;

        /// <summary>
        /// Runs one frame of 0.02 s. afterPhysics is the host's part of the physics step, such as
        /// contacts; it runs only when the step does.
        /// </summary>
        public static void RunFrame(Action afterPhysics = null)
        {
            foreach (MonoBehaviour script in Scripts().Where(s => !s.awoken))
            {
                script.awoken = true;
                script.Call("Awake");
                script.Call("OnEnable");
            }
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                script.Call("Start");
            }
            if (Time.timeScale > 0)
            {
                foreach (MonoBehaviour script in Scripts())
                {
                    script.Call("FixedUpdate");
                }
                foreach (GameObject obj in scene.Where(o => o.activeSelf).ToList())
                {
                    obj.GetComponent<Rigidbody>()?.Step();
                }
                afterPhysics?.Invoke();
            }
            foreach (MonoBehaviour script in Scripts())
            {
                script.Call("Update");
            }
            frame++;
        }

        /// <summary>
        /// Empties the scene, so that a level can be loaded again.
        /// </summary>
        public static void Clear()
        {
            foreach (MonoBehaviour script in Scripts().Where(s => s.awoken))
            {
                script.Call("OnDisable");
            }
            scene.Clear();
        }

        /// <summary>
        /// The scripts of the scene's active objects, as they stand now.
        /// </summary>
        private static List<MonoBehaviour> Scripts()
        {
            return scene.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }
    }

    /// <summary>
    /// The frame's time.
    /// </summary>
    public static class Time
    {
        public static float timeScale = 1;

        public static float deltaTime => 0.02f * timeScale;
    }

    /// <summary>
    /// The running game.
    /// </summary>
    public static class Application
    {
        /// <summary>
        /// Set by Quit, for the host to end the game.
        /// </summary>
        public static bool isQuitting;

        public static void Quit()
        {
            isQuitting = true;
        }
    }
}
