/*
 * Keeps a TCP connection to the traffic-control server and applies its replies to pending area
 * locks. Connections are started with BeginConnect; connectedCallback sets isConnectSuccess,
 * starts receiving and signals TimeoutObject, which Socket_create_connect and checkSocketState
 * wait on with a short timeout. OnReceiveCallback splits the byte stream into zero-terminated
 * UTF-8 JSON messages, carries an unterminated tail to the next read in restBuf, and for type 1
 * replies updates the matching AreaLock in TrafficManager.dictCarrierLock. A background WatchNet
 * thread, started by the two-argument constructor, reconnects when the socket has dropped or when
 * the receive path sets _Analized to false. Sends go through socket_send or SendData, which
 * connect first when needed.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;

namespace MixTraffic
{
	public class SocketClient
	{
        #region 属性//

        /// <summary>
        /// Text of the last connect or send failure; later successes do not clear it.
        /// </summary>
        public string SockErrorStr { get; set; }

        /// <summary>
        /// Read on every connect attempt and passed to IPAddress.Parse, so it must be a numeric
        /// address, not a host name.
        /// </summary>
        public string RemoteHost
        {
            set { remoteHost = value; }
            get { return remoteHost; }
        }

        public int RemotePort
        {
            set { remotePort = value; }
            get { return remotePort; }
        }


        /// <summary>
        /// Becomes true only in connectedCallback after a completed connect; the close paths set it
        /// back to false.
        /// </summary>
        public bool IsConnectSuccess
        {
            get { return isConnectSuccess; }
        }
        #endregion


        #region 事件//
        //接收到到新的消息
        public event EventHandler<SocketArg> DataRecievedHandler;
        //连接断开时
        public delegate void DelSocketDisconnected();
        public event DelSocketDisconnected SocketDisconnectedHandler;
        #endregion


        #region 变量//
        /// <summary>
        /// Null until the first connect; replaced by a new Socket whenever a reconnect closes the
        /// old one.
        /// </summary>
        private Socket clientSocket = null;
        private string remoteHost = "192.168.100.3";
        private int remotePort = 2001;
        /// <summary>
        /// Static, so Socket_create_connect is serialized across every SocketClient instance, not
        /// just this one.
        /// </summary>
        static object lockObject = new object();
        /// <summary>
        /// Static 16 MiB buffer shared by all instances; each receive writes into it from offset 0,
        /// and OnReceiveCallback copies the received bytes out before starting the next receive.
        /// </summary>
        static byte[] buffer = new byte[ 16 * 1024 * 1024];
        /// <summary>
        /// Built once per instance, with a fresh GUID, in the two-argument constructor.
        /// </summary>
        private  byte[] heartBeatBuf;
        private DateTime reconnectStartTime = DateTime.Now;
        private int reconnectCount = 0;
        /// <summary>
        /// Counted up by WatchNet on each idle pass; reaching 3 is one of the two conditions for a
        /// reconnect.
        /// </summary>
        private int noHeartBeanCount = 0;
        private bool receiveAcked = false;
        private IAsyncResult iar;
        /// <summary>
        /// Set at construction and refreshed only in ProcessSingleMsg; WatchNet acts only after
        /// more than 5 s without a refresh.
        /// </summary>
        private DateTime idleStartTime = DateTime.Now;
        /// <summary>
        /// Signalled by connectedCallback and Reconnect; connect paths wait on it for 500 ms or
        /// 2000 ms instead of blocking on the connect itself.
        /// </summary>
        private AutoResetEvent TimeoutObject = new AutoResetEvent(false);
        private bool isConnectSuccess = false;
        private bool isReceiveAck = false;
        private bool flag = false;
        /// <summary>
        /// Set by Close to end the WatchNet loop.
        /// </summary>
        private bool closed = false;

        /// <summary>
        /// False means the receive path hit an error; WatchNet then forces a reconnect and sets it
        /// back to true.
        /// </summary>
        private bool _Analized = true;
        /// <summary>
        /// Consecutive reads that ended with an unterminated tail; reset by any complete message.
        /// </summary>
        private int _AnalizeErrorTimes = 0;
        private byte[] restBuf = new byte[0]; //上次接收中未以0结尾的报文部分
        #endregion


      /// <summary>
      /// Does not connect by itself; the first connection comes from the first send or receive
      /// call, or from WatchNet about three one-second passes after its 10 s start delay.
      /// </summary>
      public SocketClient(string serverIp, int serverPort)
        {
            remoteHost = serverIp;
            remotePort = serverPort;

            //构造心跳包并初始化
            heartBeatBuf = MakeHeartBeatMsg();
            
            Thread checkThread = new Thread(WatchNet);
            checkThread.IsBackground = true;
            checkThread.Start();
        }

        //构造心跳数据包，
        private byte[] MakeHeartBeatMsg()
        {
            byte[] retBuf = new byte[37];
            retBuf[0] = 0xF2;
            retBuf[1] = 0x03;
            retBuf[2] = 0x00;
            retBuf[3] = 0x25;
            string gstr = Guid.NewGuid().ToString("D").Replace("-", "");
            byte[] gbyte = Encoding.UTF8.GetBytes(gstr);
            Buffer.BlockCopy(gbyte, 0, retBuf, 4, gbyte.Length);
            retBuf[36] = 0xF3;
            return retBuf;
        }

        //监测服务端连接状态，断线或解析出错时重连
        private void WatchNet()
        {
            int iCount = 0;
            iCount++;

            Thread.Sleep(10 * 1000);
            while(!closed)
            {
                if ((DateTime.Now - idleStartTime).TotalSeconds > 5)
                {
                    // While the socket stays connected, receiveAcked is cleared and the count
                    // keeps rising every pass, so once the link drops the reconnect branch fires
                    // on the very next pass.
                    if(clientSocket!=null&&clientSocket.Connected)
                        receiveAcked = false;

                    //如果未收到心跳包ACK的话,累计3次认为网络出故障，tcp掉线了
                    if (!receiveAcked)
                    {
                        noHeartBeanCount++;
                        receiveAcked = false;
                    }

                    Thread.Sleep(1000);
                    // This branch never closes a connected socket; only a dropped or missing one
                    // is replaced.
                    if (noHeartBeanCount >= 3 && (clientSocket == null || !clientSocket.Connected))
                    {
                        receiveAcked = false;
                        //连续三次……断开连接
                        CLog.Instance.WriteLog("SocketClient", "尝试重连...");
                        Socket_create_connect(false);
                        if (!IsConnectSuccess)
                        {
                            // The count is zeroed after both failure and success, so a failed
                            // attempt is retried only after three more passes, about 3 s.
                            noHeartBeanCount = 0;
                            CLog.Instance.WriteLog("SocketClient", IPPortSetting.ServerIP + " " + IPPortSetting.ServerPort + "连接失败 " + SockErrorStr);
                        }
                        else
                        {
                            receiveAcked = true;
                            noHeartBeanCount = 0;
                            CLog.Instance.WriteLog("SocketClient", IPPortSetting.ServerIP + " " + IPPortSetting.ServerPort + "连接成功");

                        }
                    }
                    else if (!_Analized)
                    {
                        _Analized = true;
                        receiveAcked = false;
                        CLog.Instance.WriteLog("SocketClient", "解析错误,尝试重连...");
                        Socket_create_connect(true);
                        if (!IsConnectSuccess)
                        {
                            noHeartBeanCount = 0;
                            CLog.Instance.WriteLog("SocketClient", IPPortSetting.ServerIP + " " + IPPortSetting.ServerPort + "连接失败 " + SockErrorStr);
                        }
                        else
                        {
                            receiveAcked = true;
                            noHeartBeanCount = 0;
                            CLog.Instance.WriteLog("SocketClient", IPPortSetting.ServerIP + " " + IPPortSetting.ServerPort + "连接成功");
                        }
                    }
                }
            }
            
        }


        /// <summary>
        /// Leaves the default host and port and starts no WatchNet thread and builds no heartbeat
        /// frame.
        /// </summary>
        public SocketClient()
		{
		}
		protected void OnDataRecieved(SocketArg  e)
		{
			// Copied to a local so a concurrent unsubscribe between the check and the call cannot
			// leave it null.
			EventHandler<SocketArg> handler = DataRecievedHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}

        /// <summary>
        /// Enables TCP keep-alive on the current socket; checkSocketState calls it right after
        /// BeginConnect, before the connect has finished. The bytes are three little-endian 32-bit
        /// values, so 0x88,0x13 reads as 0x1388 = 5000 ms and 0xd0,0x07 as 0x07D0 = 2000 ms.
        /// </summary>
        private void SetXinTiao()
        {
            byte[] inValue = new byte[] { 1, 0, 0, 0, 0x88, 0x13, 0, 0, 0xd0, 0x07, 0, 0 }; // True, 5 秒超时，2 秒间隔值

            clientSocket.IOControl(IOControlCode.KeepAliveValues, inValue, null);
        }

        #region 同步方法
        //连接服务器，非阻塞模式
        public bool Socket_create_connect(bool forced = false)
        {
            lock(lockObject)
            {
                IPAddress ip = IPAddress.Parse(RemoteHost);
                IPEndPoint point = new IPEndPoint(ip, RemotePort);

                if (clientSocket != null)       //如果clientSocket不为null的话，先把它关闭，防止占用系统端口
                {
                    // The non-short-circuit | binds tighter than &&, so this reads: socket exists
                    // and (not connected or forced).
                    if (clientSocket !=null && !clientSocket.Connected | forced)
                    {
                        isConnectSuccess = false;
                        try
                        {
                            clientSocket.Close();
                            clientSocket = null;
                        }
                        catch(Exception e)
                        {
                            CLog.Instance.WriteLog("SocketClient" + RemoteHost, "重连时关闭客户端异常:" + e.ToString());
                        }
                    }
                }
                if (clientSocket == null)           //判断clientsocket是不是为null
                {
                    try
                    {
                        clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);       //初始化Socket对象
                        clientSocket.SendTimeout = 2000;
                        // Removing before adding keeps DataArrivalHandler attached only once,
                        // however many times a socket is created.
                        DataRecievedHandler -= new EventHandler<SocketArg>(DataArrivalHandler);
                        DataRecievedHandler += new EventHandler<SocketArg>(DataArrivalHandler);
                        // Zero-timeout linger makes Close reset the connection at once and drop
                        // unsent data instead of closing gracefully.
                        LingerOption lo = new LingerOption(true, 0);
                        clientSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Linger, lo);
                        // Kept in iar so the retry branch below only starts another connect after
                        // this one has completed.
                        iar = clientSocket.BeginConnect(point, connectedCallback, clientSocket); //在异步模式下连接，不知道什么时候能连接上
                    }
                    catch(Exception ex)
                    {
                        // The message box is modal and blocks this thread, which may be the
                        // WatchNet thread, while lockObject is still held.
                        MessageBox.Show("创建连接时出错" + ex.Message);
                    }
                }
                else     //如果clientsocket连接着某个服务端，可以直接发送数据
                {
                    // Cleared so an old signal cannot end the wait below early; with a connected
                    // socket, unless another thread signals, the call waits the full 500 ms before
                    // returning true.
                    TimeoutObject.Reset();
                    if (!clientSocket.Connected && iar.IsCompleted) 
                    {
                        try
                        {
                            iar = clientSocket.BeginConnect(point, connectedCallback, clientSocket);     //再次尝试连接
                        }
                        catch (SocketException)
                        {
                            try
                            {
                                if (clientSocket.Connected) clientSocket.Disconnect(true);
                            }
                            catch (Exception)
                            {
                                clientSocket.Close();
                                clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);//启动socket初始化
                            }
                        }
                        catch (ObjectDisposedException)
                        {
                            clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);//如果对象没有初始化，初始化该对象
                        }
                        catch (Exception ex)
                        {
                            SockErrorStr = ex.ToString();
                            return false;
                        }

                    }
                }
                // Whether the wait timed out is ignored; only isConnectSuccess decides the result.
                TimeoutObject.WaitOne(500, false);
                if (isConnectSuccess) return true;
                else
                {
                    SockErrorStr = @"Time Out";
                    return false;
                }
            }

        }

        /// <summary>
        /// socket接收数据
        /// </summary>
        /// <param name="readBuffer"></param>
        /// <returns></returns>
        public byte[] socket_receive(byte[] readBuffer)
        {
            try
            {
                if (clientSocket == null)
                    Socket_create_connect();
                else if (!clientSocket.Connected)
                {
                    if (!IsSocketConnected())
                        Reconnect();
                }

                int iBytes = clientSocket.Receive(readBuffer);
                if (iBytes == 0)
                {
                }
                return readBuffer;
            }
            catch (SocketException)
            {
                throw;
            }
        }


        /// <summary>
        /// socket发送数据
        /// </summary>
        /// <param name="buf"></param>
        /// <returns></returns>
        public bool socket_send(byte[] buf)
        {
            if (checkSocketState())
            {               
                return SendData(buf);
              
            }
            return false;
           
        }


        /// <summary>
        /// 手动重新连接
        /// </summary>
        /// <returns></returns>
        private bool Reconnect()
        {
            int CurrentThreadID = Thread.CurrentThread.ManagedThreadId;

            if (clientSocket!=null && !clientSocket.Connected)
            {
                isConnectSuccess = false;
                try
                {
                    clientSocket.Close();
                }
                catch (Exception)
                {
                }
            }
            else
            {
                try
                {
                    clientSocket.Blocking = false;
                    clientSocket.Shutdown(SocketShutdown.Both);   //先shutdown,再Close的这个过程是为避免出现lingering sockets 
                    isConnectSuccess = false;
                    clientSocket.Close();
                }
                catch (Exception)
                {
                }
            }

            {
                if (!clientSocket.Connected)
                {
                    clientSocket = null;
                }
                Socket_create_connect();

                int i = 1;
                // Extra attempts run only if the last recorded one was more than 50 s ago; each
                // pass restamps reconnectStartTime, so the next check sees about 0 s and the loop
                // stops after at most one retry.
                while(!isConnectSuccess && i< 50 && (DateTime.Now - reconnectStartTime).TotalSeconds > 50)
                {
                    reconnectStartTime = DateTime.Now;

                    Socket_create_connect();
                    i++;
                }
                
                TimeoutObject.Set();
            }
            return true;
        }

        /// <summary>
        /// 判断Socket的连接状态
        /// 注：不准确，仅在任意一方主动断开连接时有效，如网络故障时，此方法判断结果不准确。
        /// </summary>
        /// <returns></returns>
        private bool IsSocketConnected()
        {
            bool SocketConnected = true;

            bool blockingState = clientSocket.Blocking;
            try
            {
                try
                {
                    byte[] tmp = new byte[1];

                    clientSocket.Blocking = false;

                    clientSocket.Send(tmp, 0, SocketFlags.None);

                    SocketConnected = true;

                }
                catch (SocketException e)
                {
                    // 10035 == WSAEWOULDBLOCK 
                    if (e.NativeErrorCode.Equals(10035))
                    {
                        SocketConnected = true;
                    }
                    else
                    {
                        SocketConnected = false;

                    }

                }
            }
            finally
            {
                clientSocket.Blocking = blockingState;
            }

            return SocketConnected;
        }

        /// <summary>
        /// Poll waits 1000 microseconds (1 ms); readable with nothing available means the peer
        /// closed gracefully, so that case, a null socket or Connected false all give false.
        /// </summary>
        public static bool IsSocketConnected(Socket s)
        {
            if (s == null)
                return false;
            return !((s.Poll(1000, SelectMode.SelectRead) && (s.Available == 0)) || !s.Connected);
        }

        //非阻塞模式下的回调函数
        private void connectedCallback(IAsyncResult iar)
        {
            Socket socket = (Socket)iar.AsyncState;
            try
            {
                socket.EndConnect(iar);

                if (socket.Connected)
                {
                    isConnectSuccess = true;
                    //接收远端发送过来的数据（异步），借鉴于winform开发中的异步读数据
                    //PUSH 获取数据

                    CLog.Instance.WriteLog("SocketClient", "连接成功!");

                    // Receiving starts on the clientSocket field, not on the socket passed in the
                    // callback state.
                    StartReceive();

                }
                else
                {
                    isConnectSuccess = false;
                    SockErrorStr = "连接失败";
                }
            }
            catch(Exception ex)
            {
                isConnectSuccess = false;
                SockErrorStr = ex.ToString();
            }
            finally
            {
                TimeoutObject.Set();
            }
        }

        /// <summary>
        /// Starts the receive loop for a new connection; OnReceiveCallback rearms it after each
        /// accepted read.
        /// </summary>
        private void StartReceive()
        {
            {
                restBuf = new byte[0]; //新连接不接续旧连接的残余报文
                clientSocket.BeginReceive(buffer, 0, buffer.Length, SocketFlags.None, this.OnReceiveCallback, clientSocket);
            }
        }

        /// <summary>
        /// Handles one completed read. It copies the bytes out of the shared buffer, prepends
        /// restBuf, splits at zero bytes, parses each complete message as JSON and applies it to
        /// waiting locks, then starts the next receive. Paths that return or flag an error do not
        /// rearm, leaving recovery to WatchNet.
        /// </summary>
        private void OnReceiveCallback(IAsyncResult ar)
        {
            try
            {
                Socket pipe = (Socket)ar.AsyncState;
                if (pipe.Available < 0)
                {
                    CLog.Instance.WriteLog("socketMsg", "错误：信息接收时Available:" + pipe.Available);
                    _Analized = false;
                }
                else
                {
                    int iSize = pipe.EndReceive(ar);
                    // Zero bytes means the peer closed; the socket is shut down and disconnected,
                    // and no further receive is started.
                    if (iSize == 0)
                    {
                        try
                        {
                            //关闭等待时间默认--半双工
                            pipe.Shutdown(SocketShutdown.Both);
                            //实际操作关闭连接动作
                            pipe.Disconnect(true);
                        }
                        catch(Exception)
                        {
                        }
                        return;
                    }
                    // Accepts a read only if it is under 1024 bytes and, together with any carried
                    // tail, longer than 1 byte. For example, a lone 1-byte read with an empty tail
                    // (1 + 0 = 1), or any read of 1024 bytes or more, goes to the else branch,
                    // which sets _Analized false.
                    if (iSize + restBuf.Length > 1 && iSize < 1024)
                    {
                        byte[] readBuf = new byte[iSize];
                        Array.ConstrainedCopy(buffer, 0, readBuf, 0, iSize);
                        // The hex log shows only the new bytes, before the carried tail is
                        // prepended.
                        CLog.Instance.WriteLog("AreaLockClientReceive", BitConverter.ToString(readBuf).Replace("-", " "));
                        readBuf = restBuf.Concat(readBuf).ToArray(); //接上上次接收中未以0结尾的部分
                        restBuf = new byte[0];
                        iSize = readBuf.Length;

                        int realSize = 0;
                        // Example with bytes [a, b, 0, c]: the first pass finds the 0 at index 2,
                        // so realSize is 3 and a 2-byte message is parsed. start becomes 3, and
                        // the inner loop runs to the end with realSize 1. c is not 0, so [c] is
                        // saved to restBuf and start reaches 4, ending the loop.
                        for (int start = 0; start < iSize; start += realSize) //逐条处理本次接收中以0结尾的报文
                        {
                        realSize = 0;
                        for(int i=start;i<iSize;i++)
                        {
                            realSize++;
                            if (readBuf[i] == 0)
                            {
                                break;
                            }
                        }
                        // The last counted byte is 0 only when a terminator was found; otherwise
                        // the inner loop ran to the end of the data.
                        if(readBuf[start+realSize-1]==0)
                        {
                            _AnalizeErrorTimes = 0;
                            byte[] realbytes = new byte[realSize - 1];
                            Array.ConstrainedCopy(readBuf, start, realbytes, 0, realSize-1);
                            string tempE = Encoding.UTF8.GetString(realbytes, 0, realSize - 1);

                            try
                            { //json报文解析
                                // Keeps only the last JSON object when several were joined without
                                // a zero between them.
                                tempE = GetLastJsonStr(tempE);

                                TcpResponse response = JsonHelper.ToObject<TcpResponse>(tempE);
                                string flag = response.flag;
                                int type = response.type;


                                //解析区域锁申请进入结果
                                if (TrafficManager.dictCarrierLock.Values != null)
                                {
                                    // Only type 1 replies that carry a flag are applied;
                                    // everything else is only logged.
                                    if (type == 1 && !string.IsNullOrEmpty(flag))
                                    {
                                        if (TrafficManager.dictCarrierLock.Values != null && TrafficManager.dictCarrierLock.Values.Count > 0)
                                        {
                                            // Every carrier's list is checked, but within one list
                                            // only the first lock matching a branch is updated.
                                            // Because of the else-if order, an entry-request match
                                            // hides release matches with the same flag.
                                            foreach (var item in TrafficManager.dictCarrierLock.Values)
                                            {
                                                if (item.ListAreaLockWaiting.Any(p => p.WaitingFlag == flag && p.LockState == (int)EAreaState.Free))
                                                {
                                                    var areaLock = item.ListAreaLockWaiting.First(p => p.WaitingFlag == flag && p.LockState == (int)EAreaState.Free);

                                                    var param = response.param.ToObject<Response>();
                                                    // AreaState is set from param.state whether or not
                                                    // the request succeeded, and before LockState
                                                    // changes, so the setter still sees LockState Free
                                                    // when deciding to revert PassBy to Nomal.
                                                    areaLock.AreaState = param.state;
                                                    if (param.state == EAreaState.Sucess)
                                                    {
                                                        CLog.Instance.WriteLog("AreaLockAllowIn", $"区域锁允许AGV：{areaLock.agvId}进入," +
                                                            $"areaId：{areaLock.areaId},direction:{areaLock.direction}");
                                                        areaLock.CurrentResponse = response;
                                                        areaLock.LockState = (int)EAreaState.Sucess;
                                                    }
                                                }
                                                else if (item.ListAreaLockWaiting.Any(p => p.WaitingReleaseFlag == flag && p.LockState == (int)EAreaState.OtherAgvWorking && p.LockType != LockType.Work))
                                                {
                                                    var areaLock = item.ListAreaLockWaiting.First(p => p.WaitingReleaseFlag == flag && p.LockState == (int)EAreaState.OtherAgvWorking&&p.LockType != LockType.Work);

                                                    var param = response.param.ToObject<Response>();
                                                    if (param.state == EAreaState.Sucess)
                                                    {
                                                        CLog.Instance.WriteLog("AreaLockRelease", $"区域锁处理AGV：{areaLock.agvId}释放锁信号成功," +
                                                            $"areaId：{areaLock.areaId},direction:{areaLock.direction}");
                                                        areaLock.CurrentResponse = response;
                                                        areaLock.LockState = (int)EAreaState.BorrowLock;
                                                    }
                                                }
                                                else if (item.ListAreaLockWaiting.Any(p => p.WaitingReleaseFlag == flag && p.LockState == (int)EAreaState.RelativeBorrowLock))
                                                {
                                                    var areaLock = item.ListAreaLockWaiting.First(p => p.WaitingReleaseFlag == flag && p.LockState == (int)EAreaState.RelativeBorrowLock);

                                                    var param = response.param.ToObject<Response>();
                                                    if (param.state == EAreaState.Sucess)
                                                    {
                                                        CLog.Instance.WriteLog("AreaLockRelease", $"强制释放，区域锁处理AGV：{areaLock.agvId}释放锁信号成功," +
                                                            $"areaId：{areaLock.areaId}");
                                                        areaLock.CurrentResponse = response;
                                                        areaLock.LockState = (int)EAreaState.BorrowLock;
                                                    }
                                                    else
                                                    {
                                                        CLog.Instance.WriteLog("AreaLockRelease", $"强制释放，区域锁处理AGV：{areaLock.agvId}释放锁信号失败," +
                                                            $"areaId：{areaLock.areaId}，继续申请强制释放");
                                                    }
                                                }

                                            }
                                        }

                                    }
                                }
                                // Logged only after successful processing; a parse exception skips
                                // this line.
                                CLog.Instance.WriteLog("AreaLockClientReceive", tempE);

                            }
                            catch (Exception ex) //解析失败只跳过该条报文，继续处理后续报文并继续接收
                            {
                                CLog.Instance.WriteLog("socketMsg", " 报文解析错误： " + ex.Message);
                            }
                        }
                        else
                        {
                            // The tail keeps growing across reads until a zero arrives, because
                            // the 1024-byte limit applies to each new read and not to the joined
                            // data.
                            restBuf = readBuf.Skip(start).ToArray(); //未以0结尾的部分留待下次接收
                            _AnalizeErrorTimes++;
                            // The 21st consecutive unterminated read flags an error; WatchNet then
                            // forces a reconnect, and StartReceive clears restBuf.
                            if(_AnalizeErrorTimes > 20)
                            {
                                _Analized = false;
                                _AnalizeErrorTimes = 0;
                                CLog.Instance.WriteLog("socketMsg", " 信息解析头码不为0次数大于20");
                            }
                        }
                        }

                        try
                        {
                            // Rearmed only after the whole read is processed, so messages are
                            // handled one read at a time; if this throws, the error flag hands
                            // recovery to WatchNet.
                            clientSocket.BeginReceive(buffer, 0, buffer.Length, SocketFlags.None, this.OnReceiveCallback, clientSocket);
                        }
                        catch(Exception ex)
                        {
                            _Analized = false;
                            CLog.Instance.WriteLog("socketMsg", " 信息接收时出错： " + ex.Message);
                        }
                        
                    }
                    else
                    {
                        CLog.Instance.WriteLog("AreaLockClientReceive", "接收数据长度:"+iSize);
                        _Analized = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions here, such as from EndReceive on a reset connection, stop the receive
                // loop without setting _Analized; WatchNet then recovers only through its
                // dropped-socket branch.
                CLog.Instance.WriteLog("socketMsg", " OnReceiveCallback接收信息错误： " + ex.Message);
            }
        }

        /// <summary>
        /// Splits at the last "}}{" boundary, so it only separates objects that end with a nested
        /// object. Example: {"x":{}}{"y":{}} ends with "}}" and returns {"y":{}}.
        /// {"x":{}}{"y":{}}{"z" is cut back to {"x":{}}{"y":{}} and recursed on, returning
        /// {"y":{}}. Text with no "}}{" is returned unchanged.
        /// </summary>
        public string GetLastJsonStr(string readstr)
        {
            // {fdfdfd}{abc}
            if(readstr.LastIndexOf("}}{")<0)
            {
                return readstr;
            }
            if (readstr.EndsWith("}}"))
            {
                return readstr.Substring(readstr.LastIndexOf("}}{") + 2);
            }

            //异常数据
            readstr = readstr.Substring(0, readstr.LastIndexOf("}}{") + 2);
            return GetLastJsonStr(readstr);
        }

        /// <summary>
        /// Parses binary frames with 0xF2 as the first byte, the total length in byte 3 and 0xF3 as
        /// the last byte; a 37-byte heartbeat, for example, has byte 3 = 0x25 and 0xF3 at index 36.
        /// Each valid frame goes to ProcessSingleMsg and the remainder is processed recursively. A
        /// buffer that does not start with a valid frame, or any exception, is dropped silently.
        /// </summary>
        private void ProcessMsgs(byte[] buffer)
        {
            try
            {
                //容错处理
                if ( buffer[0] == 0xF2 && buffer.Length >= buffer[3] && buffer[buffer[3] - 1] == 0xF3)
                {
                    byte[] tmp = new byte[buffer[3]];

                    Buffer.BlockCopy(buffer, 0, tmp, 0, buffer[3]);
                    ProcessSingleMsg(tmp);

                    //是否发完所有数据,处理后，buffer中尚有其他数据
                    if ((buffer.Length - buffer[3]) > 0)
                    {
                        byte[] tmp1 = new byte[buffer.Length - buffer[3]];
                        Buffer.BlockCopy(buffer, buffer[3], tmp1, 0, tmp1.Length);
                        ProcessMsgs(tmp1);
                    }
                    return;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The heartbeat test reads bytes 1 to 3 of the shared receive buffer field rather than
        /// tmp. Other frames are passed to DataRecievedHandler and refresh idleStartTime, which
        /// WatchNet uses as its idle clock.
        /// </summary>
        private void ProcessSingleMsg(byte[] tmp)
        {
            //心跳包
            if (buffer[3] == 0x25 && buffer[2] == 0x00 && buffer[1] == 0x02)
            {
                isReceiveAck = true;
            }
            else
            {
                if (DataRecievedHandler != null)
                {
                    DataRecievedHandler(this, new SocketArg(tmp));
                }
                idleStartTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Attached once per new socket by Socket_create_connect; it has no body.
        /// </summary>
        private void DataArrivalHandler(object sender, SocketArg e)
        {
        }
        /// <summary>
        /// Retries checkSocketState while disconnected, at most 500 times in total and only when
        /// more than 5 s have passed since the last attempt. Each pass restamps reconnectStartTime,
        /// and checkSocketState waits at most about 2 s, so a call normally makes one attempt. A
        /// success resets reconnectCount.
        /// </summary>
        private void DisconnectedHandler()
        {
            while (!checkSocketState() && reconnectCount < 500 && (DateTime.Now - reconnectStartTime).TotalSeconds > 5)
            {
                reconnectStartTime = DateTime.Now;

                reconnectCount++;

            }

            if (isConnectSuccess)
                reconnectCount = 0;
        }

        //心跳包检测sock客服端
        public bool checkSocketState()
        {
            try
            {
                if (clientSocket == null)
                {
                    return Socket_create_connect();
                }
                if (isConnectSuccess) return true;

                TimeoutObject.Reset();
                try
                {
                    IPAddress ip = IPAddress.Parse(RemoteHost);
                    IPEndPoint point = new IPEndPoint(ip, RemotePort);
                    // BeginConnect on a closed socket throws, which is caught and returned as
                    // false with the error text.
                    clientSocket.BeginConnect(point, connectedCallback, clientSocket);     //再次尝试连接
                    SetXinTiao();
                }
                catch (Exception ex)
                {
                    SockErrorStr = ex.ToString();
                    return false;
                }

                if (TimeoutObject.WaitOne(2000, false))
                {
                    if (isConnectSuccess) return true;
                    else return false;
                }
                else
                {
                    SockErrorStr = @"Time Out";
                    return false;
                }
            }
            catch(SocketException ex)
            {
                SockErrorStr = ex.ToString();
                return false;

            }
        }

        //发送数据
        public bool SendData(byte[] buf)
        {
            bool RetFlag = false; ;
            if (buf == null || buf.Length < 0) return RetFlag;

            try
            {
                if (clientSocket.Connected)
                {
                    clientSocket.Send(buf);
                }
                else
                {
                    if (Socket_create_connect())
                        clientSocket.Send(buf);
                    else
                        return RetFlag;
                }
                if (buf[1] != 0x03 || buf[2] != 0x00)
                {
                }
                RetFlag = true;

            }
            catch(Exception ex)
            {
                SockErrorStr = ex.ToString();
                RetFlag = false;
            }
            return RetFlag;
        }


        //关闭sock发送或接收通道
        public void Close()
        {
            closed = true;
            if (clientSocket == null) return;
            if (clientSocket.Connected)
            {
                try
                {
                    //半双工
                    clientSocket.Shutdown(SocketShutdown.Both);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                try
                {
                    clientSocket.Shutdown(SocketShutdown.Receive);
                }
                catch(Exception)
                {
                }

            }

            clientSocket.Close();
        }
        #endregion

    }

}
