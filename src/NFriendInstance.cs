/*
 * Holds one friend's data as received from the server. UpdateInstNet copies a NetFriendInfo into
 * the fields, Seq reads the id as a number, and IsSendHonorReady applies the same one-day honor
 * cooldown that NFriendInfoBaseGui shows on its button.
 */
using System;

public class NFriendInstance
{
    public string friend_id;          // 친구 아이디
    public string friend_name;        // 친구 닉네임
    public int    friend_leader;      // 친구 리더 카드 인덱스
    public uint   friend_user_exp;    // 친구 경험치
    public DateTime friend_last_access_time; // 친구 마지막 접속 시간 (2014-04-11 23:09:05.xxx)
    public DateTime friend_send_coin_time;   // 친구 명예 보내준 시간 (2014-04-11 23:09:05.xxx)
    public DateTime friend_shield_time;      // 친구 차단시간 
    public DateTime friend_reg_time;         // 친구 등록 시간 (2014-04-11 23:09:05.xxx)

    //---------------------------------------------------------------------------------
    public ulong Seq 
    {
        get 
        {
            // Convert.ToUInt64 parses the decimal string: null gives 0, non-numeric text throws
            // FormatException, and out-of-range values throw OverflowException.
            return Convert.ToUInt64(friend_id);
        }
    }
    //---------------------------------------------------------------------------------
    public void UpdateInstNet(NetFriendInfo instNet)
    {
        if( instNet == null )
        {
            return;
        }

        // A null source changes nothing, and friend_shield_time is never set here.
        friend_id = instNet.user_seq;
        friend_name = instNet.nick_name;
        friend_user_exp = instNet.user_exp;
        friend_reg_time = instNet.reg_date;
        // Convert.ToInt32 throws OverflowException if the index is above int.MaxValue.
        friend_leader  = Convert.ToInt32(instNet.master_card_index);
        friend_last_access_time = instNet.last_access_date;
        friend_send_coin_time = instNet.last_send_honor_date;
    }
    //---------------------------------------------------------------------------------
    public bool IsSendHonorReady()
    {
        TimeSpan coolTime = new TimeSpan(1,0,0,0); //하루
        DateTime readyTime = friend_send_coin_time + coolTime ;

        TimeSpan timeSpan = readyTime - NSession.sm_Session.GetServerTimeNow();
        // Ready once at least a full day has passed since friend_send_coin_time; exactly zero
        // seconds remaining counts as ready.
        if(timeSpan.TotalSeconds > 0 )
        {
            return false;
        }

        return true;
    }
    //---------------------------------------------------------------------------------
}
