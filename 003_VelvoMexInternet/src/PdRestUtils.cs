using Microsoft.VisualBasic.FileIO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using static VelvoMex.Internet.PdResult;

namespace VelvoMex.Internet
{
	/// <summary>
	///     Helper functions for http requests
	/// </summary>
	public class PdRestUtils: IPdRest
	{
		/// <summary>
		/// Empty string suppresses the From header in Get and Post; a null value is not checked for
		/// and is passed on to the header setter.
		/// </summary>
		private readonly string mHttpHeaderFrom;
		const string VelvoMex = "help@vendor.example";

		/// <summary>
		///     Create with the default From header
		/// </summary>
		public PdRestUtils()
		{
			// The default From header value lets the receiving server reach someone about error
			// traffic from this client.
			mHttpHeaderFrom = VelvoMex;
		}

		/// <summary>
		///     Create with the given From header
		/// </summary>
		public PdRestUtils(string aFromEmail)
		{
			mHttpHeaderFrom = aFromEmail;
		}

		/// <summary>
		///     Download an image from the server.
		/// </summary>
		/// <param name="aUrl"></param>
		/// <returns>PdImageResult</returns>
		public PdImageResult DownloadImage(string aUrl)
		{
			try
			{
				// Open a connection
				using (var webResponse = (HttpWebResponse)((HttpWebRequest)WebRequest.Create(aUrl)).GetResponse())
				{
					// Read it into a Bitmap object and return it. The image keeps its source stream
					// for its whole lifetime, so it reads a copy that outlives the response.
					var imageStream = new MemoryStream();
					webResponse.GetResponseStream().CopyTo(imageStream);
					var image = Image.FromStream(imageStream);
					return new PdImageResult {mImage = image, mResultStatus = Status.Success};
				}

			}
			catch (Exception e) when (e is WebException || e is ArgumentException || e is NullReferenceException || e is System.Runtime.InteropServices.ExternalException)
			{
				// Any of these failures is reported as Notfound, even a malformed URL or
				// unreadable image data; other exception types propagate to the caller.
				return new PdImageResult { mImage = null, mResultStatus = Status.Notfound, mErrorJson = JsonError(e) };
			}
		}

		/// <summary>
		///     Read Csv file from an HTTP request
		/// </summary>
		/// <param name="aUrl"></param>
		/// <returns></returns>
		public PdCsvResult ReadCsv(string aUrl)
		{
			try
			{
				// read in csv
				List<string[]> csvList = new List<string[]>();

				// Open a connection
				using (var csvFile = new TextFieldParser(((HttpWebResponse)((HttpWebRequest)WebRequest.Create(aUrl)).GetResponse()).GetResponseStream() ?? throw new InvalidOperationException("Response stream is null.")))
				{
					// Quoted fields may contain commas, so a line like a,"b,c" gives two fields,
					// not three.
					csvFile.HasFieldsEnclosedInQuotes = true;
					csvFile.SetDelimiters(",");
					// An empty response body gives an empty list with Success, not Notfound.
					while (!csvFile.EndOfData)
					{
						string[] fields = csvFile.ReadFields();
						csvList.Add(fields);
					}
				}
					
				// return json
				return new PdCsvResult { mCsvList = csvList, mResultStatus = Status.Success };
			}
			catch (Exception e)
			{
				// Every failure, including a malformed row, discards rows already read and returns
				// a null list.
				return new PdCsvResult { mCsvList = null, mResultStatus = Status.Notfound, mErrorJson = JsonError("Csv read error.", e) };
			}
		}

		/// <summary>
		///     http post
		/// </summary>
		/// <param name="aUri"></param>
		/// <param name="aData"></param>
		/// <returns></returns>
		public HttpResponseMessage Post(Uri aUri, Dictionary<string, string> aData)
		{
			// assign post data and convert to byte stream
			var content = new FormUrlEncodedContent(aData);
			// The pair dictionary is sent as form fields, so the server sees key=value pairs
			// rather than JSON.
			return Post(aUri, content);
		}

		/// <summary>
		///     http post
		/// </summary>
		/// <param name="aUri"></param>
		/// <param name="aData"></param>
		/// <returns></returns>
		public HttpResponseMessage Post(Uri aUri, string aData)
		{
			// assign post data and convert to byte stream
			var content = new StringContent(aData, Encoding.UTF8, "application/json");
			// The string is sent as a UTF-8 JSON body and is not validated as JSON first.
			return Post(aUri, content);
		}

