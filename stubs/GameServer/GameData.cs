// Stand-in for the game server's data tables: read from the same Database/*.json the client ships.
using System.Text.Json.Nodes;

namespace GameServer
{
    public class GameData
    {
        /// <summary>Where the Database/*.json files are (the client's Resources copy in the output).</summary>
        public string Directory = Path.Combine(AppContext.BaseDirectory, "Resources", "Database");

        private readonly Dictionary<string, JsonObject> cache = new Dictionary<string, JsonObject>();

        /// <summary>Database/&lt;name&gt;.json as a JSON object (empty when the file is missing).</summary>
        public JsonObject Load(string name)
        {
            JsonObject result;
            if (!cache.TryGetValue(name, out result))
            {
                string path = Path.Combine(Directory, name + ".json");
                result = File.Exists(path) ? (JsonObject)JsonNode.Parse(File.ReadAllText(path)) : new JsonObject();
                cache[name] = result;
            }
            return result;
        }

        public JsonObject Database
        {
            get { return Load("GameDatabase"); }
        }

        public JsonObject Setting
        {
            get { return Load("GameSetting"); }
        }

        /// <summary>The branch settings the client ships (EvroTixAndroidPackage's MainBranchSetting).</summary>
        public JsonObject Branch
        {
            get { return Load("EvroTixAndroidPackage")["MainBranchSetting"].AsObject(); }
        }

        /// <summary>A list field of an asset ("[]" when absent).</summary>
        public JsonArray List(JsonObject asset, string field)
        {
            return asset[field] as JsonArray ?? new JsonArray();
        }

        /// <summary>The last row of a GameDatabase list whose field reads as value (an id, a type name, an index), or null.</summary>
        public JsonNode Row(string list, string field, object value)
        {
            return List(Database, list).LastOrDefault(r => r[field]?.ToString() == Convert.ToString(value));
        }

        /// <summary>The itemInfoes entry of an item id, or null.</summary>
        public JsonNode Item(string itemId)
        {
            return Row("itemInfoes", "id", itemId);
        }

        /// <summary>A number field or text (0 when absent; numbers written as text are read too).</summary>
        public static double Number(object value)
        {
            double number;
            return double.TryParse(value?.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number) ? number : 0;
        }

        public string ItemText(string itemId, string field)
        {
            JsonNode item = Item(itemId);
            return item == null || item[field] == null ? string.Empty : item[field].ToString();
        }
    }
}
