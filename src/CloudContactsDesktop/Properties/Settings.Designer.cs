using System.Configuration;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;

namespace CloudContactsDesktop.Properties
{
	[CompilerGenerated]
	[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.4.0.0")]
	internal sealed class Settings : ApplicationSettingsBase
	{
		public static Settings Default
		{
			get
			{
				return defaultInstance;
			}
		}

		[UserScopedSetting, DebuggerNonUserCode, DefaultSettingValue("")]
		public string CloudContactsServer
		{
			get
			{
				return (string)this["CloudContactsServer"];
			}
			set
			{
				this["CloudContactsServer"] = value;
			}
		}

		[UserScopedSetting, DebuggerNonUserCode, DefaultSettingValue("")]
		public string Partner
		{
			get
			{
				return (string)this["Partner"];
			}
			set
			{
				this["Partner"] = value;
			}
		}

		[UserScopedSetting, DebuggerNonUserCode, DefaultSettingValue("")]
		public string Username
		{
			get
			{
				return (string)this["Username"];
			}
			set
			{
				this["Username"] = value;
			}
		}

		[UserScopedSetting, DebuggerNonUserCode, DefaultSettingValue("group")]
		public string mode
		{
			get
			{
				return (string)this["mode"];
			}
			set
			{
				this["mode"] = value;
			}
		}

		private static Settings defaultInstance = (Settings)SettingsBase.Synchronized(new Settings());
	}
}
