using UnityEngine;

namespace TextFxDemoScripts
{
    //consts for working out target colour
    public enum TARGET_COLOUR
    {
        /// <summary>
        /// Implicit values follow declaration order: BLUE is 0, GREEN 1, RED 2.
        /// </summary>
        BLUE, GREEN, RED
    }
}
