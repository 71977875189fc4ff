// Stand-in for the devices that PrivaLor configures: real devices are hardware that is not
// rebuilt. It plays two devices on this machine, each on its own loopback address on port 10000,
// and one more loopback address stands for the network's broadcast: what arrives there reaches
// both devices, and each answers from its own address. Every answer comes from the device's own
// state. One line is printed for each request a device acts on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

class Device
{
    public string name, check_code, software, hardware, commands;
    public byte[] mac;
    public int encode;              //0 ASCII, 1 GBK, 2 Unicode, 3 UTF-8
    public int room;
    public bool preset;
    public byte[] batch_code;
    public UdpClient socket;
    string default_hardware;

    public Device(string ip, string name, string check_code, string mac, string software, string hardware, int encode, string commands)
    {
        this.name = name;
        this.check_code = check_code;
        this.mac = mac.Split(':').Select(b => Convert.ToByte(b, 16)).ToArray();
        this.software = software;
        this.hardware = default_hardware = hardware;
        this.encode = encode;
        this.commands = commands;
        socket = new UdpClient(new IPEndPoint(IPAddress.Parse(ip), Program.port));
    }

    Encoding encoding
    {
        get
        {
            switch (encode)
            {
                case 1: return Encoding.GetEncoding("GBK");
                case 2: return Encoding.Unicode;
                case 3: return Encoding.UTF8;
                default: return Encoding.ASCII;
            }
        }
    }

    void log(string what)
    {
        Console.WriteLine(name + " " + ((IPEndPoint)socket.Client.LocalEndPoint).Address + ": " + what);
    }

    void reply(IPEndPoint to, byte[] request, int command, byte[] data)
    {
        byte[] pack = new byte[7 + data.Length];
        Array.Copy(request, 0, pack, 0, 4);
        pack[4] = (byte)command;
        pack[5] = (byte)(pack.Length & 0xFF);
        pack[6] = (byte)(pack.Length >> 8);
        Array.Copy(data, 0, pack, 7, data.Length);
        socket.Send(pack, pack.Length, to);
    }

    //the text up to the closing 0 byte
    string text(byte[] data, int start)
    {
        int end = start;
        while (end < data.Length && data[end] != 0)
        {
            end++;
        }
        return encoding.GetString(data, start, end - start);
    }

    bool batch(byte[] data)
    {
        return batch_code != null && data.Length >= 8 && data.Take(8).SequenceEqual(batch_code);
    }

    void restore_defaults()
    {
        room = 0;
        preset = false;
        hardware = default_hardware;
    }

    //the answer comes after seconds + 1, later than PrivaLor's usual 3 s, once the device asked for seconds + 3
    void later(IPEndPoint from, byte[] request, int seconds, Action act, int answer)
    {
        reply(from, request, 0x19, new byte[] { request[4], (byte)(seconds + 3) });
        new Thread(() =>
        {
            Thread.Sleep((seconds + 1) * 1000);
            lock (this)
            {
                act();
            }
            reply(from, request, answer, new byte[] { 0x01 });
        }).Start();
    }

