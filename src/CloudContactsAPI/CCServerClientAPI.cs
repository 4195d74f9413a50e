/*
 * Wraps a JSON REST contacts service reached through HttpWebRequest: a login call obtains a bearer
 * token, and the other calls send it to create, read, list, delete, purge and export contacts.
 * Every request URL is built from the host, the "api/" segment and the version. Every call reports
 * its outcome as an HttpStatusCode, with ExpectationFailed marking failures that carry no server
 * status. accessToken must succeed first, because it fills the token field that the other requests
 * put in their Authorization header. Purge and ExportCSV loop over the paged Contacts listing,
 * Purge calling Delete for each entry, and both report progress as localized resource strings
 * through a caller's callback.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Resources;

namespace CloudContactsAPI
{
  /// <summary>
  /// Each instance talks to one host and keeps one bearer token, which each successful accessToken
  /// call overwrites.
  /// </summary>
  internal class CCServerClientAPI
  {
    /// <summary>
    /// Bearer token from the last successful accessToken call. Until then it is null, and the
    /// header sent is just "Bearer " because string concatenation treats null as empty.
    /// </summary>
    private string _bearer;
    /// <summary>
    /// API version segment, "v1" unless the constructor is given another.
    /// </summary>
    private string _version;
    private Uri _baseURI;
    /// <summary>
    /// Rebuilt on each read as host + "api/" + version + "/", so a host ending in a slash gives
    /// host/api/v1/ by default, and each method appends its resource such as contacts. The host is
    /// used as given, so a host path without a trailing slash runs straight into api/.
    /// </summary>
    public Uri baseURI
    {
      get
      {
        return new Uri(_baseURI + path + _version + "/");
      }
    }

    private string path = "api/";
    /// <summary>
    /// Static so the static GenerateCSVImportTemplate can read the localized headings as well as
    /// the instance methods their messages.
    /// </summary>
    private static ResourceManager _rm = CloudContactsDesktop.Properties.Resources.ResourceManager;


    /// <summary>
    /// Only stores the address and version; no request is made until accessToken.
    /// </summary>
    public CCServerClientAPI(Uri HostAddress, string version = "v1")
    {
      _baseURI = HostAddress;
      _version = version;
    }

    /// <summary>
    /// POSTs the credentials and mode as a JSON object to access_token and, on 200 OK, stores the
    /// response's access_token field as the bearer. On any other outcome the stored token is left
    /// unchanged, so an earlier token stays in use.
    /// </summary>
    internal HttpStatusCode accessToken(string username, string password, string partner, contactlistmode mode)
    {
      try
      {
        var httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(baseURI + $@"access_token");
        httpWebRequest.ContentType = "application/json";

        dynamic loginJSON = new JObject();
        loginJSON.username = username;
        loginJSON.password = password;
        loginJSON.partner = partner;
        // The mode is sent as the enum member's name.
        loginJSON.mode = mode.ToString();

        UTF8Encoding encoding = new UTF8Encoding();
        // ContentLength must be the UTF-8 byte count, not the character count, so the body is
        // encoded before its length is set.
        Byte[] postBytes = encoding.GetBytes(loginJSON.ToString());

        httpWebRequest.ContentLength = postBytes.Length;
        httpWebRequest.Method = "POST";
        using (var stream = httpWebRequest.GetRequestStream()) stream.Write(postBytes, 0, postBytes.Length);

        // GetResponse throws WebException for error statuses such as 401, so the else branch only
        // sees other non-error codes, and errors go to the catch.
        var response = (HttpWebResponse)httpWebRequest.GetResponse();
        Console.WriteLine("Content length is {0}", response.ContentLength);
        Console.WriteLine("Content type is {0}", response.ContentType);

        if (response.StatusCode == HttpStatusCode.OK)
        {
          StreamReader Reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
          string text = Reader.ReadToEnd();
          response.Close();
          Reader.Close();
          dynamic json = JsonConvert.DeserializeObject(text);
          _bearer = json.access_token.ToString();
          return response.StatusCode;
        }
        else
        {
          response.Close();
          return response.StatusCode;
        }
      }
      catch (WebException ex)
      {
        // A server error status is returned after closing its response; no response at all, as on
        // a connection failure or timeout, maps to ExpectationFailed.
        if (ex.Response != null)
        {
          var sc = ((HttpWebResponse)ex.Response).StatusCode;
          ex.Response.Close();
          return sc;
        }
        else return HttpStatusCode.ExpectationFailed;
      }
      catch (Exception ex)
      {
        // Any other failure, such as a body that isn't valid JSON, is logged to the console and
        // mapped to ExpectationFailed.
        Console.WriteLine(ex.Message);
        return HttpStatusCode.ExpectationFailed;
      }
    }

    /// <summary>
    /// The request body is contactObject's ToString() text, so the caller must pass an object whose
    /// ToString gives the contact JSON, such as a JObject. Reason always gets a value: a localized
    /// message, an exception message or the server's error text.
    /// </summary>
    internal HttpStatusCode CreateContact(object contactObject, bool _private, out string Reason)
    {
      try
      {
        var httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(baseURI + $@"contacts");
        httpWebRequest.ContentType = "application/json";
        // Failures while building the body or opening and writing the request stream, including
        // connection errors from GetRequestStream, are caught here rather than by the WebException
        // handler. They return ExpectationFailed with the exception message plus a localized
        // suffix.
        try
        {
          UTF8Encoding encoding = new UTF8Encoding();
          Byte[] postBytes = encoding.GetBytes(contactObject.ToString());
          httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + _bearer);
          httpWebRequest.ContentLength = postBytes.Length;
          httpWebRequest.Method = "POST";
          using (var stream = httpWebRequest.GetRequestStream()) stream.Write(postBytes, 0, postBytes.Length);
        }
        catch (Exception ex)
        {
          Reason = ex.Message + _rm.GetString("api_preparingjson");
          return HttpStatusCode.ExpectationFailed;
        }

        var response = (HttpWebResponse)httpWebRequest.GetResponse();

        // Only 200 counts as created; another success code such as 201 falls to the else branch
        // and is reported with the not-OK message.
        if (response.StatusCode == HttpStatusCode.OK)
        {
          StreamReader Reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
          string text = Reader.ReadToEnd();
          response.Close();
          Reader.Close();
          dynamic json = JsonConvert.DeserializeObject(text);
          Reason = _rm.GetString("api_created");
          return response.StatusCode;
        }
        else
        {
          Reason = _rm.GetString("api_responsenotok");
          response.Close();
          return response.StatusCode;
        }
      }
      catch (WebException ex)
      {
        // The server's error body is read before closing. A body mentioning "already exists"
        // becomes a localized duplicate message, and any other body is passed back verbatim as
        // Reason.
        if (ex.Response != null)
        {
          var sc = ((HttpWebResponse)ex.Response).StatusCode;
          var stream = ex.Response.GetResponseStream();
          string text = new StreamReader(stream, Encoding.UTF8).ReadToEnd();
          Console.WriteLine(text);
          ex.Response.Close();
          stream.Close();
          if (text.Contains("already exists")) Reason = _rm.GetString("api_reasonAlreadyexists");
          else Reason = text;
          return sc;
        }
        else
        {
          Reason = _rm.GetString("api_responseIsNull");
          return HttpStatusCode.ExpectationFailed;
        }
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);
        Reason = ex.Message;
        return HttpStatusCode.ExpectationFailed;
      }
    }

    /// <summary>
    /// Sends DELETE for contacts/{i} and returns the status. A server error status comes from the
    /// exception's response, and a timeout or connection failure gives ExpectationFailed.
    /// </summary>
    public HttpStatusCode Delete(int i)
    {
      HttpWebResponse response = null;
      try
      {
        var httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(baseURI + $@"contacts/{i.ToString()}");
        httpWebRequest.ContentType = "application/json";
        httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + _bearer);
        httpWebRequest.Method = "DELETE";
        // Bounds each deletion, so a stalled call fails after five seconds and Purge counts it as
        // failed and moves on.
        httpWebRequest.Timeout = 5000;//5 seconds should be plenty to delay things
        response = (HttpWebResponse)httpWebRequest.GetResponse();
        response.Close();
        return response.StatusCode;
      }
      catch (WebException ex)
      {
        if (response!= null)
        {
          response.Close();
        }
        if (ex.Response != null)
        {
          var sc = ((HttpWebResponse)ex.Response).StatusCode;
          ex.Response.Close();
          return sc;
        }
        else return HttpStatusCode.ExpectationFailed;
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);
        return HttpStatusCode.ExpectationFailed;
      }
    }

    /// <summary>
    /// Repeatedly fetches the first page of up to 200 contacts and deletes each entry, reporting
    /// found, deleted and failed counts through callback for each page. Returns OK once a fetch
    /// comes back empty or a page yields no deletions, and ExpectationFailed if the fetch that
    /// ended the loop failed.
    /// </summary>
    public HttpStatusCode Purge(Action<string> callback)
    {
      try
      {
        callback(_rm.GetString("api_purgestart"));
        RootObject results;
        // Always fetches the first page with skip 0, since deleted contacts drop out of the list.
        // A fetch error also returns 0 and ends the loop, and leaves results null.
        while (Contacts(out results) > 0)//while contacts returned, keep going - if errors, stop
        {
          callback(string.Format(_rm.GetString("api_foundcount"), results.data.Count));
          int id = 0;
          int deletedCnt = 0;
          int FailedCnt = 0;
          HttpStatusCode sc;
          foreach (var item in results.data)
          {
            // Ids arrive as strings; a non-numeric id throws FormatException, which the outer
            // catch turns into ExpectationFailed, ending the purge.
            id = int.Parse(item.id);
            sc = Delete(id);
            if (sc != HttpStatusCode.OK)
            {
              // The status name is prepended to the localized template, and the id is then
              // formatted into the combined string.
              callback(string.Format(sc + _rm.GetString("api_response_while_deleting_id"), id));
              FailedCnt++;
            }
            else
            {
              deletedCnt++;
            }
          }
          callback(string.Format(_rm.GetString("api_deleted_count"), deletedCnt));
          callback(string.Format(_rm.GetString("api_failed_count"), FailedCnt));
          // If nothing on a page could be deleted, the same first page would be fetched again
          // forever, so the loop stops. This path still reports completion and returns OK.
          if (deletedCnt == 0) break;
        }
        // Null means the fetch that ended the loop failed; a successful empty page leaves results
        // non-null.
        if (results == null) return HttpStatusCode.ExpectationFailed;
        callback(_rm.GetString("api_purge_complete"));
        return HttpStatusCode.OK;
      }
      catch (WebException ex)
      {
        if (ex.Response != null)
        {
          return ((HttpWebResponse)ex.Response).StatusCode;
        }
        else return HttpStatusCode.ExpectationFailed;
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);
        return HttpStatusCode.ExpectationFailed;
      }
    }

    /// <summary>
    /// A call written as Contacts(out results) binds to this overload rather than the public one,
    /// because it needs no default arguments, and fetches the first 200.
    /// </summary>
    private int Contacts(out RootObject results)
    {
      return Contacts(out results, 200, 0);
    }

    /// <summary>
    /// Returns the number of contacts on this page, and 0 on any failure. A failed request leaves
    /// results null, which an empty list does not.
    /// </summary>
    public int Contacts(out RootObject results, int limit = 200, int skip = 0)
    {
      results = null;
      try
      {
        // limit and skip go into the query string, e.g. limit=200&skip=400 for the third page.
        var httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(baseURI + $@"contacts?limit={limit.ToString()}&skip={skip.ToString()}");
        httpWebRequest.ContentType = "application/json";
        httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + _bearer);
        httpWebRequest.Method = "GET";
        var response = (HttpWebResponse)httpWebRequest.GetResponse();
        StreamReader Reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
        string s = Reader.ReadToEnd();
        response.Close();
        Reader.Close();
        results = JsonConvert.DeserializeObject<RootObject>(s);
        int count = 0;
        // A body that deserializes to null yields 0 with results null, the same as a failed
        // request.
        if (results != null)
        {
          count = results.data.Count;
        }
        else
        {
          count = 0;
        }

        return count;
      }
      catch (WebException ex)
      {
        var errorResponse = ex.Response;
        if (errorResponse != null) errorResponse.Close();
        return 0;
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);
        return 0;
      }
    }

    /// <summary>
    /// Returns the raw JSON text of contacts/{i} in Contact. On any failure Contact is "{}", so
    /// callers can still parse it as an empty object.
    /// </summary>
    public HttpStatusCode Contact(int i, out string Contact)
    {
      try
      {
        var httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(baseURI + $@"contacts/{i.ToString()}");
        httpWebRequest.ContentType = "application/json";
        httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + _bearer);
        httpWebRequest.Method = "GET";
        var response = (HttpWebResponse)httpWebRequest.GetResponse();
        StreamReader Reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
        Contact = Reader.ReadToEnd();
        response.Close();
        Reader.Close();
        return response.StatusCode;
      }
      catch (WebException ex)
      {
        Contact = "{}";
        if (ex.Response != null)
        {
          var sc = ((HttpWebResponse)ex.Response).StatusCode;
          ex.Response.Close();
          return sc;
        }
        else return HttpStatusCode.ExpectationFailed;
      }
      catch (Exception ex)
      {
        Contact = "{}";
        Console.WriteLine(ex.Message);
        return HttpStatusCode.ExpectationFailed;
      }
    }

    /// <summary>
    /// Collects one CSV line per contact across all pages and writes them to fname, without a
    /// heading row, only after the last page. A file write error is caught by the general handler
    /// and returns ExpectationFailed.
    /// </summary>
    internal HttpStatusCode ExportCSV(string fname, Action<string> callback, char seperator = ';')
    {
      try
      {
        string[] lines = { };
        callback(_rm.GetString("api_export_starting"));
        RootObject results;
        int skip = 0;
        // A failed page request also returns 0 and leaves results null; then nothing is written.
        while (Contacts(out results, 200, skip) > 0)//while contacts returned, keep going - if errors, stop
        {
          callback(string.Format(_rm.GetString("api_foundcount"), results.data.Count));
          foreach (var item in results.data)
          {
            Array.Resize(ref lines, lines.Length+1);
            lines[lines.Length - 1] = item.CSV(seperator);
          }
          // Advancing skip by the page size walks the list. With 450 contacts the requests use
          // skip 0, 200 and 400 and get 200, 200 and 50; the request at skip 450 returns 0 and
          // ends the loop.
          skip += results.data.Count;
        }
        // When the loop ended on a failed request, lines from earlier pages are dropped and no
        // file is written. With zero contacts and a good response, an empty file is written.
        if (results == null) return HttpStatusCode.ExpectationFailed;
        callback(_rm.GetString("api_export_complete"));
        System.IO.File.WriteAllLines(fname, lines);
        return HttpStatusCode.OK;
      }
      catch (WebException ex)
      {
        if (ex.Response != null)
        {
          return ((HttpWebResponse)ex.Response).StatusCode;
        }
        else return HttpStatusCode.ExpectationFailed;
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);
        return HttpStatusCode.ExpectationFailed;
      }
    }

    /// <summary>
    /// Writes four rows in this order: localized column headings, the API field names, and two
    /// sample contacts. Returns false when the file cannot be written.
    /// </summary>
    internal static bool GenerateCSVImportTemplate(string fname, char seperator = ';')
    {
      RootObject results=new RootObject();
      contact headingRow = new contact();
      headingRow.id=_rm.GetString("fieldid");
      headingRow.contact_type = _rm.GetString("fieldcontacttype");
      headingRow.name = _rm.GetString("fieldname");
      headingRow.company = _rm.GetString("fieldcompany");
      headingRow.phone1 = _rm.GetString("fieldphone1");
      headingRow.phone2 = _rm.GetString("fieldphone2");
      headingRow.phone3 = _rm.GetString("fieldphone3");
      headingRow.address = _rm.GetString("fieldaddress");
      headingRow.town = _rm.GetString("fieldtown");
      headingRow.postal_code = _rm.GetString("fieldpostalcode");
      headingRow.country = _rm.GetString("fieldcountry");
      headingRow.website = _rm.GetString("fieldwebsite");
      headingRow.email = _rm.GetString("fieldemail");
      headingRow.notes = _rm.GetString("fieldnotes");
      results.data.Add(headingRow);
      // The second row puts each property's own name under it.
      contact dbRow = new contact();
      dbRow.id = "id";
      dbRow.contact_type = "contact_type";
      dbRow.name = "name";
      dbRow.company = "company";
      dbRow.phone1 = "phone1";
      dbRow.phone2 = "phone2";
      dbRow.phone3 = "phone3";
      dbRow.address = "address";
      dbRow.town = "town";
      dbRow.postal_code = "postal_code";
      dbRow.country = "country";
      dbRow.website = "website";
      dbRow.email = "email";
      dbRow.notes = "notes";
      results.data.Add(dbRow);
      contact c1 = new contact();
      c1.id = "0";
      c1.name = "Alex Sample";
      c1.contact_type = "Customer";
      c1.company = "Sample Trading Co";
      c1.phone1 = "+44 (0)1632 960000";
      c1.phone2 = "";
      c1.phone3 = "";
      c1.address = "Unit 1, Sample Park, Example Road, Exampleton, United Kingdom";
      c1.town = "Sampleshire";
      c1.postal_code = "AB1 2CD";
      c1.country = "United Kingdom";
      c1.website = "https://www.sampletrading.example";
      c1.email = "sales@sampletrading.example,info@sampletrading.example";
      c1.notes = "Also has Bejing office";
      results.data.Add(c1);
      contact c2 = new contact();
      c2.id = "0";
      c2.name = "Jamie Sample";
      c2.contact_type = "Customer";
      c2.company = "Sample Trading Co";
      c2.phone1 = "+86(0)10 0000 0000";
      c2.phone2 = "";
      c2.phone3 = "";
      c2.address = "Room 100, 1 / F, Office Building A, Sample Plaza,1 Example Road,Central District";
      c2.town = "Beijing";
      c2.postal_code = "100000";
      c2.country = "China";
      c2.website = "https://www.sampletrading.example";
      c2.email = "sales@sampletrading.example,info@sampletrading.example";
      c2.notes = " ";
      results.data.Add(c2);
      try
      {
        string fileText = "";
        foreach (var item in results.data)
        {
          // Each row is followed by a newline, so the split below yields a final empty element,
          // and the written file ends with one blank line.
          fileText += (item.CSV(seperator) + Environment.NewLine);
        }
        var lines = fileText.Split(new[] { Environment.NewLine },StringSplitOptions.None);
        System.IO.File.WriteAllLines(fname, lines);
        return true;
      }
      catch
      {
        return false;
      }
    }
  }

}
