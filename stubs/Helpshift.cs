// Stand-in for the Helpshift support SDK (namespace Helpshift): every call does nothing.
using System.Collections.Generic;

namespace Helpshift
{
	public class HelpshiftSdk
	{
		static readonly HelpshiftSdk sInstance = new HelpshiftSdk();
		public static HelpshiftSdk getInstance() { return sInstance; }
		public void setUserIdentifier(string identifier) { }
		public void showFAQs(Dictionary<string, string> config) { }
	}
}
