using System.Text.Json;

namespace SollaRex
{
	public static class Serializer
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static string SerializeObject(object obj)
		{
			return JsonSerializer.Serialize(obj, obj.GetType(), options);
		}

		public static T DeserializeObject<T>(string text)
		{
			return JsonSerializer.Deserialize<T>(text, options);
		}
	}
}
