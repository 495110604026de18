// Stand-in for the AppLovin ad SDK, which is not rebuilt: it only says that an ad was shown.
public static class AppLovin
{
    public static void ShowInterstitial() => System.Console.WriteLine("AppLovin interstitial shown");
}
