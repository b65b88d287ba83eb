// Stand-in for the Standard Assets' cross-platform input: named virtual axes that on-screen
// controls write and scripts read.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();

        public class VirtualAxis
        {
            public readonly string name;
            public float value { get; private set; }

            public VirtualAxis(string name)
            {
                this.name = name;
            }

            public void Update(float value)
            {
                this.value = value;
            }

            public void Remove()
            {
                // A newer axis of the same name stays.
                VirtualAxis registered;
                if (axes.TryGetValue(name, out registered) && registered == this)
                {
                    axes.Remove(name);
                }
            }
        }

        public static void RegisterVirtualAxis(VirtualAxis axis)
        {
            axes[axis.name] = axis;
        }

        /// <summary>
        /// 0 when no axis of that name is registered.
        /// </summary>
        public static float GetAxis(string name)
        {
            VirtualAxis axis;
            return axes.TryGetValue(name, out axis) ? axis.value : 0;
        }

        // No caller reads the buttons, so pressing and releasing keep nothing.
        public static void SetButtonDown(string name)
        {
        }

        public static void SetButtonUp(string name)
        {
        }
    }
}
