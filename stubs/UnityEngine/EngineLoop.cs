// The stand-in's own frame loop, the part that Unity keeps inside: each frame runs Start, Update, the coroutines
// and the destroys that are due, in Unity's order, then game time moves on. The host and the tests call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Unity's frame time follows the device; here each frame moves game time on by exactly
        /// 0.05 s, so Run(1) runs 20 frames and Run(120) runs 2400.
        /// </summary>
        public const float FrameTime = 0.05f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(Object target, float time)> destroys = new List<(Object target, float time)>();
        internal static KeyCode keyUp;
        private static List<Routine> routines = new List<Routine>();
        private static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        private static KeyCode released;
        private static int frame;

        public static void Reset()
        {
            EngineLoop.objects.Clear();
            EngineLoop.destroys.Clear();
            EngineLoop.routines.Clear();
            EngineLoop.started.Clear();
            Time.time = 0f;
            Application.loadedLevelName = string.Empty;
        }

        public static void ReleaseKey(KeyCode key)
        {
            EngineLoop.released = key;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / EngineLoop.FrameTime); i++)
            {
                EngineLoop.RunFrame();
            }
        }

        public static void RunFrame()
        {
            EngineLoop.frame++;
            EngineLoop.keyUp = EngineLoop.released;
            EngineLoop.released = KeyCode.None;
            foreach (MonoBehaviour behaviour in EngineLoop.ActiveBehaviours())
            {
                if (behaviour && EngineLoop.started.Add(behaviour))
                {
                    EngineLoop.Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in EngineLoop.ActiveBehaviours())
            {
                if (behaviour && EngineLoop.started.Contains(behaviour))
                {
                    EngineLoop.Call(behaviour, "Update");
                }
            }
            foreach (Routine routine in EngineLoop.routines.ToArray())
            {
                if (routine.due <= Time.time && routine.frame < EngineLoop.frame)
                {
                    EngineLoop.Step(routine);
                }
            }
            foreach ((Object target, float time) destroy in EngineLoop.destroys.ToArray())
            {
                if (destroy.time <= Time.time)
                {
                    EngineLoop.destroys.Remove(destroy);
                    destroy.target.DestroyNow();
                }
            }
            EngineLoop.keyUp = KeyCode.None;
            Time.time += Time.deltaTime;
        }

        internal static void Call(Component target, string methodName)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null)
            {
                // Unity runs an IEnumerator Start as a coroutine; this call drops the returned
                // enumerator, so such a body never runs here.
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps };
            EngineLoop.routines.Add(routine);
            EngineLoop.Step(routine);
        }

        private static void Step(Routine routine)
        {
            // Unity also stops a behaviour's coroutines when its GameObject is deactivated; here a
            // routine ends only when its owner tests false or its steps run out.
            if (!routine.owner || !routine.steps.MoveNext())
            {
                EngineLoop.routines.Remove(routine);
                return;
            }
            WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
            routine.due = Time.time + (wait == null ? 0f : wait.seconds);
            routine.frame = EngineLoop.frame;
        }

        private static List<MonoBehaviour> ActiveBehaviours()
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (GameObject gameObject in EngineLoop.objects.ToArray())
            {
                if (gameObject.activeInHierarchy)
                {
                    foreach (Component component in gameObject.components)
                    {
                        if (component is MonoBehaviour behaviour)
                        {
                            found.Add(behaviour);
                        }
                    }
                }
            }
            return found;
        }

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float due;
            public int frame;
        }
    }
}
