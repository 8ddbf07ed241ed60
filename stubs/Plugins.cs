// Stand-ins for the device plug-ins (toast, vibration), a small working replacement for
// PlayerPrefsX over PlayerPrefs, and the Uniject namespace (nothing in it is called).
using System;
using System.Linq;
using UnityEngine;

namespace ToastPlugin
{
    public static class ToastHelper
    {
        /// <summary>The last toast shown, for the host.</summary>
        public static string lastToast = "";

        public static void ShowToast(string message, bool isLong)
        {
            lastToast = message;
            Console.WriteLine("Toast: " + message);
        }
    }
}

public static class Vibration
{
    public static void Vibrate() => Console.WriteLine("Vibration: vibrated");
}

public static class PlayerPrefsX
{
    public static int[] GetIntArray(string key) =>
        PlayerPrefs.GetString(key).Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();

    public static void SetIntArray(string key, int[] intArray) => PlayerPrefs.SetString(key, string.Join(",", intArray));

    public static long GetLong(string key) => long.TryParse(PlayerPrefs.GetString(key), out long l) ? l : 0;

    public static void SetLong(string key, long value) => PlayerPrefs.SetString(key, value.ToString());
}

namespace Uniject { }
