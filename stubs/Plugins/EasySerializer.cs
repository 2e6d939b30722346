// Replacement for the EasySerializer plug-in: writes and reads one object to a file with BinaryFormatter.
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public static class EasySerializer {

	/// <summary>Writes the object to the file, replacing what was there.</summary>
	public static void SerializeObjectToFile(object objectToSerialize, string filePath) {
		using (FileStream stream = File.Create(filePath)) {
			new BinaryFormatter().Serialize(stream, objectToSerialize);
		}
	}

	/// <summary>The object kept in the file, or null when the file is missing or unreadable.</summary>
	public static object DeserializeObjectFromFile(string filePath) {
		if (!File.Exists(filePath))
			return null;
		try {
			using (FileStream stream = File.OpenRead(filePath)) {
				return new BinaryFormatter().Deserialize(stream);
			}
		} catch (Exception e) {
			Console.WriteLine("EasySerializer: cannot read " + filePath + ": " + e.Message);
			return null;
		}
	}
}
