// Stand-in for the plug-in that opens the device's share sheet: prints what would be shared.
public static class SocialNetworks
{
    public static void ShareURL(string title, string url) => System.Console.WriteLine("share: " + title + " " + url);
}