		/// <summary>
		///     http post
		/// </summary>
		/// <param name="aUri"></param>
		/// <param name="aContent"></param>
		/// <returns></returns>
		private HttpResponseMessage Post(Uri aUri, HttpContent aContent)
		{
			// create client
			// Microsoft: "HttpClient is intended to be instantiated once and re-used through the life of an application. Instantiating an HttpClient class for every request will exhaust the number of sockets available under heavy loads."
			using (var client = new HttpClient())
			{
				// assign base url domain
				client.BaseAddress = aUri;
				// The Accept header is cleared on this new client, so the request sends no Accept
				// header of its own.
				client.DefaultRequestHeaders.Accept.Clear();

				// error monitoring
				if (mHttpHeaderFrom != "") client.DefaultRequestHeaders.From = mHttpHeaderFrom;

				// use TLS etc
				SetSecurityProtocol();

				// Blocking on Result makes this call synchronous; any transport failure becomes a
				// synthetic 404 with no body.
				try
				{
					// read response
					return client.PostAsync("", aContent).Result;
				}
				catch (Exception)
				{
					// A synthetic 404 has no content, so ServerJson reports it as Notfound built
					// from the status and reason.
					return new HttpResponseMessage(HttpStatusCode.NotFound);
				}
			}
		}

		/// <summary>
		///     http get
		/// </summary>
		/// <param name="aUri"></param>
		public HttpResponseMessage Get(Uri aUri)
		{
			// A new client is created and disposed on every call, the pattern warned about in the
			// quoted note in Post.
			using (var client = new HttpClient())
			{
				// assign base url domain
				client.BaseAddress = aUri;
				client.DefaultRequestHeaders.Accept.Clear();

				// browser user agent
				client.DefaultRequestHeaders.Add("User-Agent", "Mozilla/5.0 (Windows NT 10.0; WOW64; rv:47.0) Gecko/20100101 Firefox/47.0");

				// error monitoring
				if (mHttpHeaderFrom != "") client.DefaultRequestHeaders.From = mHttpHeaderFrom;

				// use TLS etc
				SetSecurityProtocol();

				// GetAsync is given the full URI, so the base address set above does not change
				// the request target.
				try
				{
					// read response
					return client.GetAsync(aUri).Result;
				}
				catch (Exception)
				{
					// Network failures map to 404, indistinguishable from a real not-found
					// response.
					return new HttpResponseMessage(HttpStatusCode.NotFound);
				}
			}
		}

		/// <summary>
		///     Get from conventional http server
		///     there are technically two assertions: that returned description is JSON, and that is PdJsonSuccess
		/// </summary>
		/// <param name="aServerUri"></param>
		/// <param name="aPostData"></param>
		/// <returns>PdJsonResult</returns>
		public PdJsonResult PostServerJson(string aServerUri, string aPostData)
		{
			// The string body is posted as-is; no format field is added here.
			return ServerJson(aServerUri, aPostData);
		}

		/// <summary>
		///     Get from conventional http server
		///     there are technically two assertions: that returned description is JSON, and that is PdJsonSuccess
		/// </summary>
		/// <param name="aServerUri"></param>
		/// <param name="aPostData"></param>
		/// <returns>PdJsonResult</returns>
		public PdJsonResult PostServerJson(string aServerUri, Dictionary<string, string> aPostData)
		{
			// add formatting instructions to a copy of the post data, so the caller's dictionary
			// is left as it was and a format key already present is replaced
			aPostData = new Dictionary<string, string>(aPostData) { ["f"] = "json" };

			return ServerJson(aServerUri, aPostData);
		}

		/// <summary>
		///     Get from conventional http server
		///     there are technically two assertions: that returned description is JSON, and that is PdJsonSuccess
		/// </summary>
		/// <param name="aServerUri"></param>
		/// <param name="aPostData"></param>
		/// <param name="aFormatKey"></param>
		/// <param name="aFormatValue"></param>
		/// <returns>PdJsonResult</returns>
		public PdJsonResult PostServerJson(string aServerUri, Dictionary<string, string> aPostData, string aFormatKey, string aFormatValue)
		{
			// add formatting instructions to a copy of the post data, so the caller's dictionary
			// is left as it was and a format key already present is replaced
			aPostData = new Dictionary<string, string>(aPostData) { [aFormatKey] = aFormatValue };

			return ServerJson(aServerUri, aPostData);
		}

