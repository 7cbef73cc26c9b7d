// Stand-in for the ControlFreak2 input asset: each axis gives the value that the host's pointer last set.
using System.Collections.Generic;

namespace ControlFreak2
{
    public static class CF2Input
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string name)
        {
            return axes.GetValueOrDefault(name);
        }

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }
    }
}
