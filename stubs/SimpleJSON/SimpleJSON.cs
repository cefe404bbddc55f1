// Stand-in for SimpleJSON: the called members, handing on to System.Text.Json.
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        protected readonly JsonNode mNode;
        internal JSONNode(JsonNode node) { mNode = node; }
        public JSONNode this[string aKey] => new JSONNode(mNode is JsonObject o ? o[aKey] : null);
        public string Value => mNode is JsonValue v ? (v.TryGetValue(out string s) ? s : v.ToJsonString()) : "";
        /// <summary>
        /// This is never null here, unlike SimpleJSON, which gives null for a node that is not an
        /// object.
        /// </summary>
        public JSONObject AsObject => new JSONObject(mNode as JsonObject);
        public override string ToString() => mNode?.ToJsonString() ?? "";
    }

    public class JSONObject : JSONNode
    {
        internal JSONObject(JsonObject node) : base(node) { }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON) => new JSONNode(string.IsNullOrEmpty(aJSON) ? null : JsonNode.Parse(aJSON));
    }
}
