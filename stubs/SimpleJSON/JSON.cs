// Stand-in for the SimpleJSON parser (SimpleJSON): JSON.Parse and JSONNode, over Newtonsoft.Json.
using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            using (var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None })
            {
                return new JSONNode(JToken.ReadFrom(reader));
            }
        }
    }

    // A missing key or index gives a node with no value: its string is null and its Count 0.
    public class JSONNode
    {
        readonly JToken token;

        internal JSONNode(JToken token) { this.token = token; }

        public JSONNode this[string key]
        {
            get { var o = token as JObject; return new JSONNode(o == null ? null : o[key]); }
        }

        public JSONNode this[int index]
        {
            get { var a = token as JArray; return new JSONNode(a != null && index >= 0 && index < a.Count ? a[index] : null); }
        }

        public int Count { get { var c = token as JContainer; return c == null ? 0 : c.Count; } }

        public string Value
        {
            get
            {
                if (token == null || token.Type == JTokenType.Null) return null;
                var v = token as JValue;
                // Arrays and objects give their JSON text in this stub, whereas SimpleJSON gives
                // an empty string as their Value.
                return v != null ? Convert.ToString(v.Value, CultureInfo.InvariantCulture) : token.ToString(Formatting.None);
            }
        }

        public static implicit operator string(JSONNode node) { return node == null ? null : node.Value; }
    }
}
