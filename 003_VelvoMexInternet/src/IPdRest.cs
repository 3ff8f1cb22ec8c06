/*
 * Declares a raw HTTP GET and a GET returning parsed JSON results.
 */
using System;
using System.Net.Http;

namespace VelvoMex.Internet
{
	/// <summary>
	///     http interface
	/// </summary>
	public interface IPdRest
	{
		HttpResponseMessage Get(Uri aUri);
		PdJsonResult GetServerJson(string aServerUri);
	}
}
