/*
 * Runs one TCP connection per instance. Two static slots hold the plaza and fish connections, and
 * two concurrent queues pass messages out of network and timer threads. A successful async connect
 * starts a 5-second timer, registers protocols and begins a read loop: ReadCallBack joins packets
 * split across reads, and HandleAProto parses a 4-byte header (main command, sub command, ushort
 * total size), deciphers the body and invokes the resulting object on the main thread. On each
 * tick the timer raises reconnectCount, which heartbeat traffic lowers: the first tick sends a
 * detect request, later ticks reconnect, and past MAX_RECONNECT_COUNT both connections close.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using System.IO;
using System.Timers;

public class Network
{
    public static bool IsWin()
    {
        var m = Environment.OSVersion;
        var id = m.Platform;
        if (id == PlatformID.Win32NT || id == PlatformID.Win32S ||
            id == PlatformID.Win32Windows || id == PlatformID.WinCE)
            return true;
        return false;

    }

    /// <summary>
    /// ConnectCallback passes tcpClient.Connected as a boxed bool, which CheckReconnect casts back.
    /// </summary>
    public delegate void CallbackHandler(object result);

    /// <summary>
    /// Timer_Elapsed adds UI messages to plazaProtoQueue from a System.Timers thread-pool thread,
    /// not the main thread, so both queues are safe across threads.
    /// </summary>
    public static ConcurrentQueue<object> plazaProtoQueue = new ConcurrentQueue<object>();
    public static ConcurrentQueue<object> fishProtoQueue = new ConcurrentQueue<object>();

    private static Network _plazaNetwork;
    public static Network PlazaNetwork
    {
        get
        {
            if (_plazaNetwork == null)
            {
                PrintStackTrace("PlazaNetwork");
            }
            return _plazaNetwork;
        }
        set
        {
            _plazaNetwork = value;
        }
    }

    private static Network _fishNetwork;
    public static Network FishNetwork
    {
        get
        {
            if (_fishNetwork == null)
            {
                PrintStackTrace("FishNetwork");
            }
            return _fishNetwork;
        }
        set
        {
            _fishNetwork = value;
        }
    }

    private static void PrintStackTrace(string networkName)
    {
    }

    //接收数据大小
    private const int BufferSize = 8192;
    public const int MAX_RECONNECT_COUNT = 15; //最大重连次数

    private TcpClient tcpClient; //tcp客户端,负责连接断开等操作
    private NetworkStream networkStream; //网络数据流 
    private byte[] buffer = new byte[BufferSize]; //接收到的数据

    /// <summary>
    /// One instance is reused and echoed back to the server each time it sends a detect message.
    /// </summary>
    private MDM_KN_COMMAND_SUB_KN_DETECT_SOCKET send = new MDM_KN_COMMAND_SUB_KN_DETECT_SOCKET();

    private ProtoManager protoManager;
    /// <summary>
    /// Number of bytes of the current partial packet already held in buffer.
    /// </summary>
    private int cmdOffset; //读取协议的偏移量
    /// <summary>
    /// Number of bytes that partial packet still lacks; 0 means no packet is pending.
    /// </summary>
    private int remainDataLen; //待读取缓存区的数据长度
    /// <summary>
    /// Target of every async read. Despite its name, it holds the freshly read bytes, while buffer
    /// holds the packet being reassembled.
    /// </summary>
    private byte[] remainBuffer; //接到网络流中待读取的数据

    private System.Timers.Timer timer;
    /// <summary>
    /// Incremented by each timer tick. It is reset to 0 by a server detect message or a successful
    /// reconnect, and lowered by a detect response.
    /// </summary>
    private int reconnectCount;
    /// <summary>
    /// Keeps repeated timer ticks from starting overlapping reconnect attempts.
    /// </summary>
    private bool reconnecting;

    private string address;
    private int port;


    private bool isClosed;

    /// <summary>
    /// Connected and not closed, so a message sent now goes out.
    /// </summary>
    public bool IsConnected
    {
        get { return !isClosed && tcpClient != null && tcpClient.Connected; }
    }

    public Network(ProtoManager protoServer)
    {
        protoManager = protoServer;
        InitTcpClient();
    }


    private void InitTcpClient()
    {
        // Close sets tcpClient to null, so a new client must be built before any reconnect.
        tcpClient = new TcpClient();
        tcpClient.ReceiveBufferSize = BufferSize;
        tcpClient.ReceiveTimeout = 10;//ms
    }


    /// <summary>
    /// 建立TCP连接
    /// </summary>
    public void Connect(string ipAddress, int port, CallbackHandler callback = null, string msg = "")
    {
        // Stored so that CheckReconnect can dial the same endpoint again.
        address = ipAddress;
        this.port = port;

        try
        {
            UnityEngine.Debug.Log("<color=#00FF00>" + protoManager + " try Connect IP:port " + ipAddress + ":" + port + msg + "</color>");
            // The caller's callback travels as the async state. If BeginConnect throws, the
            // exception is only logged and the callback never runs.
            tcpClient.BeginConnect(ipAddress, port, new AsyncCallback(ConnectCallback), callback);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log(e);
        }
    }



    private void ConnectCallback(System.IAsyncResult ar)
    {
        CallbackHandler callback = (CallbackHandler)ar.AsyncState;
        try
        {
            if (tcpClient.Connected)
            {
                UnityEngine.Debug.Log("  " + protoManager + " 连接成功");
                // The counter is reset and the timer started before reading begins, so the
                // heartbeat check covers the new connection from its first tick.
                reconnectCount = 0;
                StartTimer();
                protoManager.RegisterProto();

                networkStream = tcpClient.GetStream();
                if (networkStream.CanRead)
                {
                    // Reassembly state is cleared so that a partial packet from an earlier
                    // connection is not joined to new data.
                    buffer = new byte[BufferSize];
                    cmdOffset = 0;
                    remainDataLen = 0;
                    remainBuffer = new byte[BufferSize];//插入一个大的байта（8192）分配内存 
                    networkStream.BeginRead(remainBuffer, 0, remainBuffer.Length,
                        new AsyncCallback(ReadCallBack),
                        networkStream);//(缓存，asyncCallback)返回asynRead对象，作为useState被回调
                }
            }
            else
            {
                UnityEngine.Debug.Log(protoManager + "  <color=#FF0000>连接失败（服务器是否开启？）</color>");
            }
            if (callback != null)
                callback(tcpClient.Connected);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log(e);
        }
    }

    private void StartTimer()
    {
        if (timer == null)
        {
            timer = new System.Timers.Timer();
            timer.Interval = 5000;
            timer.Elapsed += new System.Timers.ElapsedEventHandler(Timer_Elapsed);
        }
        timer.Start();
    }

    private void Timer_Elapsed(object sender, ElapsedEventArgs e)
    {
        reconnectCount++;
        if (reconnectCount > MAX_RECONNECT_COUNT)
        {
            // These are the static slots, so a tick from either instance's timer acts on both
            // connections.
            if (PlazaNetwork != null)
                PlazaNetwork.Close();
            if (FishNetwork != null)
                FishNetwork.Close();
            timer.Stop();
            plazaProtoQueue.Enqueue(new CloseLoadingNobarUI());
            plazaProtoQueue.Enqueue(new ShowMainLoginHint());
            return;
        }

        //重连
        if (reconnectCount > 1)
        {
            if (FishNetwork != null)
                FishNetwork.Close();
            if (PlazaNetwork != null)
                PlazaNetwork.CheckReconnect();
            plazaProtoQueue.Enqueue(new ShowLoadingNobarUI());
        }
        else
            SendNetWorkMessage(new MDM_KN_COMMAND_SUB_KN_DETECT_SOCKET_REQ());
    }


    /// <summary>
    /// 读取完成回调
    /// </summary>
    /// <param name="ar"></param>
	private void ReadCallBack(IAsyncResult ar)
	{
		// After Close, a pending read completes here and stops without starting another read.
		if(isClosed)return;
		try
		{
			//缓存区的数据长度
            NetworkStream stream = ar.AsyncState as NetworkStream;
            int bytesRead = stream.EndRead(ar);
            // A read of 0 bytes means the peer closed the stream. No further read is issued, so
            // recovery is left to the timer.
            if (bytesRead < 1)
            {
                UnityEngine.Debug.Log(protoManager + "<color=#FF0000> socket可能断啦，还是socket自身检测? </color> <color=#FF0000>numberofBytesRead: " + bytesRead + "</color>");
                return;
            }

			int rBytes = 0;

			//检测上次遗留的缓存数据，先处理
			while (remainDataLen > 0 && rBytes < bytesRead)
			{
				//当前遗留数据总共有多少
				int tmp = bytesRead - rBytes >= remainDataLen ? remainDataLen : bytesRead - rBytes;

				//把上次的数据复制到buffer
				Array.Copy(remainBuffer, rBytes, buffer, cmdOffset, tmp);
				// Example: a 100-byte packet had 30 bytes held (cmdOffset 30, remainDataLen 70)
				// and the new read brings 200 bytes. tmp is 70, those bytes fill buffer[30..100],
				// remainDataLen becomes 0 and cmdOffset 100, and the loop below parses from byte
				// 70.
				remainDataLen -= tmp;
				cmdOffset += tmp;

				//结果：当前遗留缓存数据全部读入到buffer后，正好是一条完整的数据
				if (remainDataLen == 0)
				{
					// Parsing starts at buffer[0]. If only a header had been pending, HandleAProto
					// now reads the full header and may record the body as still missing.
					int proto_tmp = 0;
					//协议解析
					HandleAProto(buffer, ref proto_tmp, cmdOffset);

                    // A completed header may still leave its body pending.
                    if (remainDataLen == 0)
                    {
                        cmdOffset = 0;
                        buffer = new byte[BufferSize];
                    }
				}
				rBytes += tmp;
			}

			//从遗留缓存数据中，解析协议
			while(rBytes < bytesRead)
			{
				// Each call consumes one whole packet or stores the trailing fragment, which moves
				// rBytes to at least bytesRead, so the loop ends.
				HandleAProto(remainBuffer, ref rBytes, bytesRead);
			}

			// The next read starts only after this chunk is fully parsed, so remainBuffer is not
			// overwritten mid-parse. Failures such as EndRead on a closed stream go to the catch
			// block, which logs them and starts no new read.
			networkStream.BeginRead(remainBuffer, 0, remainBuffer.Length,
				new AsyncCallback(ReadCallBack),
				networkStream);
		}
		catch(Exception e)
		{
			UnityEngine.Debug.Log(protoManager + " <color=#FF0000>AsyncRead exception（协议解析错误，unity易崩溃等）</color>, Message: " + e.Message + " ,Source: " + e.Source + " ,StackTrace: " + e.StackTrace);
		}
	}

    /// <summary>
    /// 按顺序解析一条数据信息并进行处理
    /// </summary>
    /// <param name="buf">缓存数据区</param>
    /// <param name="rBytes">当前缓存读到哪里</param>
    /// <param name="bytesRead">缓存数据总长度</param>
    private void HandleAProto(byte[] buf, ref int rBytes, int bytesRead)
    {
        // Fewer than 4 header bytes left: keep them and wait for the rest of the header.
        if (bytesRead - rBytes < 4)
        {
            // Example: 2 bytes left. cmdOffset becomes 2 and remainDataLen 2, and the 2 bytes go
            // to buffer[0..2].
            cmdOffset = bytesRead - rBytes;
            remainDataLen = 4 - cmdOffset;
            Array.Copy(buf, rBytes, buffer, 0, cmdOffset);
            rBytes = bytesRead;
            return;
        }
        // The default skips the rest of the chunk, because with an unusable header the next packet
        // boundary is unknown.
        int packetEnd = bytesRead;
        try
        {
            byte bMain = buf[rBytes++];//主命令
            byte bAss = buf[rBytes++];//辅助命令
            // The size counts the 4 header bytes plus the body and is read with BitConverter in
            // machine byte order.
            ushort packetSize = BitConverter.ToUInt16(buf, rBytes);
            rBytes += 2;
            // The upper limit keeps any packet within the BufferSize reassembly buffer.
            if (packetSize < 4 || packetSize > BufferSize)
            {
                throw new InvalidDataException("invalid packet size: " + packetSize);
            }
            //包体长度：头 +  加密的数据
            int encodeLen = packetSize - 4;

            //剩余位置足够解析一条数据时
            if (rBytes + encodeLen <= bytesRead)
            {
                // Set once the body is known to lie in range, so a failure while deciphering or
                // dispatching skips only this packet.
                packetEnd = rBytes + encodeLen;
                //解密参数
                byte[] dataBuffer = new byte[encodeLen];
                Array.Copy(buf, rBytes, dataBuffer, 0, encodeLen);

                //解密
                int lenght = QYUtility.DecipherBuffer(dataBuffer, encodeLen, bAss, 0);
                // A negative result drops the packet without dispatching it, and rBytes still
                // moves past it.
                if (lenght >= 0)
                {
                    object protoObj = protoManager.GetProtoInstance(bMain, bAss, dataBuffer);
                    if (protoObj != null)
                    {
                        if (protoObj is MDM_KN_COMMAND_SUB_KN_DETECT_SOCKET) //这里必须有，因为服务器要检测心跳，不反馈，就不再接受数据
                                {
                            // A detect message from the server proves the link is alive, so the
                            // counter restarts and the reply is echoed back.
                            reconnectCount = 0;
                            SendNetWorkMessage(send);
                        }
                        else if(protoObj is MDM_KN_COMMAND_SUB_KN_DETECT_SOCKET_RESP)
                        {
                            // This answers the request sent on the first tick, taking the counter
                            // from 1 back to 0 so that the next tick sends another request instead
                            // of reconnecting.
                            reconnectCount--;
                        }
                        else if (!Main.pauseStatus || !ProtoManager.IsIgnoreWhenPausing(protoObj))
                        {
                            // This runs on a read thread, so the event is marshalled to the main
                            // thread. While Main.pauseStatus is set, message types that
                            // ProtoManager marks as ignorable are dropped.
                            Loom.QueueOnMainThread(() =>
                            {
					            Singleton<GameEventManager>.Instance.Invoke(protoObj);
                            });
                        }
                    }
                }
                rBytes += encodeLen;
            }
            else  //剩余位置不足解析一条数据了
            {
                // Example: bytesRead 200 and the header starts at 180 with size 50. Then cmdOffset
                // is 20, remainDataLen is 30, bytes 180..200 go to buffer[0..20], and rBytes ends
                // at or past bytesRead.
                cmdOffset = bytesRead - (rBytes - 4);
                remainDataLen = packetSize - cmdOffset;
                Array.Copy(buf, rBytes - 4, buffer, 0, cmdOffset);
                rBytes += cmdOffset;
            }
        }
        catch (Exception e)
        {
            // Errors are logged. rBytes moves past the failed packet, or to the end when its size is unusable.
            rBytes = packetEnd;
            string log = "<color=#FF0000>[NetWork.cs] " + protoManager + " HandleAProto exception,</color> Message:" + e.Message + " ,Source:" + e.Source + " ,StackTrace:" + e.StackTrace;
            UnityEngine.Debug.Log(log);
        }
    }

    /// <summary>
    /// Probes the link with a zero-byte non-blocking send. A missing client counts as true, a
    /// client that is not connected as false.
    /// </summary>
    private bool CheckSocketState()
    {
        UnityEngine.Debug.Log("check socket state start");
        if (tcpClient == null)
        {
            UnityEngine.Debug.Log("CheckSocketState true 1");
            return true;
        }

        if (!tcpClient.Connected)
        {
            UnityEngine.Debug.Log(protoManager + " check socket state end, socket is not connected");
            return false;
        }

        bool isConnected = false;
        Socket socket = tcpClient.Client;
        var oldState = socket.Blocking;
        try
        {
            byte[] tmp = new byte[1];
            socket.Blocking = false;
            socket.Send(tmp, 0, 0);
            isConnected = true;
        }
        catch (SocketException e)
        {
            UnityEngine.Debug.Log("check socket error, errorCode:" + e.NativeErrorCode);
            // 10035 == WSAEWOULDBLOCK 
            if (e.NativeErrorCode.Equals(10035))
            {
                isConnected = true;
                UnityEngine.Debug.Log("10035");
            }
            else
            {
                isConnected = false;
                UnityEngine.Debug.Log(protoManager + "Disconnected");
            }
        }
        finally
        {
            // The blocking mode is restored even when Send throws.
            socket.Blocking = oldState;
        }
        if (isConnected)
            UnityEngine.Debug.Log("CheckSocketState true 2");
        return isConnected;
    }


    private void CheckReconnect()
    {
        if (reconnecting)
            return;

        // Close stops the timer and sets isClosed, and InitTcpClient replaces the closed client
        // before dialling again.
        reconnecting = true;
        Close();
        UnityEngine.Debug.Log(protoManager + "<color=#FF0000>尝试重连（可能是发送了0-3，未收到0-4引起）</color>");
        InitTcpClient();
        Connect(address, port, (result) =>
        {
            if ((bool)result)
            {
                UnityEngine.Debug.Log(protoManager + " 重连成功");
                if (protoManager is PlazaProtoManager)
                {
                    var requestLogin = ProtoListener.requestLogin;
                    // isClosed is cleared before the login is sent, because Close set it and
                    // SendNetWorkMessage returns early while it is true.
                    isClosed = false;
                    CMD_GP_LogonByAccounts.Send(requestLogin.loginType, requestLogin.userName, requestLogin.md5Password);
                }
                reconnectCount = 0;
                plazaProtoQueue.Enqueue(new CloseLoadingNobarUI());
            }
            else
            {
                UnityEngine.Debug.Log(protoManager + " 重连失败");
                // On failure the timer is restarted only while the counter is within the limit. On
                // success, ConnectCallback has already restarted it.
                if (reconnectCount <= MAX_RECONNECT_COUNT)
                    StartTimer();
            }
            reconnecting = false;
        });
    }

    //发送一个数据块
    public void SendNetWorkMessage(byte[] buff)
    {
        // Writes synchronously on the calling thread, which may be the timer thread. Only
        // IOException is caught here.
        if (isClosed) return;
        if (networkStream != null && networkStream.CanWrite)
        {
            try
            {
                networkStream.Write(buff, 0, buff.Length);
            }
            catch (IOException e)
            {

                UnityEngine.Debug.Log("<color=#FF0000>SendNetWorkMessage-bytes IOException: </color>" + e.InnerException + " " + e.InnerException.Source);
            }
        }
        else
        {
            UnityEngine.Debug.Log("<color=#FF0000>SendNetWorkMessage-bytes: Sorry.  You cannot write to this NetworkStream.</color>");
        }
    }

    /// <summary>
    /// 加密并发送一个协议对象
    /// </summary>
    /// <param name="obj">数据</param>
    public void SendNetWorkMessage(object obj)
    {
        // protoManager.GetBytes builds the framed, encoded packet. The ids are looked up only for
        // the failure log.
        if( isClosed )return;
        if (networkStream != null && networkStream.CanWrite)
        {
            try
            {
                //加密发包
                byte[] tmp = protoManager.GetBytes(obj);
                networkStream.Write(tmp, 0, tmp.Length);
            }
            catch (IOException ex)
            {
                ProtoIdDefine define = protoManager.GetProtoIdDefine(obj.GetType());
                UnityEngine.Debug.Log("<color=#FF0000>SendNetWorkMessage IOException: </color>" + ex.InnerException + " " + ex.InnerException.Source + " " + protoManager + " mainProtoID, subProtoID: " + define.mainProtoID + " ," + define.subProtoID);
                UnityEngine.Debug.Log("<color=#FF0000>  " + protoManager + " mainProtoID, subProtoID: " + define.mainProtoID + " ," + define.subProtoID + " </color>");
            }
        }
        else
        {
            UnityEngine.Debug.Log("<color=#FF0000>Sorry.  You cannot write to this NetworkStream.</color>");
        }
    }

    public void Close()
    {
        //remark:后台也有关闭，回前台需重置
        UnityEngine.Debug.Log("<color=#990099>" + protoManager + " Network Close, </color> isClosed:" + isClosed);
        try
        {
            // Repeated calls return here, so the timer, stream and client are released once. Both
            // references are set to null, which makes IsConnected false.
            if( isClosed )return;
            isClosed = true;
            if (timer != null) timer.Stop();
            if (networkStream != null)
            {
                networkStream.Close();
                networkStream = null;
            }
            if (tcpClient != null)
            {
                tcpClient.Close();
                tcpClient = null;
            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log(protoManager + " <color=FF0000>network close exception,</color> Message:" + e.Message + " ,Source:" + e.Source);
        }
    }
}
