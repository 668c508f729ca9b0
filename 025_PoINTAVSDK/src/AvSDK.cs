using System;
using System.Runtime.InteropServices;

using PoINT.AVSDK.Base;

namespace PoINT.AVSDK
{
	/// <summary>
	/// The one link to the library's callbacks: raises its messages and status reports as events.
	/// </summary>
	public sealed class AvSDK
	{
		private static AvSDK s_instance;
		private static readonly object s_lock = new object();

		/// <summary>
		/// Kept in fields so the delegates the library calls stay alive as long as the instance.
		/// </summary>
		private avMsgCallback m_msgCallback;
		private avStatCallback m_statCallback;

		public event AvMessageEventHandler MessageReceived;

		public event AvStatusEventHandler StatusUpdated;

		private AvSDK()
		{
			avErr err = avErr.AVE_NO_ERROR;

			m_msgCallback = new avMsgCallback(OnMessage);
			if (!AvCommon.AvRegisterMsgCallback(IntPtr.Zero, ref err, m_msgCallback))
			{
				Resources.ThrowAvException(MessageId.RegisterMessageCBFailed, err);
			}

			m_statCallback = new avStatCallback(OnStatus);
			if (!AvCommon.AvRegisterStatCallback(IntPtr.Zero, ref err, m_statCallback))
			{
				Resources.ThrowAvException(MessageId.RegisterStatusCBFailed, err);
			}
		}

		/// <summary>
		/// Gets the instance, registering the callbacks with the library on first use.
		/// </summary>
		public static AvSDK GetInstance()
		{
			lock (s_lock)
			{
				if (s_instance == null)
				{
					s_instance = new AvSDK();
				}

				return s_instance;
			}
		}

		/// <summary>
		/// Gets the devices the library finds now; every read asks the library again.
		/// </summary>
		public AvDeviceInfoArray Devices
		{
			get { return new AvDeviceInfoArray(IntPtr.Zero); }
		}

		private void OnMessage(ref avMsgStruct msg)
		{
			avMsgItem[] items = new avMsgItem[msg.nItems];
			int size = Marshal.SizeOf(typeof(avMsgItem));

			for (int i = 0; i < items.Length; i++)
			{
				items[i] = (avMsgItem)Marshal.PtrToStructure(new IntPtr(msg.lpItem.ToInt64() + i * size), typeof(avMsgItem));
			}

			AvMessageEventHandler handler = MessageReceived;
			if (handler != null)
			{
				handler(this, new AvMessageEventArgs(msg.eType, items));
			}
		}

		private bool OnStatus(ref avStatStruct stat)
		{
			AvStatusEventArgs args = new AvStatusEventArgs(stat);

			AvStatusEventHandler handler = StatusUpdated;
			if (handler != null)
			{
				handler(this, args);
			}

			// The library goes on as long as the callback returns true.
			return !args.CancelOperation;
		}
	}

	/// <summary>
	/// Event data of AvSDK.MessageReceived.
	/// </summary>
	public class AvMessageEventArgs : EventArgs
	{
		private avMsgType m_type;
		private avMsgItem[] m_messages;

		internal AvMessageEventArgs(avMsgType type, avMsgItem[] messages)
		{
			m_type = type;
			m_messages = messages;
		}

		/// <summary>
		/// Gets the severity of the message.
		/// </summary>
		public avMsgType Type
		{
			get { return m_type; }
		}

		/// <summary>
		/// Gets the parts of the message, in the order the library gave them.
		/// </summary>
		public avMsgItem[] Messages
		{
			get { return m_messages; }
		}
	}

	/// <summary>
	/// Event data of AvSDK.StatusUpdated; set CancelOperation to stop the running operation.
	/// </summary>
	public class AvStatusEventArgs : EventArgs
	{
		private avStatStruct m_status;
		private bool m_bCancel;

		internal AvStatusEventArgs(avStatStruct status)
		{
			m_status = status;
		}

		public avStatOperation Operation
		{
			get { return m_status.eOperation; }
		}

		public uint Range
		{
			get { return m_status.Range; }
		}

		public uint Position
		{
			get { return m_status.Pos; }
		}

		public bool CancelOperation
		{
			get { return m_bCancel; }
			set { m_bCancel = value; }
		}
	}
}
