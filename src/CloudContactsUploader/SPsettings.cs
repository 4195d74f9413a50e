/*
 * Holds one set of settings: server, partner and mode strings, a partner server address and
 * actions path, and two flags that stay false unless the constructor is given them.
 */
using System.Resources;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace CloudContactsUploader
{
	internal class SPsettings
	{
		public string CCserver;
		public string CCpartner;
		public string CCmode;
		public bool allowUCserver;
		public string partnerXSPserver;
		public string partnerXSPactions;
		public bool allowPhonlist;
		public SPsettings(string server,
			string partner, string mode, string xspserver, string xspactions,
			bool allowUCserver = false, bool allowphonelist = false)
		{
			this.CCserver = server;
			this.CCpartner = partner;
			this.CCmode = mode;
			this.allowUCserver = allowUCserver;
			this.partnerXSPserver = xspserver;
			this.partnerXSPactions = xspactions;
			this.allowPhonlist = allowphonelist;
		}
	}
}
