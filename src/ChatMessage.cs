/*
 * Represents a chat message between two accounts, with the author and receiver ids and names kept
 * beside the shared text and timestamp. A message can be built from a parameter string and Base64
 * text (CreatePersonal), from a Photon event (CreateIncomingWithEventData), or from a Hashtable
 * (Set), which reads back what Serialize writes. Two author id values act as markers:
 * localSystemMessageId for messages made on the client and administratorMessageId for
 * administrator messages. ContactName and ContactId pick whichever party is not the local hero.
 */
using UnityEngine;
using System.Collections;
using System;
using Epic.DataCommon.Types;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using System.Text;
using Epic.DataCommon.Helpers;

[System.Serializable]
public class ChatMessage : BaseMessage
{
	/// <summary>
	/// Marker author id for client-made messages; CreateSystemMessage sets it and
	/// IsLocalSystemMessage tests for it.
	/// </summary>
	private static int localSystemMessageId = -100;
	public static readonly int administratorMessageId = 0;
	/// <summary>
	/// Resolved once by the static initializer; CreateIncomingWithEventData shows it in place of
	/// the author for administrator messages.
	/// </summary>
	private static string andministratorName = Language.Get("Social:Messages.AdministratorName");
	
	public long authorId = 0;
	public string author = string.Empty;
	public long receiverId = 0;
	public string receiver = string.Empty;

	public bool IsLocalSystemMessage
	{
		get
		{
			return authorId == localSystemMessageId;
		}
	}

    public bool IsAdministrative
    {
        get
        {
            return authorId == administratorMessageId;
        }
    }

	public string ColoredText(bool withTime)
	{
		// A null author gives no prefix; otherwise the author is wrapped in a color tag, with a
		// colon unless this is a local system message. For example, author "Ann" and text "hi"
		// without time give "[FBBC47]Ann:[-] hi".
		string authorString = (author == null ? string.Empty : "[FBBC47]" + author 
		                                                        + (IsLocalSystemMessage ? string.Empty : ":")
		                                                        + "[-] ");
		string result = authorString + text;
		return result + (withTime ? "    [FBBC47]" + TimeAgoText() + "[-]" : string.Empty);
	}
	
	public static ChatMessage CreateSystemMessage(string text, string author, GameMessageType type)
	{
		return new ChatMessage() { text = text, timestamp = Util.Now, type = type,
			author = author, authorId = localSystemMessageId };
	}

	public ChatMessage()
	{ 
		type = GameMessageType.Personal;
	}

	public string ContactName
	{
		get
		{
			// When the local hero wrote the message the contact is the receiver, otherwise the
			// author; Hero.instance.heroView must exist when this is read.
			if(authorId == Hero.instance.heroView.AccountId)
			{
				return receiver;
			}

			return author;
		}
	}

	public long ContactId
	{
		get 
		{
			if(Hero.instance.heroView.AccountId == authorId)
			{
				return receiverId;
			}
			
			return authorId;
		}
	}

	public string ParametersString
	{
		get
		{
			// CreatePersonal parses this string and needs exactly five parts, so author and
			// receiver must not contain any entry of separators.
			return string.Join(BaseMessage.separators[0], new string[] 
                {
                    authorId.ToString(), 
                    author,
                    receiverId.ToString(),
                    receiver,
                    timestamp.ToString()});
		}
		
	}

	public static ChatMessage CreatePersonal(string parametrsString, string text)
	{
		string[] parts = parametrsString.Split(separators, StringSplitOptions.None);
		// On a wrong part count this logs and returns null, so callers must check the result.
		if (parts.Length != 5)
		{
			Log.e("wrong message parametrs count: " + parts.Length);
			return null;
		}

		ChatMessage msg = new ChatMessage();
		// The text arrives as Base64 of UTF-8 bytes; Convert.FromBase64String throws
		// FormatException on invalid input.
		msg.text = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(text));
		msg.type = GameMessageType.Personal;

		long lresult;
		// An id that does not parse becomes -1, and so does a timestamp that does not parse as
		// int.
		msg.authorId =  long.TryParse(parts[0], out lresult) ? long.Parse(parts[0]) : -1; 
		msg.author = parts[1];
		msg.receiverId = long.TryParse(parts[2], out lresult) ? long.Parse(parts[2]) : -1;
		msg.receiver = parts[3];
		int iresult;
		msg.timestamp = int.TryParse(parts[4], out iresult) ? int.Parse(parts[4]) : -1;

		return msg;
	}

	public static ChatMessage CreateIncomingWithEventData(EventData eventData)
	{
		ChatMessage msg = new ChatMessage();
		// Values are read by Photon parameter code; the unboxing casts to long need values boxed
		// as exactly long.
		msg.author= (string)eventData[215];
		msg.authorId = (long)eventData[225];
		msg.receiver = AccountState.PartyName;
		msg.receiverId = AccountState.Id;
		msg.text = (string)eventData[177];
		DateTime timestamp = new DateTime((long)eventData[176]);
		//set local time for incoming messages
		msg.timestamp = timestamp.SecondsSinceReferenceDate() <  Util.Now ?  
						timestamp.SecondsSinceReferenceDate() : Util.Now;

		msg.type = GameMessageType.Personal;
        // An author id of 0 marks an administrator message, so the localized administrator name
        // replaces the sent name.
        if (msg.IsAdministrative)
        {
            msg.author = andministratorName;
        }
		return msg;
	}

	/// <summary>
	/// Set reads these same keys back and unboxes authorId and receiverId as long and timestamp as
	/// int, which matches the types written here.
	/// </summary>
	public System.Collections.Hashtable Serialize()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["text"] = text;
		dict["type"] = type;
		dict["author"] = author;
		dict["authorId"] = authorId;
		dict["receiver"] = receiver;
		dict["receiverId"] = receiverId;
		dict["timestamp"] = timestamp;
		return new System.Collections.Hashtable(dict);
	}
	
	public void Set(System.Collections.Hashtable hash)
	{
		text = (string)hash["text"];
		type = (GameMessageType)(int)hash["type"];
		author = (string)hash["author"];
		authorId = (long)hash["authorId"];
		receiver = (string)hash["receiver"];
		receiverId = (long)hash["receiverId"];
		timestamp = (int)hash["timestamp"];
	}

}
