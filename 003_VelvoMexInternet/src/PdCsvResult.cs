/*
 * Carries parsed CSV rows, one string array per record, or error JSON.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace VelvoMex.Internet
{
	public class PdCsvResult : PdResult
	{
		public List<string[]> mCsvList;
		public JObject mErrorJson;
	}
}
