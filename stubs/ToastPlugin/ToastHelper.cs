// Stand-in for the Android toast plugin (ToastPlugin), a device service: prints the toast.
using System;

namespace ToastPlugin
{
    public static class ToastHelper
    {
        public static void ShowToast(string message, bool isLong)
        {
            Console.WriteLine("[Toast] " + message);
        }
    }
}
