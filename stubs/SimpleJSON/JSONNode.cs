// Replacement for SimpleJSON (not its code): a small read-only JSON tree with the members that
// the game reads. System.Text.Json does the parsing.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		// what a missing key or index gives: no children, an empty Value, AsInt 0
		static readonly JSONNode s_empty = new JSONNode(default(JsonElement));

		readonly JsonElement m_element;

		JSONNode(JsonElement element) { m_element = element; }

		public static JSONNode Parse(string text)
		{
			using (JsonDocument doc = JsonDocument.Parse(text))
			{
				return new JSONNode(doc.RootElement.Clone());
			}
		}

		public JSONNode this[string key]
		{
			get
			{
				JsonElement child;
				if (m_element.ValueKind == JsonValueKind.Object && m_element.TryGetProperty(key, out child)) return new JSONNode(child);
				return s_empty;
			}
		}

		public JSONNode this[int index]
		{
			get
			{
				if (m_element.ValueKind == JsonValueKind.Array && index >= 0 && index < m_element.GetArrayLength()) return new JSONNode(m_element[index]);
				return s_empty;
			}
		}

		// the items of an array or the keys of an object
		public int Count
		{
			get
			{
				if (m_element.ValueKind == JsonValueKind.Array) return m_element.GetArrayLength();
				if (m_element.ValueKind == JsonValueKind.Object)
				{
					int count = 0;
					foreach (JsonProperty p in m_element.EnumerateObject()) count++;
					return count;
				}
				return 0;
			}
		}

		// a string's text, a number or true/false as written; empty for anything else
		public string Value
		{
			get
			{
				switch (m_element.ValueKind)
				{
					case JsonValueKind.String: return m_element.GetString();
					case JsonValueKind.Number:
					case JsonValueKind.True:
					case JsonValueKind.False: return m_element.GetRawText();
					default: return "";
				}
			}
		}

		// the value read as a whole number (a fraction is cut off); 0 when it is none
		public int AsInt
		{
			get
			{
				double number;
				if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return (int)number;
				return 0;
			}
		}
	}
}
