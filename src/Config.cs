/*
 * Decides whether the screen is tablet-sized by computing its diagonal in inches from pixel size
 * and density. A diagonal of 6 inches or more counts as a tablet, and any exception counts as not
 * a tablet.
 */
using System;
using UnityEngine;

public class Config : MonoBehaviour {
        private static bool cached_IsTablet = false;
        private static bool is_cached_IsTablet = false;
        public static bool IsTablet()
        {
                if (is_cached_IsTablet) return cached_IsTablet;
                try
                {
                        // 1920x1200 pixels at 320 dpi gives 6 by 3.75 inches, a diagonal of about
                        // 7.08, so a tablet.
                        float width = Screen.width / Screen.dpi;
                        float height = Screen.height / Screen.dpi;
                        double screenInches = Mathf.Sqrt(width * width + height * height);
                        // An unknown density reads as 0 and gives an infinite size: not a tablet.
                        cached_IsTablet = (screenInches >= 6) && !double.IsInfinity(screenInches);
                }
                catch (Exception)
                {
                        cached_IsTablet = false;
                }
                return cached_IsTablet;
        }
        void Awake ()
        {
        }
}
