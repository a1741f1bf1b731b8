/*
 * Mail types: a serializable mail record with item attachments, and request/reply pairs for
 * listing mail, picking attachments, deleting, fetching default mail and adding mail. Every
 * request sets its WebMsgType and MustWebServer before base.HttpRequest. Requests with inputs add
 * them as form fields in CreateRequest.
 */
using System;
using System.Collections.Generic;
using BestHTTP;

[Serializable]
public class MailBean
{
	public int Id;
	public string Send_ID;
	public string Receive_ID;
	public string Title;
	public string Content;
	public string Attachment;
	public DateTime Send_Time;
	public bool IsPicked;
	/// <summary>
	/// Attachments are keyed by int: MultipleItem holds plain counts, and MultipleLimitItem holds
	/// counts with start and end time strings.
	/// </summary>
	public Dictionary<int, int> MultipleItem;
	public Dictionary<int, LimitItem> MultipleLimitItem;

	public MailBean()
	{
		// A bean that was never filled from data has Id -1 rather than 0.
		Id = -1;
	}
}

public class LimitItem
{
	public int Num;
	public string StartTime;
	public string EndTime;
}

public class ReqMailList : ReqWebBase
{
	public override void HttpRequest()
	{
		WebMsgType = WEB_MSG_TYPE.REQ_MAIL_LIST;
		MustWebServer = true;
		base.HttpRequest();
	}

	public override HTTPRequest CreateRequest()
	{
		return base.CreateRequest();
	}
}

public class RecMailList : RecWebBase
{
	public List<MailBean> Mail { get; set; }
}

public class ReqPickMailAttachment : ReqWebBase
{
	/// <summary>
	/// Sent unchanged as the mail_id field; ReqDelMail uses the same key.
	/// </summary>
	public string MailIds;

	public override void HttpRequest()
	{
		WebMsgType = WEB_MSG_TYPE.REQ_PICK_MAIL_ATTACHMENT;
		MustWebServer = true;
		base.HttpRequest();
	}

	public override HTTPRequest CreateRequest()
	{
		HTTPRequest request = base.CreateRequest();
		request.AddField("mail_id", MailIds);
		return request;
	}
}

public class RecPickMailAttachment : RecWebBase
{
	public string PickedMail;
}

public class ReqDelMail : ReqWebBase
{
	public string MailIds;

	public override void HttpRequest()
	{
		WebMsgType = WEB_MSG_TYPE.REQ_DEL_MAIL;
		MustWebServer = true;
		base.HttpRequest();
	}

	public override HTTPRequest CreateRequest()
	{
		HTTPRequest request = base.CreateRequest();
		request.AddField("mail_id", MailIds);
		return request;
	}
}

public class RecDelMail : RecWebBase
{
	public string DeleteMail;
}

public class ReqDefaultMail : ReqWebBase
{
	public string HasCopyRight;

	public override void HttpRequest()
	{
		WebMsgType = WEB_MSG_TYPE.REQ_DEFAULT_MAIL;
		MustWebServer = true;
		base.HttpRequest();
	}

	public override HTTPRequest CreateRequest()
	{
		HTTPRequest request = base.CreateRequest();
		request.AddField("hascopyright", HasCopyRight.ToString());
		return request;
	}
}

/// <summary>
/// Same shape as RecMailList: the default mails arrive as a list of MailBean.
/// </summary>
public class RecDefaultMailL : RecWebBase
{
	public List<MailBean> Mail { get; set; }
}

public class ReqAddMail : ReqWebBase
{
	/// <summary>
	/// Sender, title and content are sent unchanged as text fields.
	/// </summary>
	public string SenderName;
	public string Title;
	public string Content;
	public Dictionary<int, int> AddItems;

	public override void HttpRequest()
	{
		WebMsgType = WEB_MSG_TYPE.REQ_ADD_MAIL;
		MustWebServer = true;
		base.HttpRequest();
	}

	public override HTTPRequest CreateRequest()
	{
		// AddItems is sent under additems as JSON text made by ProxyGameStaticData.Serialize.
		string itemsJson = ProxyGameStaticData.Serialize<Dictionary<int, int>>(AddItems);
		HTTPRequest request = base.CreateRequest();
		request.AddField("sendername", SenderName);
		request.AddField("title", Title);
		request.AddField("content", Content);
		request.AddField("additems", itemsJson.ToString());
		return request;
	}
}

public class RecAddMail : RecWebBase
{
}
