/*
 * Checks the CSV import template file, line for line.
 */
using System.IO;
using CloudContactsAPI;
using Xunit;

namespace CloudContactsDesktop.Tests
{
	public class TemplateTests
	{
		[Fact]
		public void TemplateWritesHeadingsFieldNamesAndTwoSamples()
		{
			var file = Path.GetTempFileName();
			CCServerClientAPI.GenerateCSVImportTemplate(file);
			// The second line matches the JSON field names in the order that contact.CSV writes
			// them. The empty fifth line is the reason FormTests numbers its appended line as 6.
			Assert.Equal(new[]
			{
				"Id;Contact type;Name;Company;Phone 1;Phone 2;Phone 3;Address;Town;Postal code;Country;Website;Email;Notes",
				"id;contact_type;name;company;phone1;phone2;phone3;address;town;postal_code;country;website;email;notes",
				"0;Customer;Alex Sample;Sample Trading Co;+44 (0)1632 960000;;;Unit 1, Sample Park, Example Road, Exampleton, United Kingdom;Sampleshire;AB1 2CD;United Kingdom;https://www.sampletrading.example;sales@sampletrading.example,info@sampletrading.example;Also has Bejing office",
				"0;Customer;Jamie Sample;Sample Trading Co;+86(0)10 0000 0000;;;Room 100, 1 / F, Office Building A, Sample Plaza,1 Example Road,Central District;Beijing;100000;China;https://www.sampletrading.example;sales@sampletrading.example,info@sampletrading.example; ",
				"",
			}, File.ReadAllLines(file));
			File.Delete(file);
		}
	}
}