    public void handle(IPEndPoint from, byte[] request)
    {
        if (request.Length < 7)
        {
            return;
        }
        int length = Math.Min(request.Length, request[5] | (request[6] << 8));
        byte[] data = request.Skip(7).Take(length - 7).ToArray();
        lock (this)
        {
            switch (request[4])
            {
                case 0x13:
                    if (Encoding.ASCII.GetString(data) == check_code)
                    {
                        log("search");
                        reply(from, request, 0x14, Encoding.UTF8.GetBytes(name));
                    }
                    break;
                case 0x00:
                    if (data.Length > 0 && Encoding.ASCII.GetString(data, 1, data.Length - 1) == check_code)
                    {
                        log(data[0] == 1 ? "connect" : "disconnect");
                        reply(from, request, 0x01, new byte[] { data[0] });
                    }
                    break;
                case 0x10:
                    log("handshake");
                    reply(from, request, 0x10, new byte[0]);
                    break;
                case 0x06:
                    log("read MAC");
                    reply(from, request, 0x07, mac);
                    break;
                case 0x04:
                    if (data.Length >= 6)
                    {
                        mac = data.Take(6).ToArray();
                        log("MAC " + BitConverter.ToString(mac).Replace('-', ':'));
                        reply(from, request, 0x05, new byte[] { 0x01 }.Concat(mac).ToArray());
                    }
                    break;
                case 0x08:
                    log("read version");
                    reply(from, request, 0x09, Encoding.ASCII.GetBytes(software + ";" + hardware));
                    break;
                case 0x02:
                    hardware = text(data, 0);
                    log("hardware version " + hardware);
                    reply(from, request, 0x03, new byte[] { 0x01 }.Concat(Encoding.ASCII.GetBytes(hardware)).Concat(new byte[] { 0 }).ToArray());
                    break;
                case 0x0C:
                    log("reboot");
                    batch_code = null;
                    reply(from, request, 0x0D, new byte[] { 0x01 });
                    break;
                case 0x0A:
                    log("restore default settings");
                    later(from, request, 4, restore_defaults, 0x0B);
                    break;
                case 0x11:
                    log("factory preset");
                    later(from, request, 4, () => preset = true, 0x12);
                    break;
                case 0x15:
                    log("custom command list");
                    reply(from, request, 0x16, new byte[] { (byte)encode }.Concat(encoding.GetBytes(commands)).ToArray());
                    break;
                case 0x17:
                    {
                        string command = text(data, 0);
                        bool known = commands.Split(';').Contains(command);
                        log("custom command " + command + (known ? "" : " (unknown)"));
                        reply(from, request, 0x18, new byte[] { (byte)(known ? 0x01 : 0x00) });
                    }
                    break;
                case 0x80:
                    if (data.Length >= 8 && Encoding.ASCII.GetString(data, 8, data.Length - 8) == check_code)
                    {
                        batch_code = data.Take(8).ToArray();
                        log("batch code kept");
                    }
                    break;
                case 0x81:
                    if (batch(data))
                    {
                        room = ((IPEndPoint)socket.Client.LocalEndPoint).Address.GetAddressBytes()[3];
                        log("batch room number " + room);
                    }
                    break;
                case 0x82:
                    if (batch(data))
                    {
                        restore_defaults();
                        log("batch restore default settings");
                    }
                    break;
                case 0x83:
                    if (batch(data))
                    {
                        preset = true;
                        log("batch factory preset");
                    }
                    break;
                case 0x84:
                    if (batch(data))
                    {
                        batch_code = null;
                        log("batch reboot");
                    }
                    break;
                case 0x85:
                    if (batch(data))
                    {
                        hardware = text(data, 8);
                        log("batch hardware version " + hardware);
                    }
                    break;
                case 0x86:
                    if (batch(data))
                    {
                        string command = text(data, 8);
                        log("batch custom command " + command + (commands.Split(';').Contains(command) ? "" : " (unknown)"));
                    }
                    break;
            }
        }
    }
}

static class Program
{
    public const int port = 10000;

    //each socket's requests go to the devices it stands for
    static void serve(UdpClient socket, List<Device> devices)
    {
        while (true)
        {
            IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
            byte[] request;
            try
            {
                request = socket.Receive(ref from);
            }
            catch (SocketException)
            {
                continue;
            }
            foreach (Device device in devices)
            {
                device.handle(from, request);
            }
        }
    }

    //Devices.exe [broadcast address] [first device's address] [second device's address]
    static void Main(string[] args)
    {
        string[] ips = args.Concat(new[] { "127.0.0.9", "127.0.0.2", "127.0.0.3" }.Skip(args.Length)).ToArray();
        List<Device> devices = new List<Device>
        {
            new Device(ips[1], "Device-A", "8888", "80:7A:7F:00:8A:E4", "SW1.2.0", "HW1.0", 3, "open_door;close_door;status"),
            new Device(ips[2], "Device-B", "8888", "80:7A:7F:00:8A:E6", "SW1.1.5", "HW1.1", 0, "light_on;light_off")
        };
        UdpClient broadcast = new UdpClient(new IPEndPoint(IPAddress.Parse(ips[0]), port));
        foreach (Device device in devices)
        {
            new Thread(() => serve(device.socket, new List<Device> { device })).Start();
        }
        Console.WriteLine("devices listening on " + ips[1] + " and " + ips[2] + ", broadcast " + ips[0] + ", port " + port);
        serve(broadcast, devices);
    }
}
