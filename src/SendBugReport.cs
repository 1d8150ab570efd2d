/*
 * Sends a bug report: the user's text plus recent log files, joined in memory, gzip-compressed and
 * uploaded through CustomNetwork. OnClick checks the text length, removes the report UI and tries
 * up to three requests in turn. The first uses five log files, the second one file, and the last
 * sends an empty payload with the message only. UploadedLogs handles the server reply and either
 * reports success or sends the last request once.
 */
using System.IO;
using ExitGames.Client.Photon;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;
using UnityEngine;

public class SendBugReport : MonoBehaviour 
{
	public UIInput textInput;
	public GameObject reportRoot;

	private int numberOfTries;
	/// <summary>
	/// Texts shorter than 10 characters are rejected with an alert.
	/// </summary>
	private int minUserMessageLength = 10;

	void OnClick()
	{
		if(textInput.text.Length < minUserMessageLength)
		{
			AlertManager.ShowAlert(Language.Get("Errors:ReportBug.SmallText.Title"), Language.GetFormatted("Errors:ReportBug.SmallText.Message", minUserMessageLength));
			return;
		}

		Destroy(reportRoot);
		AlertManager.ShowLoadingAlert(null, 0);

		numberOfTries = 0;
	
		// Falls back to one file only if the first attempt threw; if that also throws, only the
		// message is sent.
		if (!SendBugReportOperation(UploadedLogs, textInput.text))
	    {
			if (!SendBugReportOperation(UploadedLogs, textInput.text, 1))
				LastHopeRequest();
	    }
	}

	// returns true if it was successful
	public static bool SendBugReportOperation(OperationHandler handler, string message, int filesCount = 5)
	{
		// A true result means the request was issued, not that the server accepted it.
		try
		{
			using (var memBuffer = new MemoryStream())
			{
				foreach (var info in Logger.GetLastFileInfo(filesCount))
				{			
					// Only files whose path contains "Log#" and not "raw" are included.
					if (!info.FullName.Contains("Log#") || info.FullName.Contains("raw")) 
						continue;
					
					byte[] bytes = File.ReadAllBytes(info.FullName);
					memBuffer.Write(bytes, 0, bytes.Length);
				}
				
				using (var memZippedBuffer = new MemoryStream())
				{
					memBuffer.Position = 0;
					
					// Disposing the gzip stream finishes the compressed data before ToArray reads
					// it; level 9 is the strongest compression.
					using (var zipStream = new GZipOutputStream(memZippedBuffer)) 
	    			{
	      				zipStream.SetLevel(9);
						memBuffer.WriteTo(zipStream);
	    			}

					memZippedBuffer.Flush();

					var zippedFile = memZippedBuffer.ToArray();
					
					// With a null handler the upload is still sent, but no reply callback is
					// attached.
					if (handler != null)
						CustomNetwork.onUploadClientLogHandler += handler;
					
					CustomNetwork.RequestUploadClientLogData(zippedFile, message);
				}
			}
			Logger.DeleteAfter(1);
			return true;
		}
		catch (System.Exception e)
		{
			Debug.LogException(e);
			return false;
		}	
	}

	/// <summary>
	/// numberOfTries counts failed replies: the first failure sends the message-only request, and a
	/// second failure shows the fail alert and resets the count.
	/// </summary>
	private void UploadedLogs(OperationResponse response)
	{
		CustomNetwork.onUploadClientLogHandler -= UploadedLogs;

		AlertManager.HideAlert();
		
		numberOfTries++;
		
		if (response.ReturnCode == 0)
		{
			AlertManager.ShowAlertLang("Screens:Bugreport.Alert");		
		}
		else
		{
			if (numberOfTries == 1)
			{
				LastHopeRequest();
			}
			else
			{
				numberOfTries = 0;
				AlertManager.ShowAlertLang("Screens:Bugreport.Alert.Fail");
			}
		}
	}
	
	private void LastHopeRequest()
	{
		CustomNetwork.onUploadClientLogHandler += UploadedLogs;
		// An empty byte array carries no logs, only the user's message.
		CustomNetwork.RequestUploadClientLogData(new byte[0], textInput.text);
	}
}
