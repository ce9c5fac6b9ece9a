using UnityEngine;
using System.Text;

namespace DeadlyRun.Tools {
    public static class Tools {
        // One generator for all calls, so calls within one tick don't repeat a time seed.
        private static readonly System.Random random = new System.Random();

        public static string RandomString(int size) {
            StringBuilder builder = new StringBuilder();
            char ch;
            for (int i = 0; i < size; i++) {
                // Floor(26 * [0,1) + 65) yields codes 65..90, the ASCII letters A-Z. For example,
                // 0.5 gives 78, 'N'.
                ch = System.Convert.ToChar(System.Convert.ToInt32(System.Math.Floor(26 * random.NextDouble() + 65)));
                builder.Append(ch);
            }

            return builder.ToString();
        }
    }
}
