using System.Collections.Generic;

/// <summary>
/// Opens the Helpshift support screens.
/// </summary>
public static class HelpShiftUtil
{
	public static void showFAQs(string helpshiftId, string language)
	{
		Dictionary<string, string> config = new Dictionary<string, string>();
		config.Add("helpshiftId", helpshiftId);
		config.Add("language", language);
		Helpshift.HelpshiftSdk.getInstance().showFAQs(config);
	}
}
