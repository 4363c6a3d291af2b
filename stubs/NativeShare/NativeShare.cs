// Stand-in for the native share plugin (NativeShare, the phone's share sheet): prints what it is asked to share.
using System;

public static class NativeShare
{
    public static void ShareWithText(string text, string subject)
    {
        Console.WriteLine("[Share] " + subject + ": " + text);
    }
}
