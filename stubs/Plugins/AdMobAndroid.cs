// Stand-in for the ad plug-in: no ad is shown; whether the banner is hidden is written as a line.
public static class AdMobAndroid
{
	public static void hideBanner(bool hide)
	{
		System.Console.WriteLine("banner hidden: " + hide);
	}
}
