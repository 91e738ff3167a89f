/*
 * Holds the state that a polling loop and a coroutine share for one request: the pending WWW, the
 * success and fail callbacks, the retry count, and flags for sent, done and forced removal. As an
 * IEnumerator it keeps a yielding coroutine waiting, because MoveNext stays true until IsDone
 * reports the reply. Dispose releases the WWW and stamps the time. PossibleSend then holds back a
 * new send until SEND_WAIT_SEC seconds have passed since that stamp.
 */
using System;
using System.Collections;
using UnityEngine;
using static NConstantsCS;

public class CoSendOperation : IEnumerator
{
	protected string			packetSeq;
	protected WWW				sender_www;

	protected Action			recvHandler;
	protected Action			recvFailHandler;
	protected bool				send_dirty;
	protected bool				recvDone;
	protected ushort			try_count;
	protected bool				is_force_remove;
		
	protected bool				m_ClientLagCheck;
	protected float				waitServerTime = 0;
	
	protected DateTime 			disposeTime = DateTime.MinValue;
	
	protected bool 				use_screen_cover = true;
	
	protected bool 				use_reTry = true;
	
	public string Seq { get { return packetSeq; } }

	#region IEnumerator
	public object Current { get { return null; } }
	public bool MoveNext() { return !IsDone(); }

	public void Reset() { }
	#endregion IEnumerator

	public ushort TryCount { get { return try_count; } set { try_count = value; } }
	public DateTime DTime { get { return disposeTime; } protected set { disposeTime = value; } }
	public bool UseReTry { get { return use_reTry; } set { use_reTry = value; } }
	/// <summary>
	/// Example: if SEND_WAIT_SEC were 2 and Dispose ran at time t, this is false until t+2 s.
	/// Before any Dispose, disposeTime is MinValue, so this is true at once.
	/// </summary>
	public bool PossibleSend { get { return (disposeTime == DateTime.MinValue) || (DateTime.Now - disposeTime).TotalSeconds >= CommunicationContract.SEND_WAIT_SEC; } }

	public virtual bool UpdatePacket() { return false; }
	public virtual bool IsDone() { return recvDone; }
	public virtual bool IsForceRemove() { return is_force_remove; }

	protected WWW SendWWW { get { return sender_www; } }

	public bool IsSend { get { return send_dirty; } }
	
	public bool IsScreenCover {
		get {return use_screen_cover;} 
		set {use_screen_cover = value;} 
	}

	public void Dispose() 
	{
		if (sender_www != null)
			sender_www.Dispose();
			
		sender_www = null;
		
		DTime = DateTime.Now;
	}
}
