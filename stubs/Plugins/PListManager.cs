// Replacement for PListManager: reads a property list with plist-cil into Hashtable, ArrayList, strings and numbers.
using System;
using System.Collections;
using Claunia.PropertyList;

public static class PListManager {

	/// <summary>
	/// Reads the property list at path; its root (a Hashtable for a dictionary) goes into plist.
	/// False when the file is missing or cannot be parsed.
	/// </summary>
	public static bool ParsePListFile(string path, ref IEnumerable plist) {
		try {
			IEnumerable root = Convert(PropertyListParser.Parse(path)) as IEnumerable;
			if (root == null)
				return false;
			plist = root;
			return true;
		} catch (Exception e) {
			Console.WriteLine("PListManager: cannot parse " + path + ": " + e.Message);
			return false;
		}
	}

	static object Convert(NSObject value) {
		NSDictionary dict = value as NSDictionary;
		if (dict != null) {
			Hashtable table = new Hashtable();
			foreach (var pair in dict)
				table[pair.Key] = Convert(pair.Value);
			return table;
		}
		NSArray array = value as NSArray;
		if (array != null) {
			ArrayList list = new ArrayList();
			foreach (NSObject item in array)
				list.Add(Convert(item));
			return list;
		}
		NSNumber number = value as NSNumber;
		if (number != null) {
			if (number.isBoolean()) return number.ToBool();
			if (number.isInteger()) return number.ToLong();
			return number.ToDouble();
		}
		NSString text = value as NSString;
		if (text != null)
			return text.Content;
		return value == null ? null : value.ToString();
	}
}
