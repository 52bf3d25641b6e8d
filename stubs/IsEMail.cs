// Stand-in for the IsEmail validator (namespace com.dominicsayers.isemail): a plain check of an address after RFC 5321/5322.
namespace com.dominicsayers.isemail
{
	public class IsEMail
	{
		const string LocalSpecials = "!#$%&'*+/=?^_`{|}~-";

		// One '@'; a local part of 1-64 allowed characters whose dots are not leading, trailing or doubled;
		// a domain of at least two dot-separated labels of 1-63 letters, digits and hyphens, no label starting
		// or ending with a hyphen, the last label not all digits; 254 characters at most.
		public bool IsEmailValid(string email)
		{
			if (string.IsNullOrEmpty(email) || email.Length > 254) return false;
			int at = email.IndexOf('@');
			if (at < 1 || at != email.LastIndexOf('@') || at > 64) return false;
			string local = email.Substring(0, at), domain = email.Substring(at + 1);
			if (local[0] == '.' || local[local.Length - 1] == '.' || local.Contains("..")) return false;
			foreach (char c in local)
				if (!IsAlnum(c) && c != '.' && LocalSpecials.IndexOf(c) < 0) return false;
			string[] labels = domain.Split('.');
			if (labels.Length < 2) return false;
			foreach (string label in labels)
			{
				if (label.Length < 1 || label.Length > 63 || label[0] == '-' || label[label.Length - 1] == '-') return false;
				foreach (char c in label)
					if (!IsAlnum(c) && c != '-') return false;
			}
			foreach (char c in labels[labels.Length - 1])
				if (c < '0' || c > '9') return true;
			return false;
		}

		static bool IsAlnum(char c) { return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9'); }
	}
}
