/*
 * Drives Udp_Connect over loopback against a plain UdpClient peer. It checks scheduled sends,
 * removing and rescheduling them, one-off immediate sends, and how start_recv and stop_recv gate
 * received datagrams. xUnit builds a new instance for each test, so each test binds fresh sockets
 * on port 10000 for both addresses. Sends are seen only through received, which collects whatever
 * the peer gets within a time window, so the assertions are about counts and order within that
 * window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace PrivaLor.Tests
{
    /// <summary>Udp_Connect on loopback: it sends from 127.0.0.1 to a peer on 127.0.0.5, both on port 10000.</summary>
    public class UdpConnectTests : IDisposable
    {
        const string peer_ip = "127.0.0.5";
        Udp_Connect connect = new Udp_Connect("127.0.0.1", 10000);
        UdpClient peer = new UdpClient(new IPEndPoint(IPAddress.Parse(peer_ip), 10000));
        byte[] data = { 1, 2, 3, 4 };

        public void Dispose()
        {
            // Closing both frees port 10000 on both addresses so the next test's instance can bind
            // again.
            connect.close();
            peer.Close();
        }

        //the datagrams the peer gets within the time given
        List<byte[]> received(int ms)
        {
            List<byte[]> got = new List<byte[]>();
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                // The timeout is the time left, but at least 1 ms, since a ReceiveTimeout of 0
                // would make Receive wait without limit; for example, 0.4 ms left gives 1.
                peer.Client.ReceiveTimeout = Math.Max(1, (int)(end - DateTime.Now).TotalMilliseconds);
                // A timed-out Receive throws SocketException, which is swallowed so the loop
                // re-checks the deadline and ends.
                try
                {
                    IPEndPoint from = null;
                    got.Add(peer.Receive(ref from));
                }
                catch (SocketException)
                {
                }
            }
            return got;
        }

        /// <summary>
        /// Schedules a one-byte packet holding magic's first character with 5 tries, first due
        /// after timemap. The default interval of 100000 keeps any repeat outside every window used
        /// here, and the returned id is what remove_pack and set_pack_timemap take.
        /// </summary>
        int pack(string magic, int timemap, int timemap_val = 100000)
        {
            byte[] buff = new byte[] { (byte)magic[0] };
            return connect.creat_udp_pack(peer_ip, 10000, buff, 1, 5, timemap, timemap_val, null, magic);
        }

        [Fact]
        public void Timed_packet_with_3_tries_is_sent_twice_and_its_listener_hears_1_2_and_3()
        {
            List<int> heard = new List<int>();
            // Three tries, first due after 1 ms, then every 100 ms; only the first 3 of the 4
            // bytes are sent.
            connect.creat_udp_pack(peer_ip, 10000, data, 3, 3, 1, 100, n => { lock (heard) heard.Add(n); }, "timed");
            List<byte[]> got = received(600);
            // Three tries give two datagrams, while the listener is called with each try number 1,
            // 2 and 3.
            Assert.Equal(2, got.Count);
            Assert.Equal(new byte[] { 1, 2, 3 }, got[0]);
            lock (heard)
            {
                Assert.Equal(new[] { 1, 2, 3 }, heard);
            }
        }

        [Fact]
        public void Packets_due_in_the_same_moment_are_all_sent_and_the_schedule_goes_on()
        {
            connect.creat_udp_pack(peer_ip, 10000, new byte[] { 1 }, 1, 3, 1, 100, null, "a");
            connect.creat_udp_pack(peer_ip, 10000, new byte[] { 2 }, 1, 2, 1, 100, null, "b");
            // a with 3 tries and b with 2 give two datagrams and one, the same count as in the
            // first test. Sorting makes the check independent of which same-moment packet goes
            // first.
            Assert.Equal(new byte[] { 1, 1, 2 }, received(500).Select(b => b[0]).OrderBy(b => b));
        }

        [Fact]
        public void Removed_and_cleaned_packets_are_not_sent_while_the_others_go_on()
        {
            int by_id = pack("i", 300);
            pack("m", 300);
            pack("m", 350);
            pack("p", 300);
            pack("k", 400);
            // Each removal form is used: by id, by magic alone, which drops both m packets despite
            // their different times, and by address and magic.
            Assert.True(connect.remove_pack(by_id));
            Assert.True(connect.remove_pack("m"));
            Assert.True(connect.remove_pack(peer_ip, "p"));
            Assert.False(connect.remove_pack("127.0.0.6", "k"));
            // Only k, due at 400 ms, arrives; its 100000 ms interval rules out a repeat.
            Assert.Equal(new[] { "k" }, received(700).Select(b => ((char)b[0]).ToString()));

            pack("c", 200);
            // Clearing the send buffer drops c before its 200 ms send.
            connect.clean_sendbuff();
            Assert.Empty(received(400));
        }

        [Fact]
        public void Set_pack_timemap_moves_the_next_send_by_id_and_by_ip_and_magic()
        {
            int slow = pack("s", 5000);
            pack("t", 5000);
            pack("u", 5000);
            // s moves from 5000 ms to 100 ms and t to 200 ms; u keeps 5000 ms, so it never shows
            // within 500 ms.
            Assert.True(connect.set_pack_timemap(slow, 100));
            Assert.True(connect.set_pack_timemap(peer_ip, "t", 200));
            //the new interval also repeats each send
            string got = string.Concat(received(500).Select(b => (char)b[0]));
            // Collapsing a doubled s lets s repeat once at its new interval before t's first send
            // and still pass.
            Assert.StartsWith("st", got.Replace("ss", "s"));
            Assert.DoesNotContain("u", got);
        }

        [Fact]
        public void Instant_send_goes_out_once_at_once()
        {
            // The four-argument form sends all 4 bytes once, with no schedule.
            connect.creat_udp_pack(peer_ip, 10000, data, 4);
            List<byte[]> got = received(400);
            Assert.Single(got);
            Assert.Equal(data, got[0]);
        }

        [Fact]
        public void Received_datagrams_reach_the_delegate_only_while_receiving_is_on()
        {
            List<string> heard = new List<string>();
            IPEndPoint me = new IPEndPoint(IPAddress.Loopback, 10000);
            //receiving is off: the receive that was already waiting still delivers one datagram, the next is kept
            void only_the_waiting_receive_delivers(byte first, int count)
            {
                peer.Send(new byte[] { first }, 1, me);
                // Waits for the datagram already taken by the pending receive to reach the
                // delegate.
                Session.Until(() => { lock (heard) return heard.Count == count; }, 2);
                peer.Send(new byte[] { (byte)(first + 1) }, 1, me);
                // The pause gives a delivered second datagram time to show, so an unchanged count
                // means it was held.
                Thread.Sleep(300);
                lock (heard)
                {
                    Assert.Equal(count, heard.Count);
                }
            }
            //a second instance, made while this one's receive thread waits, leaves this one's receiving to it
            Thread.Sleep(200);
            new Udp_Connect("127.0.0.6", 10000).close();
            connect.start_recv();
            //a datagram before any listener is set is passed over, and receiving goes on
            peer.Send(new byte[] { 6 }, 1, me);
            // The pause lets datagram 6 be taken and dropped before the delegate is set, so the
            // first entry heard comes from datagram 7.
            Thread.Sleep(300);
            connect.udp_recv_delegate = (ip, buff, len) => { lock (heard) heard.Add(ip + " " + buff[0] + " " + len); };
            peer.Send(new byte[] { 7, 0 }, 2, me);
            Session.Until(() => { lock (heard) return heard.Count == 1; }, 2);
            // The entry holds the sender's address, the first byte and the length.
            Assert.Equal("127.0.0.5 7 2", heard[0]);

            connect.stop_recv();
            only_the_waiting_receive_delivers(8, 2);
            connect.start_recv();
            // Turning receiving on delivers the held datagram 9 as the third entry.
            Session.Until(() => { lock (heard) return heard.Count == 3; }, 2);
            Assert.Equal("127.0.0.5 9 1", heard[2]);

            //turned on again while a receive waits, then off: again only that receive delivers
            connect.stop_recv();
            connect.start_recv();
            connect.stop_recv();
            // Datagram 10 makes the fourth entry, and 11 is held.
            only_the_waiting_receive_delivers(10, 4);
        }
    }
}
