// Stand-in for the GeneralShare plug-in (the phone's share sheet): prints what would be shared.
public class GeneralShare
{
	public enum Market
	{
		Android
	}

	public GeneralShare(Market market)
	{
	}

	public void shareText(string subject, string text)
	{
		System.Console.WriteLine("share: " + subject);
		System.Console.WriteLine(text);
	}
}
