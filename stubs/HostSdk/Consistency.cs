// Stand-in for the backup host's SDK: the consistency check base and its messages, as the plug-in
// calls them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Net.Tortevik.Destination.Core
{
	public enum ConsistencyType
	{
		Error
	}

	public interface IConsistencyMessage
	{
		string Code { get; }
		string Text { get; }
		ConsistencyType Type { get; }
	}

	public class DefaultConsistencyMessage : IConsistencyMessage
	{
		/// <param name="order">The field's place in the form; messages are listed in this order.</param>
		public DefaultConsistencyMessage(string code, ConsistencyType type, string text, int order)
		{
			Code = code;
			Type = type;
			Text = text;
			Order = order;
		}

		public string Code { get; private set; }
		public string Text { get; private set; }
		public ConsistencyType Type { get; private set; }
		public int Order { get; private set; }
	}

	public class ConsistencyChangedEventArgs : EventArgs
	{
		public ConsistencyChangedEventArgs(IConsistencyMessage addedMessage, IConsistencyMessage removedMessage)
		{
			AddedMessage = addedMessage;
			RemovedMessage = removedMessage;
		}

		public IConsistencyMessage AddedMessage { get; private set; }
		public IConsistencyMessage RemovedMessage { get; private set; }
	}

	public interface IDestinationConsistency
	{
		event EventHandler<EventArgs> ConsistencyCheckBegin;
		event EventHandler<EventArgs> ConsistencyCheckComplete;
		event EventHandler<ConsistencyChangedEventArgs> ConsistencyChanged;
		IEnumerable<IConsistencyMessage> Messages { get; }
		void CheckConsistency();
		void CheckConsistencyAsync();
	}

	public abstract class DestinationConsistencyBase : IDestinationConsistency
	{
		private readonly List<IConsistencyMessage> _messages = new List<IConsistencyMessage>();

		protected DestinationConsistencyBase(IBackupDestination destination)
		{
			Destination = destination;
		}

		public event EventHandler<EventArgs> ConsistencyCheckBegin;
		public event EventHandler<EventArgs> ConsistencyCheckComplete;
		public event EventHandler<ConsistencyChangedEventArgs> ConsistencyChanged;

		public IBackupDestination Destination { get; private set; }

		public IEnumerable<IConsistencyMessage> Messages
		{
			get
			{
				lock (_messages)
				{
					return _messages.OrderBy(x => x is DefaultConsistencyMessage ? ((DefaultConsistencyMessage)x).Order : 0).ToList();
				}
			}
		}

		public void CheckConsistency()
		{
			Raise(ConsistencyCheckBegin, EventArgs.Empty);
			try
			{
				DoCheckConsistency();
			}
			finally
			{
				Raise(ConsistencyCheckComplete, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Checks later: on the caller's synchronization context (the UI thread) when it has one,
		/// else on a pool thread.
		/// </summary>
		public void CheckConsistencyAsync()
		{
			SynchronizationContext context = SynchronizationContext.Current;
			if (context != null) context.Post(x => CheckConsistency(), null);
			else ThreadPool.QueueUserWorkItem(x => CheckConsistency());
		}

		protected abstract void DoCheckConsistency();

		protected void AddMessage(IConsistencyMessage message)
		{
			lock (_messages)
			{
				if (_messages.Contains(message)) return;
				_messages.Add(message);
			}
			Raise(ConsistencyChanged, new ConsistencyChangedEventArgs(message, null));
		}

		protected void RemoveMessage(IConsistencyMessage message)
		{
			lock (_messages)
			{
				if (!_messages.Remove(message)) return;
			}
			Raise(ConsistencyChanged, new ConsistencyChangedEventArgs(null, message));
		}

		protected void RemoveMessages(string code)
		{
			foreach (var message in Messages.Where(x => x.Code == code)) RemoveMessage(message);
		}

		protected void ClearMessages()
		{
			foreach (var message in Messages) RemoveMessage(message);
		}

		private void Raise<T>(EventHandler<T> handler, T e) where T : EventArgs
		{
			if (handler != null) handler(this, e);
		}
	}
}
