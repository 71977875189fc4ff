/*
 * Wraps one UdpClient bound to a local address and port, receiving datagrams on a background
 * thread and sending them in two ways. Packets built with the short creat_udp_pack overload are
 * queued and sent in order by a polling thread. Scheduled packets sit in send_buff, and a single
 * timer is armed for the packet or packets with the least remaining wait, collected in send_list.
 * A stopwatch measures how far into that wait the schedule is, so any add, remove or interval
 * change first credits the elapsed time to the waiting packets and then rearms the timer.
 * Scheduling state is guarded by send_locker and socket use by server_locker.
 */
using System;
using System.Timers;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System.Diagnostics;     //引入stopwatch计时器类

public class Udp_Connect
{
    /// <summary>
    /// One scheduled or queued datagram with its own copy of the data and its timing state; its
    /// remaining wait is timemap minus timecount.
    /// </summary>
    public class Udp_Pack
    {
        public int pack_id;      //包编号
        public string destip;		//目的地ip
        public int port;			//目的地的port
        /// <summary>
        /// Number of timer ticks the packet gets before timer_Elapsed drops it from send_buff.
        /// </summary>
        public int sendtime;		//发送次数
        /// <summary>
        /// Ticks received so far; timer_Elapsed raises it before deciding whether to send.
        /// </summary>
        public int sendcount;		//发送计数
        /// <summary>
        /// Interval for every wait after the first; timer_Elapsed copies it into timemap after each
        /// tick.
        /// </summary>
        public int timemap_val;	//时间间隔
        /// <summary>
        /// Length of the current wait in milliseconds; it starts as the first delay given to
        /// creat_udp_pack.
        /// </summary>
        public int timemap;		//时间间隔
        /// <summary>
        /// Milliseconds already spent in the current wait. It is negative for a packet added while
        /// the timer was running, so that adding the full next_timerval at the tick leaves only the
        /// time it really waited.
        /// </summary>
        public int timecount;	//时间计数
        /// <summary>
        /// Tag matched by the overloads that take a magic; it need not be unique, and the magic
        /// overloads of remove_pack remove every match.
        /// </summary>
        public string magic;		//包的标识符
        public byte[] buff;
        public int length;
        
        public Udp_Connect.Udp_Pack_Delegate udp_pack_delegate; //监听函数

        public void udp_pack_deal()
        {
            //调用监听函数处理udp包
            if (this.udp_pack_delegate != null)
            {
                // Passes sendcount, the number of timer ticks this packet has had so far.
                this.udp_pack_delegate(sendcount);
            }
        }
    }
    public delegate void Udp_Pack_Delegate(int sendcount);//udp包的监听函数

    private string localip;
    private int Port;
    private UdpClient server;
    private List<Udp_Pack> send_buff;//发送缓冲区
    private List<Udp_Pack> send_list;//发送列表　列表中的包时间缓冲值相等且较小 用于定时器到时后　包发送处理
    private List<Udp_Pack> instant_send_list;  //瞬时发送的包的列表
    /// <summary>
    /// Shared by both creat_udp_pack overloads through Interlocked, so ids are unique across
    /// scheduled and instant packets.
    /// </summary>
    private int pack_cumulative;        //包id累计用来标志包编号

    public Udp_Recv_Delegate udp_recv_delegate; //udp监听数据的代理函数
    public delegate void Udp_Recv_Delegate(string destip, byte[] buff, int len);//监听网口的监听函数

