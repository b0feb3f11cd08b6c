/*
 * Holds two static string fields used as Bluetooth module type names.
 */
using System;

namespace BriveLio
{
    public class BTType
    {
        public BTType() { }

        public static String stollmannSPP = "stollmannSPP";
        public static String stollmannHCI = "stollmannHCI";
    }
}
