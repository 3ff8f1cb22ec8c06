/*
 * Carries a downloaded image, or a null image with error JSON on failure.
 */
using Newtonsoft.Json.Linq;
using System.Drawing;

namespace VelvoMex.Internet
{
	public class PdImageResult : PdResult
	{
		public Image mImage;
		public JObject mErrorJson;
	}
}
