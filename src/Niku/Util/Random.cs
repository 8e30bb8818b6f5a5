/*
 * Wraps UnityEngine.Random so that each draw first seeds Unity's generator from the shared seed
 * counter and then increments it. A result then depends only on the counter value and the call,
 * not on earlier Unity draws, so callers that set the same seed and make the same calls get the
 * same values. Every draw logs through CoopMockScene.instance, which must exist first.
 */
using UnityEngine;

namespace Niku.Util
{
    public static class Random
    {
        public static int seed { get; set; }

        public static float value
        {
            get
            {
                // For example, with seed at 10, Unity is seeded with 10, seed becomes 11, and the
                // log line shows [11].
                UnityEngine.Random.seed = seed++;
                float tmp = UnityEngine.Random.value;
                CoopMockScene.instance.Log(string.Format("[{0}] R.value {1}", seed, tmp));
                return tmp;
            }
        }


        public static Vector2 insideUnitCircle
        {
            get
            {
                UnityEngine.Random.seed = seed++;
                Vector2 v = UnityEngine.Random.insideUnitCircle;
                CoopMockScene.instance.Log(string.Format("[{0}] R.insideUnitCircle {1}", seed, v));
                return v;
            }
        }

        public static int Range(int a, int b)
        {
            UnityEngine.Random.seed = seed++;
            int v = UnityEngine.Random.Range(a, b);
            CoopMockScene.instance.Log(string.Format("[{0}] R.Range {1}", seed, v));
            return v;
        }

        public static float Range(float a, float b)
        {
            UnityEngine.Random.seed = seed++;
            float v = UnityEngine.Random.Range(a, b);
            CoopMockScene.instance.Log(string.Format("[{0}] R.Range {1}", seed, v));
            return v;
        }

        public static Quaternion rotation
        {
            get
            {
                UnityEngine.Random.seed = seed++;
                Quaternion r = UnityEngine.Random.rotation;
                CoopMockScene.instance.Log(string.Format("[{0}] R.rotation {1}", seed, r));
                return r;
            }
        }
    }
}
