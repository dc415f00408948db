// Stand-in for GameDevWare's JSON serializer (GameDevWare.Serialization). It is a stand-in that
// hands on to System.Text.Json, with public fields included as GameDevWare does.
using System;
using System.Text.Json;

namespace GameDevWare.Serialization
{
	[Flags]
	public enum SerializationOptions
	{
		None = 0,
		PrettyPrint = 1,
		SuppressTypeInformation = 2,
	}

	public static class Json
	{
		static readonly JsonSerializerOptions compact = new JsonSerializerOptions { IncludeFields = true };
		static readonly JsonSerializerOptions pretty = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

		public static string SerializeToString(object value, SerializationOptions options = SerializationOptions.None)
		{
			var o = (options & SerializationOptions.PrettyPrint) != 0 ? pretty : compact;
			return JsonSerializer.Serialize(value, value?.GetType() ?? typeof(object), o);
		}

		public static T Deserialize<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, compact);
		}
	}
}
