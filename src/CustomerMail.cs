/*
 * Builds a support email and opens it in the device's mail client through a mailto URL. Both
 * public senders join a localized body, the build version and user data set off by "->" and "<-",
 * escape the text, and pass it to send, which adds the help address and a localized subject.
 */
using System.Text;
using UnityEngine;

public class CustomerMail
{
	public void sendUserData()
	{
		string @string = SingletonMonoBehaviour<TableManager>.Instance.GetString("data_mail_body");
		string version = AppSettings.Instance.CurrentBuild.version;
		string body = escapeUrl($"{@string}\n\n\n\nversion : {version}\n\n->{getUserData()}<-");
		send(body);
	}

	public void sendExceptionData(string exceptionData)
	{
		string @string = SingletonMonoBehaviour<TableManager>.Instance.GetString("data_mail_body");
		string version = AppSettings.Instance.CurrentBuild.version;
		string body = escapeUrl($"{@string} \n\n\n\n Error:{exceptionData} \n\n\n\nversion : {version}\n\n->{getUserData()}<-");
		send(body);
	}

	private void send(string body)
	{
		string helpMailAddress = AppSettings.Instance.helpMailAddress;
		string subject = escapeUrl(SingletonMonoBehaviour<TableManager>.Instance.GetString("setting_text_07"));
		CDebug.logFormat("body {0}", body);
		Application.OpenURL("mailto:" + helpMailAddress + "?subject=" + subject + "&body=" + body);
	}

	private string getUserData()
	{
		UserDataParser userDataParser = new UserDataParser();
		return userDataParser.getMailData();
	}

	private string escapeUrl(string url)
	{
		// EscapeURL writes spaces as "+", which a mailto body does not decode as a space, so each
		// one is turned into "%20".
		return WWW.EscapeURL(url).Replace("+", "%20");
	}
}
