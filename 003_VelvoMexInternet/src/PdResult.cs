using Newtonsoft.Json.Linq;
using System.Net.Http;

namespace VelvoMex.Internet
{
	//*********************************************************************
	public class PdResult
	{
		/// <summary>
		/// This field is set by every result type; it has no default beyond the first enum member,
		/// Success.
		/// </summary>
		public Status mResultStatus;


		#region STATIC FUNCTIONS
		/// <summary>
		/// Bespoke jobject
		/// </summary>
		/// <param name="aResponse"></param>
		/// <returns></returns>
		public static JObject JsonError(HttpResponseMessage aResponse)
		{
			dynamic json = new JObject();
			// The status code is stored as its enum value.
			json.status = aResponse.StatusCode;
			json.message = aResponse.ReasonPhrase;
			return json;
		}

		/// <summary>
		/// Bespoke jobject
		/// </summary>
		/// <param name="aStatus"></param>
		/// <returns></returns>
		public static JObject JsonError(Status aStatus)
		{
			dynamic json = new JObject();
			// -1 marks an error that did not come from an HTTP response.
			json.status = -1;
			json.message = aStatus;
			return json;
		}

		/// <summary>
		/// Construct error json
		/// </summary>
		/// <param name="aE"></param>
		/// <returns></returns>
		public static JObject JsonError(System.Exception aE)
		{
			dynamic json = new JObject();
			// The exception message goes in "status", not "message"; callers should read both
			// keys.
			json.status = aE.Message;
			return json;
		}

		/// <summary>
		/// Construct error json
		/// </summary>
		/// <param name="aMessage"></param>
		/// <param name="aE"></param>
		/// <returns></returns>
		public static JObject JsonError(string aMessage, System.Exception aE)
		{
			// The base object holds the exception text in "status"; this adds the caller's text as
			// "message".
			dynamic json = JsonError(aE);
			json.message = aMessage;
			return json;
		}
		#endregion
		//*********************************************************************

		public enum Status
		{
			/// <summary>
			/// Success must stay first, since it is the default value of an uninitialised status
			/// field.
			/// </summary>
			Success,
			Badurl,
			Badjson,
			Badrequest,
			Notfound,
			Error
		}

	}
}
