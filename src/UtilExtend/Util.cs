/*
 * Each channel's two hex digits are read in base 16 and divided by 255, so "FF8000FF" gives 1,
 * about 0.502, 0 and 1.
 */
using UnityEngine;

namespace UtilExtend
{
    public static class Util
    {
        /// <summary>
        /// "RRGGBBAA", two hex digits a channel.
        /// </summary>
        public static Color hexToColor(string hex)
        {
            return new Color(channel(hex, 0), channel(hex, 2), channel(hex, 4), channel(hex, 6));
        }

        private static float channel(string hex, int start)
        {
            return System.Convert.ToByte(hex.Substring(start, 2), 16) / 255f;
        }
    }
}
