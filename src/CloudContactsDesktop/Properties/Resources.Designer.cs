using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;
using System.ComponentModel;

namespace CloudContactsDesktop.Properties
{
	[CompilerGenerated]
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0"), DebuggerNonUserCode]
	internal class Resources
	{
		private static ResourceManager resourceMan;
		private static CultureInfo resourceCulture;

		internal Resources()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), DebuggerNonUserCode]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new ResourceManager("CloudContactsDesktop.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), DebuggerNonUserCode]
		internal static CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		internal static string AbortingString
		{
			get
			{
				return ResourceManager.GetString("AbortingString", resourceCulture);
			}
		}

		internal static string AbortText
		{
			get
			{
				return ResourceManager.GetString("AbortText", resourceCulture);
			}
		}

		internal static string api_created
		{
			get
			{
				return ResourceManager.GetString("api_created", resourceCulture);
			}
		}

		internal static string api_deleted_count
		{
			get
			{
				return ResourceManager.GetString("api_deleted_count", resourceCulture);
			}
		}

		internal static string api_export_complete
		{
			get
			{
				return ResourceManager.GetString("api_export_complete", resourceCulture);
			}
		}

		internal static string api_export_starting
		{
			get
			{
				return ResourceManager.GetString("api_export_starting", resourceCulture);
			}
		}

		internal static string api_failed_count
		{
			get
			{
				return ResourceManager.GetString("api_failed_count", resourceCulture);
			}
		}

		internal static string api_foundcount
		{
			get
			{
				return ResourceManager.GetString("api_foundcount", resourceCulture);
			}
		}

		internal static string api_preparingjson
		{
			get
			{
				return ResourceManager.GetString("api_preparingjson", resourceCulture);
			}
		}

		internal static string api_purge_complete
		{
			get
			{
				return ResourceManager.GetString("api_purge_complete", resourceCulture);
			}
		}

		internal static string api_purgestart
		{
			get
			{
				return ResourceManager.GetString("api_purgestart", resourceCulture);
			}
		}

		internal static string api_readcontacts
		{
			get
			{
				return ResourceManager.GetString("api_readcontacts", resourceCulture);
			}
		}

		internal static string api_reasonAlreadyexists
		{
			get
			{
				return ResourceManager.GetString("api_reasonAlreadyexists", resourceCulture);
			}
		}

		internal static string api_response_while_deleting_id
		{
			get
			{
				return ResourceManager.GetString("api_response_while_deleting_id", resourceCulture);
			}
		}

		internal static string api_responseIsNull
		{
			get
			{
				return ResourceManager.GetString("api_responseIsNull", resourceCulture);
			}
		}

		internal static string api_responsenotok
		{
			get
			{
				return ResourceManager.GetString("api_responsenotok", resourceCulture);
			}
		}

		internal static string AppName
		{
			get
			{
				return ResourceManager.GetString("AppName", resourceCulture);
			}
		}

		internal static string AreYouSurePurge
		{
			get
			{
				return ResourceManager.GetString("AreYouSurePurge", resourceCulture);
			}
		}

		internal static string BWXSI_retrieving
		{
			get
			{
				return ResourceManager.GetString("BWXSI_retrieving", resourceCulture);
			}
		}

		internal static string BWXSI_startretrieval
		{
			get
			{
				return ResourceManager.GetString("BWXSI_startretrieval", resourceCulture);
			}
		}

		internal static string BWXSI_total
		{
			get
			{
				return ResourceManager.GetString("BWXSI_total", resourceCulture);
			}
		}

		internal static string CheckCloudContactsCredentials
		{
			get
			{
				return ResourceManager.GetString("CheckCloudContactsCredentials", resourceCulture);
			}
		}

		internal static string completedwritingcsv
		{
			get
			{
				return ResourceManager.GetString("completedwritingcsv", resourceCulture);
			}
		}

		internal static string CredentialsSuccessString
		{
			get
			{
				return ResourceManager.GetString("CredentialsSuccessString", resourceCulture);
			}
		}

		internal static string Csvfiledoesnotexist
		{
			get
			{
				return ResourceManager.GetString("Csvfiledoesnotexist", resourceCulture);
			}
		}

		internal static string CSVFileErrorCaption
		{
			get
			{
				return ResourceManager.GetString("CSVFileErrorCaption", resourceCulture);
			}
		}

		internal static string CSVHeaderExceptionString
		{
			get
			{
				return ResourceManager.GetString("CSVHeaderExceptionString", resourceCulture);
			}
		}

		internal static string DeleteingString
		{
			get
			{
				return ResourceManager.GetString("DeleteingString", resourceCulture);
			}
		}

		internal static string ErrorithfieldString
		{
			get
			{
				return ResourceManager.GetString("ErrorithfieldString", resourceCulture);
			}
		}

		internal static string ErrorOccuredDeleteingrecord
		{
			get
			{
				return ResourceManager.GetString("ErrorOccuredDeleteingrecord", resourceCulture);
			}
		}

		internal static string ErroropeningFileString
		{
			get
			{
				return ResourceManager.GetString("ErroropeningFileString", resourceCulture);
			}
		}

		internal static string ErrorUploadingContacts
		{
			get
			{
				return ResourceManager.GetString("ErrorUploadingContacts", resourceCulture);
			}
		}

		internal static string ExceptionInformation
		{
			get
			{
				return ResourceManager.GetString("ExceptionInformation", resourceCulture);
			}
		}

		internal static string exportfinished
		{
			get
			{
				return ResourceManager.GetString("exportfinished", resourceCulture);
			}
		}

		internal static string FailedCredentialsString
		{
			get
			{
				return ResourceManager.GetString("FailedCredentialsString", resourceCulture);
			}
		}

		internal static string fieldaddress
		{
			get
			{
				return ResourceManager.GetString("fieldaddress", resourceCulture);
			}
		}

		internal static string fieldcompany
		{
			get
			{
				return ResourceManager.GetString("fieldcompany", resourceCulture);
			}
		}

		internal static string fieldcontacttype
		{
			get
			{
				return ResourceManager.GetString("fieldcontacttype", resourceCulture);
			}
		}

		internal static string fieldcountry
		{
			get
			{
				return ResourceManager.GetString("fieldcountry", resourceCulture);
			}
		}

		internal static string fieldemail
		{
			get
			{
				return ResourceManager.GetString("fieldemail", resourceCulture);
			}
		}

		internal static string fieldid
		{
			get
			{
				return ResourceManager.GetString("fieldid", resourceCulture);
			}
		}

		internal static string fieldname
		{
			get
			{
				return ResourceManager.GetString("fieldname", resourceCulture);
			}
		}

		internal static string fieldnotes
		{
			get
			{
				return ResourceManager.GetString("fieldnotes", resourceCulture);
			}
		}

		internal static string fieldphone1
		{
			get
			{
				return ResourceManager.GetString("fieldphone1", resourceCulture);
			}
		}

		internal static string fieldphone2
		{
			get
			{
				return ResourceManager.GetString("fieldphone2", resourceCulture);
			}
		}

		internal static string fieldphone3
		{
			get
			{
				return ResourceManager.GetString("fieldphone3", resourceCulture);
			}
		}

		internal static string fieldpostalcode
		{
			get
			{
				return ResourceManager.GetString("fieldpostalcode", resourceCulture);
			}
		}

		internal static string fieldtown
		{
			get
			{
				return ResourceManager.GetString("fieldtown", resourceCulture);
			}
		}

		internal static string fieldwebsite
		{
			get
			{
				return ResourceManager.GetString("fieldwebsite", resourceCulture);
			}
		}

		internal static Bitmap Help
		{
			get
			{
				return (Bitmap)ResourceManager.GetObject("Help", resourceCulture);
			}
		}

		internal static string HelpURL
		{
			get
			{
				return ResourceManager.GetString("HelpURL", resourceCulture);
			}
		}

		internal static string InitialisingAPIString
		{
			get
			{
				return ResourceManager.GetString("InitialisingAPIString", resourceCulture);
			}
		}

		internal static string InitializedString
		{
			get
			{
				return ResourceManager.GetString("InitializedString", resourceCulture);
			}
		}

		internal static string LogErrorWithLine
		{
			get
			{
				return ResourceManager.GetString("LogErrorWithLine", resourceCulture);
			}
		}

		internal static string NoCSVfilehasbeenselectedString
		{
			get
			{
				return ResourceManager.GetString("NoCSVfilehasbeenselectedString", resourceCulture);
			}
		}

		internal static string readcontacts
		{
			get
			{
				return ResourceManager.GetString("readcontacts", resourceCulture);
			}
		}

		internal static string ResultsString
		{
			get
			{
				return ResourceManager.GetString("ResultsString", resourceCulture);
			}
		}

		internal static string Serveraddresscannotbeblank
		{
			get
			{
				return ResourceManager.GetString("Serveraddresscannotbeblank", resourceCulture);
			}
		}

		internal static string SkipingUploadingrecord
		{
			get
			{
				return ResourceManager.GetString("SkipingUploadingrecord", resourceCulture);
			}
		}

		internal static string specifyfile
		{
			get
			{
				return ResourceManager.GetString("specifyfile", resourceCulture);
			}
		}

		internal static string startwritingcsv
		{
			get
			{
				return ResourceManager.GetString("startwritingcsv", resourceCulture);
			}
		}

		internal static string templatecreatedmessage
		{
			get
			{
				return ResourceManager.GetString("templatecreatedmessage", resourceCulture);
			}
		}

		internal static string TotalDeletedString
		{
			get
			{
				return ResourceManager.GetString("TotalDeletedString", resourceCulture);
			}
		}

		internal static string UploadedLogResultsString
		{
			get
			{
				return ResourceManager.GetString("UploadedLogResultsString", resourceCulture);
			}
		}

		internal static string UploadedString
		{
			get
			{
				return ResourceManager.GetString("UploadedString", resourceCulture);
			}
		}
	}
}
