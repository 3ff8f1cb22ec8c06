/*
 * Pairs a result status with JSON, which on errors describes the failure.
 */
using Newtonsoft.Json.Linq;

namespace VelvoMex.Internet
{
	public class PdJsonResult : PdResult
	{
		public JObject mJson;

		public PdJsonResult(Status aResultStatus, JObject aJson)
		{
			mResultStatus = aResultStatus;
			mJson = aJson;
		}
	}
}