    private Thread recv_thread;//udp数据后台接收线程
    private Thread instant_send_Thread; //瞬时发送线程
    private Boolean recv_flag;
    private Object send_locker;  //发送缓冲区锁
    private Object instant_send_locker;   //瞬时发送缓冲锁
    private Object server_locker;//udp 对象锁
    private System.Timers.Timer timer;//定时发送器
    /// <summary>
    /// Interval the timer was last armed with; timer_Elapsed adds it to every timecount, and the
    /// stopwatch tells how much of it has passed.
    /// </summary>
    private int next_timerval;     //定时器　到时时间
    private Stopwatch stopwatch;//计时器　标记定时器运行时间
    private AutoResetEvent recvEvent;//监听unp数据线程控制事件
    private AutoResetEvent sendEvent;//发送线程控制事件
    private Boolean open_flag;
    /// <summary>
    /// An address that cannot be parsed or a port that cannot be bound raises an exception; the
    /// bind error is logged and rethrown. The receive thread starts waiting until start_recv, and
    /// the timer stays stopped until the first scheduled packet.
    /// </summary>
    public Udp_Connect(string ip, int port)
    {
        localip = ip;
        Port = port;
        IPEndPoint localep = new IPEndPoint(IPAddress.Parse(localip), port);
        try
        {
            server = new UdpClient(localep);
        }
        catch (Exception e)
        {
            System.Console.Write("端口监听失败，可能已经被别的应用程序所占用!");
            throw e;
        }
        open_flag = true;
        send_buff = new List<Udp_Pack>();//发送缓冲
        send_list = new List<Udp_Pack>();
        instant_send_list = new List<Udp_Pack>();
        pack_cumulative = 0;
        recvEvent = new AutoResetEvent(false);  //信号量线程控制
        sendEvent = new AutoResetEvent(false);
        recv_flag = false;
        recv_thread = new Thread(udp_recv_deal); //创建新线程对数据进行处理
        recv_thread.Start();
        instant_send_Thread = new Thread(udp_send);
        instant_send_Thread.Start();
        send_locker = new Object();  //创建缓冲区锁
        instant_send_locker = new Object();
        server_locker = new Object();  //创建udp对象锁
        timer = new System.Timers.Timer(); //创建定时器
        // Elapsed runs on a thread-pool thread, so timer_Elapsed takes send_locker like the public
        // methods.
        timer.Elapsed += new ElapsedEventHandler(timer_Elapsed); //创建定时器　定时方法
        timer.Stop();
        stopwatch = new Stopwatch(); //创建计时器
    }
    /// <summary>
    /// Clearing open_flag ends the instant-send loop after its current pass; the receive thread is
    /// aborted instead, as it may be blocked in Receive. The socket is closed and nulled under
    /// server_locker, and senders check server inside that lock before sending.
    /// </summary>
    public void close()  //关闭定时器　停止监听线程　关闭udp传输对象
    {
        open_flag = false;
        timer.Close();
        stopwatch.Stop();
        recv_thread.Abort();	//关闭数据监听线
        lock (server_locker)
        {
            server.Close();
            server = null;
        }
    }

