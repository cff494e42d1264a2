/*
 * Tracks one result slot per network message type. AddMessage opens an unassigned slot,
 * AssignMessage records an error code and opens the slot first if needed, and GetMessageStatus
 * reports and removes a slot only once it has been assigned. Reading an open but unassigned slot
 * returns false and leaves it in place.
 */
using System.Collections.Generic;

public class MessageStatus
{
	private Dictionary<NetMessageType, MessageWithErrorCode> MessageStatusList;

	public MessageStatus()
	{
		MessageStatusList = new Dictionary<NetMessageType, MessageWithErrorCode>();
	}

	public MessageWithErrorCode AddMessage(NetMessageType type)
	{
		// Removes any existing slot first, because Dictionary.Add throws on a duplicate key;
		// re-adding discards an assigned result.
		DeleteMessage(type);
		MessageWithErrorCode message = new MessageWithErrorCode(type, ErrorDefine.SUCCESS);
		MessageStatusList.Add(type, message);
		return message;
	}

	public void AssignMessage(NetMessageType type, ErrorDefine error)
	{
		MessageWithErrorCode message;
		if (MessageStatusList.ContainsKey(type))
		{
			message = MessageStatusList[type];
		}
		else
		{
			message = AddMessage(type);
		}
		message.assignStatus(error);
	}

	public bool GetMessageStatus(NetMessageType type, out ErrorDefine error)
	{
		error = ErrorDefine.SUCCESS;
		if (MessageStatusList.ContainsKey(type))
		{
			MessageWithErrorCode message = MessageStatusList[type];
			error = message.messageError;
			if (message.isAssign)
			{
				DeleteMessage(type);
				return true;
			}
			return false;
		}
		return false;
	}

	public void DeleteMessage(NetMessageType type)
	{
		if (MessageStatusList.ContainsKey(type))
		{
			MessageStatusList.Remove(type);
		}
	}
}

public class MessageWithErrorCode
{
	public NetMessageType messageType;
	public ErrorDefine messageError;
	public bool isAssign;

	public MessageWithErrorCode(NetMessageType type, ErrorDefine error = ErrorDefine.SUCCESS)
	{
		messageType = type;
		messageError = error;
		isAssign = false;
	}

	public void assignStatus(ErrorDefine error)
	{
		messageError = error;
		isAssign = true;
	}
}
