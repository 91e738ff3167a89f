/*
 * Declares the common fields of every request and reply: a request picks up the session key when
 * it is built, and a reply holds a result code plus optional achievement data.
 */
using System.Xml.Serialization;
using WebPacket;

	public class RequestPacketHeader
	{
		public string		session_key = string.Empty;
		public string		cookie = string.Empty;

		public RequestPacketHeader()
		{
			// Reads NSession.sm_Session on every construction, so a session object must exist
			// before any request is built.
			session_key = NSession.sm_Session.SessoinKey;
		}
	}

	public class ResponsePacketHeader
	{
		public WebResultCode	ret_code;
		
		public NetAchievement achievement;
		
		public ResponsePacketHeader()
		{
		}
		
		public void UpdateAchievement()
		{
			if (achievement != null && NAchieveInven.sm_Instance != null)
			{
				NAchieveInven.sm_Instance.Recv_RemoveAchievement(achievement.deleteList.ToArray());
				NAchieveInven.sm_Instance.Recv_AchieveList(AchievementParser.Achievement.Parse(achievement.updateRawData));
			}
		}
	}
