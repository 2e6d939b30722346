// Stand-in for the Android plug-in's message dialog: the dialog is printed ("[dialog] title: message").
using System;

public class AndroidMessage {

	/// <summary>Prints the dialog; the Ok button's title is not shown.</summary>
	public static AndroidMessage Create(string title, string message, string ok = "Ok") {
		Console.WriteLine(string.IsNullOrEmpty(title) ? "[dialog] " + message : "[dialog] " + title + ": " + message);
		return new AndroidMessage();
	}
}
