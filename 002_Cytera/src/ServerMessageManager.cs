using System.Collections.Generic;
using System.Linq;
using Cytera.Core;
using SimpleJSON;

/// <summary>
/// Messages that arrive before Activate are buffered and replayed in order. Acks are batched into
/// one transaction per update.
/// </summary>
public class ServerMessageManager : ITransactionBatchListener, IUpdateListener
{
	private bool _activated = false;

	private readonly List<BaseServerMessage> _pendingMessages = new List<BaseServerMessage>();
	private readonly List<BaseServerMessage> _messages = new List<BaseServerMessage>();
	private readonly List<int> _acks = new List<int>();
	


	public void Activate () 
	{
		// Attach out event listeners
		GameManager.AddListener<NewServerMessageEvent>( this.HandleServerMessage, EventManager.Priority.LOW );


		_activated = true;
		ProcessPendingMessages();
	}


	public void Cleanup()
	{
		// Remove event listeners
		GameManager.DetachListener<NewServerMessageEvent>( this.HandleServerMessage );
	}

	public void AddMessage(BaseServerMessage msg)
	{
		if (_activated)
		{
			// process it now
			// go ahead and queue the message event

			// Make sure another message with the same message ID isn't already there
			if (msg != null && _messages.Find( delegate(BaseServerMessage obj) {	return obj.MessageId == msg.MessageId;	}) == null)
			{
				_messages.Add( msg );

				GameManager.EventManager.QueueEvent( new NewServerMessageEvent( msg ) );
			}
		}
		else
		{
			// queue the message, and only process when this object is "activated"
			_pendingMessages.Add( msg );
		}
	}

	public void AckMessage(BaseServerMessage msg)
	{
		// Ack this message in the transation batch
		if (!_acks.Contains( msg.MessageId ))
			_acks.Add( msg.MessageId );

		// Removing the message lets a later copy with the same id through, although the ack itself
		// is sent at most once per batch.
		_messages.Remove( msg );
	}

	private void ProcessPendingMessages()
	{
		while (_pendingMessages.Count > 0)
		{
			AddMessage( _pendingMessages[0] );
			_pendingMessages.RemoveAt( 0 );
		}
	}


	/// <summary>
	/// Processes the server messages sent from the server
	/// </summary>
	/// <param name="data">Data.</param>
	public void ProcessCommandData(JSONNode data)
	{
		JSONArray messages = data["messages"].AsArray;

		foreach (JSONNode messageAt in messages)
		{
			BaseServerMessage msg = ServerMessageFactory.GenerateMessage( messageAt );
			AddMessage( msg );
		}
	}

	private bool HandleServerMessage(NewServerMessageEvent evt)
	{
		// Execute the message, not ack yet
		BaseServerMessage serverMessage = evt.GetMessage();
		if (serverMessage != null)
		{
			serverMessage.ExecuteMessage();	
		}
		
		// Return true to remove
		// Return false to stay in the list
		return false;	// leave in the queue
	}

	public void OnUpdate()
	{
		if (_acks.Count > 0)
		{
			// queue acks transation
			GameManager.TransactionManager.QueueTransaction( new ConfirmMessagesTransation( _acks.ToList() ) );
			_acks.Clear();
		}
	}
}