    /// <summary>
    /// Drops every scheduled packet and stops timing; packets already queued for instant sending
    /// are left alone. The remove_pack overloads call it while holding send_locker, which the same
    /// thread can take again.
    /// </summary>
    public void clean_sendbuff() //清楚缓冲区
    {
        System.Console.Write("clean_sendbuff....\n");
        lock (send_locker)
        {
            send_buff.Clear();
            send_list.Clear();
            timer.Stop();
            stopwatch.Stop();
        }
    }
    /// <summary>
    /// Linear scan run under send_locker by its callers; returns -1 when the id is absent, for
    /// example once the packet has used all its ticks.
    /// </summary>
    private int search_by_pack_id(int pack_id)   //根据包id查询包返回下标
    {
        for (int i = 0; i < send_buff.Count; i++)
        {
            if (send_buff[i].pack_id == pack_id)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Returns only the first packet matching both the address and the tag.
    /// </summary>
    private int search_by_magic(string dest_ip, string magic)//根据目的ip地址和magic查询包返回下标
    {
        for (int i = 0; i < send_buff.Count; i++)
        {
            if (send_buff[i].destip == dest_ip && send_buff[i].magic == magic)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Returns false when no packet has the id. The timer is rearmed only when the removed packet
    /// was the last one due at the next tick; otherwise the running wait still fits the rest of
    /// send_list.
    /// </summary>
    public Boolean remove_pack(int pack_id)//根据id移除缓冲区
    {
        int i;
        lock (send_locker)
        {
            i = search_by_pack_id(pack_id);
            if (i != -1)
            {
                send_list.Remove(send_buff[i]);
                send_buff.RemoveAt(i);
                if (send_buff.Count == 0)
                {
                    clean_sendbuff();
                }
                else if (send_list.Count == 0)
                {
                    // The remaining packets have waited for the stopwatch time since the timer was
                    // armed. Example: armed for 100 and stopped at 40, a packet with timemap 150
                    // and timecount 0 moves to timecount 40, leaving 110 as the new interval.
                    timer.Stop();
                    stopwatch.Stop();
                    System.Console.Write("remove_pack pack poor:" + stopwatch.ElapsedMilliseconds + '\n');
                    for (i = 0; i < send_buff.Count; ++i)
                    {
                        send_buff[i].timecount += (int)stopwatch.ElapsedMilliseconds;
                    }
                    get_nextpack();
                    // An overdue packet gives zero or less; the floor of 1 keeps Interval valid,
                    // as System.Timers.Timer rejects values not above zero.
                    next_timerval = Math.Max(1, send_list[0].timemap - send_list[0].timecount);
                    timer.Interval = next_timerval;
                    timer.Start();
                    stopwatch.Reset();
                    stopwatch.Start();
                    System.Console.Write("remove_pack by pack_id: next_time_val = " + next_timerval + '\n');

                }
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Removes every packet with the tag, whatever its address. Setting i to -1 restarts the scan
    /// at 0 after each removal, because RemoveAt shifts later packets down. If nothing matched and
    /// the buffer is empty, clean_sendbuff still runs.
    /// </summary>
    public Boolean remove_pack(String magic)//根据magic移除缓冲区
    {
        Boolean ret = false;
        int i;
        lock (send_locker)
        {
            for (i = 0; i < send_buff.Count; i++)
            {
                if (send_buff[i].magic == magic)
                {
                    send_list.Remove(send_buff[i]);
                    send_buff.RemoveAt(i);
                    i = -1;
                    ret = true;
                }
            }
            if (send_buff.Count == 0)
            {
                clean_sendbuff();
            }
            else if (send_list.Count == 0)
            {
                timer.Stop();
                stopwatch.Stop();
                System.Console.Write("remove_pack pack poor:" + stopwatch.ElapsedMilliseconds + '\n');
                for (i = 0; i < send_buff.Count; ++i)
                {
                    send_buff[i].timecount += (int)stopwatch.ElapsedMilliseconds;
                }
                get_nextpack();
                next_timerval = Math.Max(1, send_list[0].timemap - send_list[0].timecount);
                timer.Interval = next_timerval;
                timer.Start();
                stopwatch.Reset();
                stopwatch.Start();
                System.Console.Write("remove_pack by magic: next_time_val = " + next_timerval + '\n');

            }
        }
        return ret;
    }
    /// <summary>
    /// Like the tag-only overload, but a packet must also match dest_ip.
    /// </summary>
    public Boolean remove_pack(string dest_ip, string magic)//根据目标ip地址和magic移除缓冲区
    {
        Boolean ret = false;
        int i;
        lock (send_locker)
        {
            for (i = 0; i < send_buff.Count; i++)
            {
                if (send_buff[i].magic == magic && send_buff[i].destip == dest_ip)
                {
                    send_list.Remove(send_buff[i]);
                    send_buff.RemoveAt(i);
                    i = -1;
                    ret = true;
                }
            }
            if (send_buff.Count == 0)
            {
                clean_sendbuff();
            }
            else if (send_list.Count == 0)
            {
                timer.Stop();
                stopwatch.Stop();
                System.Console.Write("remove_pack pack poor:" + stopwatch.ElapsedMilliseconds + '\n');
                for (i = 0; i < send_buff.Count; ++i)
                {
                    send_buff[i].timecount += (int)stopwatch.ElapsedMilliseconds;
                }
                get_nextpack();
                next_timerval = Math.Max(1, send_list[0].timemap - send_list[0].timecount);
                timer.Interval = next_timerval;
                timer.Start();
                stopwatch.Reset();
                stopwatch.Start();
                System.Console.Write("remove_pack by magic: next_time_val = " + next_timerval + '\n');

            }
        }
        return ret;
    }
    /// <summary>
    /// A zero or negative interval becomes 1. The chosen packet restarts its wait from now with the
    /// new interval for its next and later ticks, the others are credited with the time already
    /// passed, and the next tick is then worked out afresh.
    /// </summary>
    public Boolean set_pack_timemap(int pack_id, int timemap)//根据id设置时间间隔
    {
        if (timemap <= 0)
        {
            timemap = 1;
        }
        lock (send_locker)
        {
            int index = search_by_pack_id(pack_id);
            if (index != -1)
            {
                // Stopping the stopwatch first makes each ElapsedMilliseconds read in the loop
                // return the same value.
                timer.Stop();
                stopwatch.Stop();
                System.Console.Write("set_pack_timemap poor:" + stopwatch.ElapsedMilliseconds + '\n');
                for (int i = 0; i < send_buff.Count; i++)
                {
                    if (i != index)
                    {
                        send_buff[i].timecount += (int)stopwatch.ElapsedMilliseconds;
                        continue;
                    }
                    send_buff[i].timemap_val = timemap;
                    send_buff[i].timemap = timemap;
                    send_buff[i].timecount = 0;
                }
                get_nextpack();
                next_timerval = Math.Max(1, send_list[0].timemap - send_list[0].timecount);
                timer.Interval = next_timerval;
                timer.Start();
                stopwatch.Reset();
                stopwatch.Start();
                System.Console.Write("set_pack_timemap: next_time_val = " + next_timerval + '\n');

                return true;

            }
        }
        return false;
    }
    /// <summary>
    /// Like the id overload, but it changes only the first packet matching both address and tag.
    /// </summary>
    public Boolean set_pack_timemap(string dest_ip, string magic, int timemap)//根据目标ip地址和magic设置时间间隔
    {
        if (timemap <= 0)
        {
            timemap = 1;
        }
        lock (send_locker)
        {
            int index = search_by_magic(dest_ip, magic);
            if (index != -1)
            {
                timer.Stop();
                stopwatch.Stop();
                System.Console.Write("set_pack_timemap poor:" + stopwatch.ElapsedMilliseconds + '\n');

                for (int i = 0; i < send_buff.Count; i++)
                {
                    if (i != index)
                    {
                        send_buff[i].timecount += (int)stopwatch.ElapsedMilliseconds;
                        continue;
                    }
                    send_buff[i].timemap_val = timemap;
                    send_buff[i].timemap = timemap;
                    send_buff[i].timecount = 0;
                }
                get_nextpack();
                next_timerval = Math.Max(1, send_list[0].timemap - send_list[0].timecount);
                timer.Interval = next_timerval;
                timer.Start();
                stopwatch.Reset();
                stopwatch.Start();
                System.Console.Write("set_pack_timemap: next_time_val = " + next_timerval + '\n');

                return true;

            }
        }
        return false;
    }
    /// <summary>
    /// Replaces the packet's listener, where add_pack_delegate combines another with it and
    /// remove_pack_delegate takes one out; all three return false once the packet has left
    /// send_buff.
    /// </summary>
    public Boolean set_pack_delegate(int pack_id, Udp_Connect.Udp_Pack_Delegate fun) //设置包处理代理函数
    {
        lock (send_locker)
        {
            int i = search_by_pack_id(pack_id);
            if (i != -1)
            {
                send_buff[i].udp_pack_delegate = fun;
                return true;
            }
        }
        return false;

    }
    public Boolean add_pack_delegate(int pack_id, Udp_Connect.Udp_Pack_Delegate fun) //添加包处理代理函数
    {
        lock (send_locker)
        {
            int i = search_by_pack_id(pack_id);
            if (i != -1)
            {
                send_buff[i].udp_pack_delegate += fun;
                return true;
            }
        }
        return false;

    }
    public Boolean remove_pack_delegate(int pack_id, Udp_Connect.Udp_Pack_Delegate fun) //移除包处理代理函数
    {
        lock (send_locker)
        {
            int i = search_by_pack_id(pack_id);
            if (i != -1)
            {
                send_buff[i].udp_pack_delegate -= fun;
                return true;
            }
        }
        return false;

    }

    /// <summary>
    /// Schedules buff for sendtime timer ticks: first after timemap ms, then every timemap_val ms.
    /// It is sent on the first sendtime - 1 ticks; the last tick only calls the listener.
    /// The data is copied, so the caller may reuse buff. Returns the id used by remove_pack and
    /// set_pack_timemap.
    /// </summary>
    public int creat_udp_pack(string destip, int port,byte[] buff, int len, int sendtime, int timemap, int timemap_val, Udp_Connect.Udp_Pack_Delegate fun, string magic)
    {
        long curtime;
        Udp_Pack pack = new Udp_Pack();
        // Zero or negative delays are raised to 1 ms so the timer interval stays positive.
        if (timemap <= 0)
        {
            timemap = 1;
        }
        if (timemap_val <= 0)
        {
            timemap_val = 1;
        }
        System.Console.WriteLine("creat_udp_pack: " + send_buff.Count);
        pack.destip = destip;
        pack.port = port;
        pack.sendtime = sendtime;
        pack.sendcount = 0;
        pack.timemap = timemap;
        pack.timemap_val = timemap_val;
        pack.timecount = 0;
        pack.udp_pack_delegate = fun;
        pack.magic = magic;
        pack.length = len;
        pack.buff = new byte[len];
        Array.Copy(buff, 0, pack.buff, 0, len);
        // Increment returns the new count, so subtracting 1 gives ids 0, 1, 2 in creation order.
        pack.pack_id = Interlocked.Increment(ref pack_cumulative) - 1;
        lock (send_locker)
        {
            // With packets already waiting, curtime is the time since the timer was armed, so
            // next_timerval - curtime is how long until it fires.
            if (send_buff.Count > 0)
            {
                stopwatch.Stop();
                curtime = stopwatch.ElapsedMilliseconds;
                System.Console.Write("stopwatch value:"+ curtime +'\n');
                // A packet due sooner takes over the timer alone after the others are credited
                // with curtime. Example: armed for 100, 30 passed, a delay of 50 is below 70, so
                // the timer is rearmed for 50 and the older packets show timecount 30.
                if (pack.timemap < next_timerval - curtime)
                {
                    timer.Stop();
                    for (int i = 0; i < send_buff.Count; i++)
                    {
                        send_buff[i].timecount += (int)curtime;
                    }
                    send_buff.Add(pack);
                    send_list.Clear();
                    send_list.Add(pack);
                    next_timerval = pack.timemap;
                    timer.Interval = next_timerval;
                    timer.Start();
                    stopwatch.Reset();
                    stopwatch.Start();
                }
                else
                {
                    // Otherwise the timer keeps running and the packet starts at -curtime.
                    // Example: armed for 100, 30 passed, delay 200: timecount -30 becomes 70 at
                    // the tick, leaving 130.
                    pack.timecount -= (int)curtime;
                    send_buff.Add(pack);
                    if (pack.timemap == next_timerval - curtime)
                    {
                        // Due at the same tick as send_list, so it is sent with those packets.
                        send_list.Add(pack);
                    }
                    // Start resumes without Reset, so the stopwatch still measures from when the
                    // timer was armed.
                    stopwatch.Start();
                    System.Console.Write("pack poor:"+pack.timecount + '\n');
                }
            }
            else
            {
                // With nothing scheduled, the new packet alone sets the timer and the stopwatch
                // restarts from zero.
                next_timerval = pack.timemap;
                send_buff.Add(pack);
                send_list.Clear();
                send_list.Add(pack);
                timer.Interval = next_timerval;
                timer.Start();
                stopwatch.Reset();
                stopwatch.Start();

            }
            System.Console.Write("next_timerval  = " + next_timerval + '\n');
        }
        return pack.pack_id;

    }

    /// <summary>
    /// Sets the event only on a change from off to on, waking the receive thread if it is waiting.
    /// </summary>
    public void start_recv()//打开监听功能
    {
        if (recv_flag == false)
        {
            recv_flag = true;
            recvEvent.Set();
        }
    }
    /// <summary>
    /// Neither wakes nor interrupts the receive thread; it stops once its current Receive returns
    /// and the loop checks the flag.
    /// </summary>
    public void stop_recv()//关闭监听
    {
        if (recv_flag == true)
        {
            recv_flag = false;
        }
    }

    /// <summary>
    /// Each datagram arrives in a new array and goes, with the sender's address, to
    /// udp_recv_delegate, which runs on this thread. Socket errors are logged and the loop goes on;
    /// datagrams that arrive with no delegate set are dropped.
    /// </summary>
    private void udp_recv_deal()//接收后台线程
    {
        int n = 0;
        string ip = "";
        byte[] msg;
        // Receive overwrites this endpoint with the sender's address on each call.
        IPEndPoint serversend = new IPEndPoint(IPAddress.Any, Port);
        while (open_flag)
        {
            while (recv_flag == false)
            {
                System.Console.Write("stop recv...\n");
                // The thread waits here until start_recv sets the event; stop_recv only clears the
                // flag, so a Receive already blocked still returns one more datagram. The flag is
                // read again, as the event stays set when start_recv came before the first wait.
                recvEvent.WaitOne();
            }
            try
            {
                if (server != null)
                {
                    msg = server.Receive(ref serversend);//Receive方法接收网络数据返回字符数组，并且获取发送者相关网络信息
                    n = msg.Length;
                    ip = serversend.Address.ToString();
                    if (msg != null && n > 0 && udp_recv_delegate != null)
                    {
                        udp_recv_delegate(ip, msg, n);//UDP收到消息后激发监听事件，给监听者传发送者ip和字符数组
                    }
                }
            }
            catch (SocketException)
            {
                System.Console.Write("udp receive erro！");
            }
        }
    }

    /// <summary>
    /// Queues the data for the send thread and returns at once; the packet never enters send_buff,
    /// so remove_pack and the delegate methods cannot find its id.
    /// </summary>
    public int creat_udp_pack(string destip, int port,byte[] buff, int len)//立刻发送
    {
        Udp_Pack pack = new Udp_Pack();
        pack.destip = destip;
        pack.port = port;
        pack.sendtime = 1;
        pack.sendcount = 0;
        pack.timemap = 0;
        pack.timemap_val = 0;
        pack.timecount = 0;
        pack.udp_pack_delegate = null;
        pack.magic = null;
        pack.length = len;
        pack.buff = new byte[len];
        Array.Copy(buff, 0, pack.buff, 0, len);
        pack.pack_id = Interlocked.Increment(ref pack_cumulative) - 1;
        lock (instant_send_locker)
        {
            instant_send_list.Add(pack);
        }
        System.Console.Write("instan_send_list count: " + instant_send_list.Count+'\n');
        return pack.pack_id;
    }
    /// <summary>
    /// Polls every 10 ms while the queue is empty. The head is removed only after it has been sent,
    /// so packets go out in the order they were queued.
    /// </summary>
    private void udp_send()
    {
        IPAddress dest_ip;
        IPEndPoint userep;
        while (open_flag)
        {
            if (instant_send_list.Count > 0)
            {
                dest_ip = IPAddress.Parse(instant_send_list[0].destip);
                userep = new IPEndPoint(dest_ip, instant_send_list[0].port);
                lock (server_locker)
                {
                    if (server != null)
                    {
                        System.Console.WriteLine("instant_send_list[0].length = " + instant_send_list[0].length);
                        server.Send(instant_send_list[0].buff, instant_send_list[0].length, userep);
                    }
                }
                lock (instant_send_locker)
                {
                    instant_send_list.RemoveAt(0);
                }
            }
            else
            {
                Thread.Sleep(10);
            }

        }
    }
    /// <summary>
    /// Fills send_list with every packet sharing the least remaining wait. It reads send_buff[0],
    /// so send_buff must not be empty, and callers hold send_locker. Example: remaining waits 50,
    /// 20, 20 leave the last two in send_list.
    /// </summary>
    private void get_nextpack()
    {
        send_list.Clear();
        int min_remain = send_buff[0].timemap - send_buff[0].timecount;
        for (int i = 0; i < send_buff.Count; i++)
        {
            if (send_buff[i].timemap - send_buff[i].timecount < min_remain)
            {
                min_remain = send_buff[i].timemap - send_buff[i].timecount;
                send_list.Clear();
                send_list.Add(send_buff[i]);
                continue;
            }
            if (send_buff[i].timemap - send_buff[i].timecount == min_remain)
            {
                send_list.Add(send_buff[i]);
            }
        }
        System.Console.Write("send_list count = " + send_list.Count + '\n');
    }
    /// <summary>
    /// The timer is stopped first so it does not fire again while the schedule is rebuilt. Each
    /// packet's timecount advances by the full interval and the packets in send_list take their
    /// tick; sending and listener calls come after the lock is released, from remove_buff, so
    /// socket time and listener code do not hold up other schedule changes.
    /// </summary>
    private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e) //定时器发送
    {
        timer.Stop();
        IPAddress destip;
        IPEndPoint userep;
        List<Udp_Pack> remove_buff = new List<Udp_Pack>();
        lock (send_locker)
        {
            for (int i = 0; i < send_buff.Count; i++)
            {
                send_buff[i].timecount += next_timerval;
            }

            for (int i = 0; i < send_list.Count; i++)
            {
                send_list[i].sendcount++;
                remove_buff.Add(send_list[i]);		//记录下已经发送过的包
                // A packet on its last tick leaves send_buff here but stays in remove_buff, so
                // below it only calls its listener.
                if (send_list[i].sendcount >= send_list[i].sendtime)
                {
                    send_buff.Remove(send_list[i]);	//已经完成指定的发送从发送缓冲中移除
                    System.Console.Write("remove pack " + send_list[i].pack_id + "  ,send success\n");
                    continue;
                }
                // Later waits use timemap_val, counted from this tick.
                send_list[i].timemap = send_list[i].timemap_val;
                send_list[i].timecount = 0;
            }

            if (send_buff.Count > 0)
            {
                get_nextpack();
                // Rearmed from the packets left; the stopwatch restarts at zero to time the new
                // wait.
                next_timerval = Math.Max(1, send_list[0].timemap - send_list[0].timecount);
                timer.Interval = next_timerval;
                timer.Start();
                stopwatch.Reset();
                stopwatch.Start();
                System.Console.Write("next_time_val = " + next_timerval + '\n');
            }
            else
            {
                timer.Stop();
                System.Console.Write("udp缓冲区为null！");
            }
        }
        for (int i = 0; i < remove_buff.Count; i++)
        {
            destip = IPAddress.Parse(remove_buff[i].destip);
            userep = new IPEndPoint(destip, remove_buff[i].port);
            // Compares the already raised sendcount, so with sendtime 3 the ticks with sendcount 1
            // and 2 send and the one with 3 does not, while the listener gets 1, 2 and 3.
            if (remove_buff[i].sendcount < remove_buff[i].sendtime)
            {
                lock (server_locker)
                {
                    if (server != null)
                    {
                        System.Console.WriteLine("udp send...\n");
                        server.Send(remove_buff[i].buff, remove_buff[i].length, userep);
                    }
                }
                // The listener runs on the timer's thread after the send and outside send_locker,
                // so it may call remove_pack or set_pack_timemap.
                remove_buff[i].udp_pack_deal();//处理发送数据包任务，发布事件
            }
            else
            {
                remove_buff[i].udp_pack_deal();
            }

        }
    }
}
