// Replacement for Easy Save 2 (ES2), doing its work for real: each value is kept under a tag in a
// file named by the part before "?tag=", under Application.persistentDataPath, and read back as
// written (invariant culture). Only Save, Load and Exists, for the types the game saves.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES2
{
	public static void Save<T>(T value, string identifier)
	{
		string tag;
		string path = PathOf(identifier, out tag);
		Dictionary<string, string> tags = Read(path);
		tags[tag] = Convert.ToString(value, CultureInfo.InvariantCulture);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, JsonSerializer.Serialize(tags));
	}

	public static T Load<T>(string identifier)
	{
		string tag;
		string path = PathOf(identifier, out tag);
		string text;
		if (!Read(path).TryGetValue(tag, out text))
		{
			throw new KeyNotFoundException("ES2: no tag '" + tag + "' in " + path);
		}
		return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
	}

	/// <summary>"file" asks whether the file exists, "file?tag=name" whether it holds that tag.</summary>
	public static bool Exists(string identifier)
	{
		string tag;
		string path = PathOf(identifier, out tag);
		return tag == null ? File.Exists(path) : Read(path).ContainsKey(tag);
	}

	static string PathOf(string identifier, out string tag)
	{
		int at = identifier.IndexOf("?tag=", StringComparison.Ordinal);
		tag = at < 0 ? null : identifier.Substring(at + 5);
		return Path.Combine(Application.persistentDataPath, at < 0 ? identifier : identifier.Substring(0, at));
	}

	static Dictionary<string, string> Read(string path)
	{
		if (!File.Exists(path)) return new Dictionary<string, string>();
		return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
	}
}
