//----------------------------------------------------------------------------
// NetProxy< TSend, TRecv >
// -> WebCS 통신에 사용하는 객체임.
// -> Request Packet은 TSend를 override한 Class 형을 사용합니다.
// -> Response Packet은 TRecv를 override한 Class 형을 사용합니다.
//----------------------------------------------------------------------------
public abstract class NetProxy<TSend, TRecv> : CoSendOperation, IWebPacket
    where TSend : RequestPacketHeader, new()
    where TRecv : ResponsePacketHeader, new()
{
    /// <summary>
    /// CoSender matches this signature, and Send holds a delegate of this type. Callers write
    /// packet.Send(onOk, onFail), so the strategy behind it can be swapped without changing call
    /// sites.
    /// </summary>
    public delegate void SendStrategy(System.Action RecvHandler, System.Action RecvFailHandler = null);

    private TSend sendPacket_;                      // Request Packet 으로 사용할 Class 객체
    private TRecv recvPacket_;                      // Response Packet 으로 사용할 Class 객체

    private string packetName_;
    /// <summary>
    /// The constructor assigns CoSender here. The fail handler is optional and stays null when it
    /// is omitted.
    /// </summary>
    public SendStrategy Send;                       // Packet Send 시 사용하는 함수

    /// <summary>
    /// 전송할 서버 타입
    /// </summary>
    public NServerType serverType_;

    // 생성자.

    /// <summary>
    /// NetProxy를 생성 합니다.
    /// </summary>
    public NetProxy()
    {
        Send = CoSender;                            // CoSender()를 설정
        sendPacket_ = new TSend();                  // Request Packet 생성
        recvPacket_ = new TRecv();                  // Response Packet 생성

        // The Request type must be nested inside the concrete packet class, because its
        // DeclaringType supplies the name. For RaidRank.Request this gives RaidRank, which becomes
        // both the URL path suffix and Seq. A TSend that is not nested has no DeclaringType, and
        // this line would throw.
        packetName_ = sendPacket_.GetType().DeclaringType.Name;
        packetSeq = packetName_;
        //--------------------------------------------------------------------
        //  NetProxy가 생성될 때...
        //  - 공통헤더부분을 초기화 합니다.
        //--------------------------------------------------------------------
        sendPacket_.session_key = NSession.sm_Session.SessoinKey;
        // Both header values are copied once, here. A session key or cookie that changes later is
        // not seen by a proxy that is already built.
        sendPacket_.cookie      = NApplication.m_Cookie;
        //--------------------------------------------------------------------

        serverType_ = NServerType.Server_Game;
    }

    /// <summary>
    /// 패킷 명칭.
    /// </summary>
    public string PacketName
    {
        get { return packetName_; }
    }

    public TSend SendPacket
    {
        get { return sendPacket_; }
        // A replacement object gets session_key from the RequestPacketHeader constructor, but its
        // cookie stays empty unless the caller sets it.
        set { sendPacket_ = value; }
    }

    public TRecv RecvPacket
    {
        get { return recvPacket_; }
        // Each successful deserialization overwrites this object. When parsing fails, the previous
        // object stays in place and only its ret_code is changed.
        set { recvPacket_ = value; }
    }

    /// <summary>
    /// Request Packet 을 WebCS에 사용되는 규약에 맞게 조립함( Json_Packet module )
    /// </summary>
    /// <returns></returns>
    private string BuildPacket()
    {
        Newtonsoft.Json.JsonSerializerSettings serializerSettings = new Newtonsoft.Json.JsonSerializerSettings();
        // Fields at their type default are left out of the JSON. For example, select_troops_no =
        // 0, isRuby = 0 or a false bool is not sent at all, so the server must treat a missing key
        // as that default. An empty string is still sent, since the default for string is null.
        serializerSettings.DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling.Ignore;
        // Null lists and objects are dropped as well, so an unset List field produces no key
        // rather than null.
        serializerSettings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
        string serializeObject = Newtonsoft.Json.JsonConvert.SerializeObject(sendPacket_, Newtonsoft.Json.Formatting.None, serializerSettings);
        if (NConstantsCS.Restriction.UsePacketEncrypt == true)
        {
            // With encryption on, the body is the Base64 text of the AES output instead of plain
            // JSON. The response path undoes the same wrapping.
            serializeObject = AES256Cipher.AES_encrypt(serializeObject);
        }
        return serializeObject;
    }

    /// <summary>
    /// 패킷을 전송하는 함수
    /// </summary>
    /// <param name="RecvHandler"> Response Packet을 받을 함수 </param>
    /// <param name="RecvFailHandler"> Send시 실패할 경우 사용할 함수 </param>
    public void CoSender(System.Action RecvHandler, System.Action RecvFailHandler = null)
    {
        recvHandler = RecvHandler;
        recvFailHandler = RecvFailHandler;

        // The handlers are kept in fields because UpdatePacket, not this call, invokes them later.
        NSession.CoSend(this);
    }

    /// <summary>
    /// Coroutine form of the exchange. It takes the handlers as arguments and posts only to the
    /// game server. On a transport error or an empty body it ends without calling either handler.
    /// </summary>
    public virtual System.Collections.IEnumerator CoSend(System.Action RecvHandler, System.Action RecvFailHandler)
    {
        //--------------------------------------------------------------------
        // Request Packet 가공      
        string postContentData = BuildPacket();
        byte[] postContentDataUTF8 = System.Text.Encoding.UTF8.GetBytes(postContentData);
        //--------------------------------------------------------------------

        //--------------------------------------------------------------------
        // Request Packet 전송
        var header = new System.Collections.Generic.Dictionary<string, string>();
        header.Add("Content-Type", "application/x-www-form-urlencoded;charset=utf-8");
        header.Add("Content-Length", postContentDataUTF8.Length.ToString());

        // The base address and the packet name are joined with nothing between them.
        string remoteHost = NSession.sm_Session.SelectGameServer + packetName_;

        UnityEngine.WWW sender = new UnityEngine.WWW(remoteHost, postContentDataUTF8, header);
        //--------------------------------------------------------------------

        //--------------------------------------------------------------------
        // Response Packet 대기
        yield return sender;

        // error is non-null only when the request failed. The coroutine then stops, so neither
        // handler is told.
        if (sender.error != null)
        {
            UnityEngine.Debug.Log("error : " + sender.error);
            yield break;
        }
        //--------------------------------------------------------------------

        //--------------------------------------------------------------------
        // Response Packet 공통부를 Parsing 후, 해석함.( 실 Parsing 부는 내부에서 사용되는 Response Packet Class 들이 함. )
        string recvPacket = sender.text;

        if (string.IsNullOrEmpty(recvPacket) == true)
        {
            // Timeout.
            yield break;
        }

        try
        {
            if (NConstantsCS.Restriction.UsePacketEncrypt == true)
            {
                // An encrypted reply arrives as a JSON object whose Data field holds the Base64
                // ciphertext. The TRecv JSON is available only after that field is decrypted.
                var respose = new { Data = string.Empty };
                var decryptPacket = Newtonsoft.Json.JsonConvert.DeserializeAnonymousType(recvPacket, respose);
                recvPacket = AES256Cipher.AES_decrypt(decryptPacket.Data);
            }

            RecvPacket = Newtonsoft.Json.JsonConvert.DeserializeObject<TRecv>(recvPacket);
        }
        catch (System.Exception e)
        {
            // A decrypt or parse failure is recorded as this code in the existing reply object. It
            // then goes through the same result check as a code sent by the server.
            RecvPacket.ret_code = WebResultCode.ERROR_NICK_REDIS_REGIST;
            UnityEngine.Debug.Log(e.ToString());
        }
        //--------------------------------------------------------------------

        // 받는 패킷의 에러코드를 처리함
        if (CheckWebResultErrorCode() == true)
        {
            //--------------------------------------------------------------------
            // 정상일 때...
            if (null != RecvHandler)
            {
                RecvHandler();
            }
            //--------------------------------------------------------------------
        }
        //--------------------------------------------------------------------
        // 정상이 아닐 때...
        else
        {
            if (null != RecvFailHandler)
            {
                RecvFailHandler();
            }
        }
        //--------------------------------------------------------------------
    }

    /// <summary>
    /// WebResultCode에 대한 일반적 처리..
    /// </summary>
    /// <returns></returns>
    private bool CheckWebResultErrorCode()
    {
        // The raw code is passed through WebResultCodeHandler.Execute first. Only a result equal
        // to OK counts as success.
        WebResultCode code = WebResultCodeHandler.Execute(RecvPacket.ret_code);

        if (code == WebResultCode.OK)
        {
            return true;
        }

        // An invalid cookie also opens a notice box before false is returned.
        if (code == WebResultCode.ERROR_INVAILD_COOKIE)
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Server_SyncErr"), NApplication.sm_Instance, "SendRequestSeed");

        if (code != WebResultCode.OK)
        {
            return false;
        }

        return true;
    }

    public override bool UpdatePacket()
    {
        //--------------------------------------------------------------------
        // 전송전일 때...
        if ( null == sender_www )
        {
            // After a Dispose, a resend waits until PossibleSend allows it, and the call returns
            // false in the meantime.
            if (PossibleSend == false)
                return false;

            if (IsScreenCover == true)
            {
                // The waiting popup stays open across retries and is closed on the paths that end
                // the operation.
                NPopupMessageBox.OpenPopupMessageBox(NUtil.Localize("SystemMSG_WaitForServer"), true, false);
            }

            //--------------------------------------------------------------------
            // Request Packet 가공      
            string postContentData = BuildPacket();
            byte[] postContentDataUTF8 = System.Text.Encoding.UTF8.GetBytes(postContentData);
            //--------------------------------------------------------------------
    
            //--------------------------------------------------------------------
            // Request Packet 전송
            var header = new System.Collections.Generic.Dictionary<string, string>();
            header.Add("Content-Type", "application/x-www-form-urlencoded;charset=utf-8");
            header.Add("Content-Length", postContentDataUTF8.Length.ToString());
            
            string remoteHost = string.Empty;
            // Picks the base address by server type. Any other type returns false without sending,
            // so the operation stays unsent on every later poll.
            switch (serverType_)
            {
                case NServerType.Server_Game:
                    if (NSession.sm_Session != null)
                        remoteHost = string.Format("{0}{1}", NSession.sm_Session.SelectGameServer, packetName_);
                    break;
                case NServerType.Server_Trade:
                    if (NSession.sm_Session != null)
                        remoteHost = string.Format("{0}{1}", NSession.sm_Session.TradeServer, packetName_);
                    break;
                default:
                    return false;
            }

            // Passing post data makes this a POST carrying the encoded body.
            sender_www = new UnityEngine.WWW(remoteHost, postContentDataUTF8);
            // send_dirty backs IsSend and stays true through later retries.
            send_dirty = true;

            //패킷을 쏘고 난 후 heatbeat을 한번 호출해준다.
            if (NSession.sm_Session != null)
                NSession.sm_Session.HeatBeat();

            // Returns false so that the next poll enters the waiting branch.
            return false;
            //--------------------------------------------------------------------
        }
        //--------------------------------------------------------------------
        // 전송 후일 때...
        else
        {
            //--------------------------------------------------------------------
            // 전송 에러일 때...
            if (string.IsNullOrEmpty(SendWWW.error) == false || waitServerTime >= NConstantsCS.CommunicationContract.SERVER_WAIT_SEC)
            {
                string errorMessage = string.Format("{0} error :  {1}", packetName_, SendWWW.error);
                UnityEngine.Debug.LogError(errorMessage);

				// Only on the first attempt, and only for this exact error text, are the waiting
				// popups replaced by a network notice.
				if (TryCount == 0 && SendWWW.error == "Couldn't resolve host name") {
					NPopupMessageBox.ClosePopupMessageBox ();
					NPopupNoTouchBox.ClosePopupNoTouchBox ();
					NOkMessageBoxV4.OpenMessageBox (
						NUtil.Localize ("Label_Common_Notify"),
						NUtil.Localize ("Message_System_Check_Network_Connect"),
						null, 
						string.Empty
					);
				}

				// Disposing nulls sender_www and stamps DTime. The next poll therefore returns to
				// the sending branch once SEND_WAIT_SEC has passed.
				Dispose ();

                // TryCount is checked before it is increased. With a limit of 2, failures at
                // counts 0 and 1 retry and the third failure gives up, so at most limit + 1 sends
                // are made. With use_reTry false, the first failure gives up.
                if (TryCount >= NConstantsCS.CommunicationContract.TRYSEND_MAX || use_reTry == false)
                {
                    // Giving up reports the lost connection, marks the operation for forced
                    // removal, closes the popup and runs the fail handler.
                    NSession.sm_Session.OnNotify_ConnectLost(packetName_, errorMessage);
                    is_force_remove = true;
                    NPopupMessageBox.ClosePopupMessageBox();

                    // 재접속 실패했을 경우 실패처리.
                    if (null != recvFailHandler)
                    {
                        try
                        {
                            recvFailHandler();
                        }
                        catch (System.Exception e)
                        {
                            if ( NSession.sm_Session.debug_packet_box == true )
                                NOkMessageBox.OpenMessageBox(string.Format("Error - {0}", packetName_), e.ToString());
                            // An exception from the fail handler is shown only when the debug box
                            // is on. Either way the operation ends.
                            return true;
                        }
                    }

                    return true;
                }

                TryCount++;

                return false;
            }
            //--------------------------------------------------------------------
            // 전송안료 후 받기 전일 때...
            else if ( SendWWW.isDone == false )
            {
                // Unscaled time makes the timeout count real seconds even when Time.timeScale is
                // changed or zero.
                waitServerTime += UnityEngine.Time.unscaledDeltaTime;
                return false;
            }
            //--------------------------------------------------------------------

            //--------------------------------------------------------------------
            // 전송안료 후 받기 후일 때...
            recvDone = true;

            //--------------------------------------------------------------------
            // Response Packet 공통부를 Parsing 후, 해석함.( 실 Parsing 부는 내부에서 사용되는 Response Packet Class 들이 함. )
            string recvPacket = SendWWW.text;

            // An empty body ends the operation without calling either handler.
            if ( string.IsNullOrEmpty(recvPacket) == true )
            {
                string errorMessage = string.Format("{0}recvPacket is empty", packetName_);
                UnityEngine.Debug.LogError(errorMessage);
                Dispose();
                NPopupMessageBox.ClosePopupMessageBox();
                return true;
            }

            try
            {
                if (NConstantsCS.Restriction.UsePacketEncrypt == true)
                {
                    var respose = new { Data = string.Empty };
                    var decryptPacket = Newtonsoft.Json.JsonConvert.DeserializeAnonymousType(recvPacket, respose);
                    recvPacket = AES256Cipher.AES_decrypt(decryptPacket.Data);
                }

                RecvPacket = Newtonsoft.Json.JsonConvert.DeserializeObject<TRecv>(recvPacket);
            }
            catch (System.Exception e)
            {
                // On a parse or decrypt failure the error code is set and the fail handler runs
                // here, because this path returns before CheckWebResultErrorCode.
                RecvPacket.ret_code = WebResultCode.ERROR_NICK_REDIS_REGIST;

                UnityEngine.Debug.Log(e.ToString());
                if ( NSession.sm_Session.debug_packet_box == true )
                    NOkMessageBox.OpenMessageBox(string.Format("Error - {0}", packetName_), e.ToString());
                // The fail handler is called here because this branch returns before the result
                // check. An exception it throws is only logged.
                if (null != recvFailHandler)
                {
                    try
                    {
                        recvFailHandler();
                    }
                    catch (System.Exception ex)
                    {
                        UnityEngine.Debug.Log(ex.ToString());
                    }
                }
                Dispose();
                NPopupMessageBox.ClosePopupMessageBox();
                is_force_remove = true;
                return true;
            }
            //--------------------------------------------------------------------

            // 받는 패킷의 에러코드를 처리함
            if (CheckWebResultErrorCode() == true)
            {
                // The popup is closed before either handler runs.
                NPopupMessageBox.ClosePopupMessageBox();

                //--------------------------------------------------------------------
                // 업적 추가 되면 항상 테이블 추가...
                if ( RecvPacket != null && RecvPacket.achievement != null )
                    RecvPacket.UpdateAchievement();
                //--------------------------------------------------------------------

                //--------------------------------------------------------------------
                // 정상일 때...
                if (null != recvHandler)
                {
                    try
                    {
                        // Achievements are applied before this call, so the handler runs after the
                        // achievement inventory is updated. An exception here disposes the WWW and
                        // ends the operation without reaching the common close at the end.
                        recvHandler();
                    }
                    catch (System.Exception e)
                    {
                        if ( NSession.sm_Session.debug_packet_box == true )
                            NOkMessageBox.OpenMessageBox(string.Format("Error - {0}", packetName_), e.ToString());
                        Dispose();
                        return true;
                    }
                }
                //--------------------------------------------------------------------
            }
            //--------------------------------------------------------------------
            // 정상이 아닐 때...
            else
            {
                if (null != recvFailHandler)
                {
                    try
                    {
                        recvFailHandler();
                    }
                    catch (System.Exception e)
                    {
                        if (NSession.sm_Session.debug_packet_box == true)
                            NOkMessageBox.OpenMessageBox(string.Format("Error - {0}", packetName_), e.ToString());
                        Dispose();
                        NPopupMessageBox.ClosePopupMessageBox();
                        return true;
                    }
                }
                else
                {
                    // Without a fail handler, a failed result shows up only through the debug box.
                    if (NSession.sm_Session.debug_packet_box == true)
                        NOkMessageBox.OpenMessageBox(string.Format("Error - {0}", packetName_), "CheckWebResultErrorCode failed");
                }
            }

            // Common ending for both result branches: close the popup, release the WWW and report
            // completion.
            NPopupMessageBox.ClosePopupMessageBox();
            
            // 패킷 객체 반환.
            Dispose();
            //--------------------------------------------------------------------
            return true;
        }
        //--------------------------------------------------------------------
    }
}
