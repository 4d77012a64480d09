// A stand-in for Unity's input: the old axes and the input package's actions, set by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

        /// <summary>
        /// The host sets an axis, as the mouse wheel for one frame.
        /// </summary>
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }
    }
}

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// A player's action: a value held, as a stick or button, and a press that is performed.
    /// </summary>
    public class InputAction
    {
        public struct CallbackContext
        {
        }

        public event Action<CallbackContext> performed;

        private bool enabled;
        private object value;
        private int performedFrame = -1;

        public void Enable()
        {
            enabled = true;
        }

        public void Disable()
        {
            enabled = false;
        }

        /// <summary>
        /// The value held while the action is enabled, the default otherwise.
        /// </summary>
        public T ReadValue<T>() where T : struct => enabled && value is T held ? held : default;

        /// <summary>
        /// True only in the frame after the action was performed.
        /// </summary>
        public bool triggered => performedFrame == Engine.frame;

        /// <summary>
        /// The host holds a value, a float or a Vector2.
        /// </summary>
        public void Hold(object value)
        {
            this.value = value;
        }

        /// <summary>
        /// The host performs the action, where it is enabled.
        /// </summary>
        public void Perform()
        {
            if (enabled)
            {
                performedFrame = Engine.frame;
                performed?.Invoke(new CallbackContext());
            }
        }
    }
}