		/// <summary>
		///     Get from conventional http server
		///     there are technically two assertions: that returned description is JSON, and that is PdJsonSuccess
		/// </summary>
		/// <param name="aServerUri"></param>
		/// <returns>PdJsonResult</returns>
		public PdJsonResult GetServerJson(string aServerUri)
		{
			// add formatting instructions to uri
			if (aServerUri.Contains("?"))
				aServerUri += "&f=json";
			else
				aServerUri += "?f=json";

			return ServerJson(aServerUri);
		}

		/// <summary>
		///     Get from conventional http server
		///     there are technically two assertions: that returned description is JSON, and that is PdJsonSuccess
		/// </summary>
		/// <param name="aServerUri"></param>
		/// <param name="aFormat"></param>
		/// <returns>PdJsonResult</returns>
		public PdJsonResult GetServerJson(string aServerUri, string aFormat)
		{
			// add formatting instructions to uri
			if (aServerUri.Contains("?"))
				aServerUri = aServerUri + "&" + aFormat;
			else
				aServerUri = aServerUri + "?" + aFormat;

			// The format string is appended raw, for example "x=y", with no escaping.
			return ServerJson(aServerUri);
		}

		/// <summary>
		///     Get from conventional http server
		///     there are technically two assumptions: that returned description is JSON, and that is PdJsonSuccess
		/// </summary>
		/// <param name="aServerUri"></param>
		/// <param name="aPostData"></param>
		/// <returns>PdJsonResult</returns>
		private PdJsonResult ServerJson(string aServerUri, object aPostData = null)
		{
			// Only URI format and JSON exceptions are caught here; others, such as a null URI
			// string, propagate.
			try
			{
				// create valid uri from string so as to pick up collection information from conventional http get request
				Uri uri = new Uri(aServerUri);

				// get uri response from the service
				HttpResponseMessage response = aPostData == null ? Get(uri) : aPostData is string ? Post(uri, (string)aPostData) : Post(uri, (Dictionary<string, string>)aPostData);


				// VALID CONTENT
				if (response.IsSuccessStatusCode)
				{
					// parse json string into memory
					string content = response.Content.ReadAsStringAsync().Result;

					// return json
					return new PdJsonResult(Status.Success, Parse(content));
				}

				// EXPECTED ERROR
				if (response.StatusCode == HttpStatusCode.NotFound)
				{
					// A 404 body may carry a JSON error object from the server, so it is tried
					// first.
					if (response.Content != null)
					{
						// A synthetic 404 from Get or Post has no body, so this read yields an
						// empty string, which then fails to parse as JSON.
						string content = response.Content.ReadAsStringAsync().Result;

						// The inner catch ensures a 404 whose body is not JSON becomes Badjson
						// rather than escaping to the outer handler.
						try
						{
							return new PdJsonResult(Status.Notfound, Parse(content));
						}
						catch (JsonException)
						{
							// error with response
							return new PdJsonResult(Status.Badjson, JsonError(response));
						}
					}

					// A 404 with null content is reported from the status code and reason phrase
					// only.
					return new PdJsonResult(Status.Notfound, JsonError(response));
				}

				// UNEXPECTED ERROR
				return new PdJsonResult(Status.Badrequest, JsonError(response));
			}
			catch (UriFormatException)
			{
				// urlString is improperly formed
				var response = new HttpResponseMessage { StatusCode = HttpStatusCode.NotFound, ReasonPhrase = "URI format invalid." };
				// This failure happens before any request is sent.
				return new PdJsonResult(Status.Badurl, JsonError(response));
			}
			catch (JsonException)
			{
				// error with response
				var response = new HttpResponseMessage { StatusCode = HttpStatusCode.NotFound, ReasonPhrase = "Unable to parse JSON." };
				// The server returned a success status, but its body was not a JSON object.
				return new PdJsonResult(Status.Badjson, JsonError(response));
			}
		}

		/// <summary>
		///     Parse JSON string into memory
		/// </summary>
		/// <param name="aJson"></param>
		/// <returns></returns>
		private JObject Parse(string aJson)
		{
			// Parse JSON into memory
			JsonTextReader jsonReader = new JsonTextReader(new StringReader(aJson));

			// detect floats as floats, rather than decimals
			jsonReader.FloatParseHandling = FloatParseHandling.Double;

			// This throws JsonException if the top-level value is not an object, for example when
			// the body is a JSON array.
			return JObject.Load(jsonReader);
		}

		/// <summary>
		///     https://msdn.microsoft.com/en-us/library/vstudio/system.net.securityprotocoltype(v=vs.100).aspx
		/// </summary>
		private void SetSecurityProtocol()
		{
			// This sets a process-wide setting, replacing the allowed protocols for every
			// connection in the process, not just this client.
			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
		}
	}
}
