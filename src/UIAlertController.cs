using UnityEngine;
	
public sealed class UIAlertController : Object {

	/// <summary>
	/// Show the specified messsage, title and cancleTitle.
	/// </summary>
	/// <param name="messsage">Messsage.</param>
	/// <param name="title">Title.</param>
	/// <param name="cancleTitle">Cancle title.</param>
	public static void Show(string messsage, string title = "", string cancleTitle = "Ok")
	{
		// The argument order differs from here: Create takes title first, then message.
		AndroidMessage.Create(title, messsage, cancleTitle);
	}
	
}
