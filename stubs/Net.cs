// Stand-in for XNA's Microsoft.Xna.Framework.Net, called members only: a System Link session between two
// running copies of the game on this machine, over TCP on the loopback address, port from the setting
// RPS_SYSTEMLINK_PORT (default 31316). The host listens there, Find looks for it and Join connects.
// Each message is an Int32 length, a kind byte and its body.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public enum NetworkSessionType { SystemLink }

    public enum NetworkSessionState { Lobby, Playing, Ended }

    /// <summary>
    /// Only None exists here, and SendData ignores the option; XNA also offers reliable and
    /// in-order sends, which this TCP link gives every packet anyway.
    /// </summary>
    public enum SendDataOptions { None }

    public enum NetworkSessionJoinError { SessionNotFound, SessionNotJoinable, SessionFull }

    public class NetworkException : Exception
    {
        public NetworkException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }

    public class NetworkNotAvailableException : NetworkException
    {
        public NetworkNotAvailableException(string message)
            : base(message, null)
        { }
    }

    public class NetworkSessionJoinException : NetworkException
    {
        public NetworkSessionJoinException(string message, NetworkSessionJoinError joinError)
            : base(message, null)
        {
            JoinError = joinError;
        }

        public NetworkSessionJoinError JoinError { get; private set; }
    }

    /// <summary>
    /// Holds no values and Find ignores it, unlike XNA, where its values filter the sessions found.
    /// </summary>
    public class NetworkSessionProperties { }

    /// <summary>
    /// Carries nothing about the host or its free slots, unlike XNA's AvailableNetworkSession.
    /// </summary>
    public class AvailableNetworkSession { }

    public class AvailableNetworkSessionCollection : ReadOnlyCollection<AvailableNetworkSession>
    {
        internal AvailableNetworkSessionCollection(IList<AvailableNetworkSession> sessions)
            : base(sessions)
        { }
    }

    public class PacketWriter : BinaryWriter
    {
        public PacketWriter()
            : base(new MemoryStream())
        { }
    }

    public class PacketReader : BinaryReader
    {
        public PacketReader()
            : base(new MemoryStream())
        { }
    }

    public class NetworkGamer : Gamer
    {
        internal NetworkSession Session;
        internal bool Ready;

        internal NetworkGamer(NetworkSession session, string gamertag)
        {
            Session = session;
            Gamertag = gamertag;
        }

        public bool IsLocal { get { return this is LocalNetworkGamer; } }

        /// <summary>Set on a local gamer only; the other copy is told.</summary>
        public bool IsReady
        {
            get { return Ready; }
            set
            {
                Ready = value;
                Session.Send(NetworkSession.Kind.Ready, new byte[] { (byte)(value ? 1 : 0) });
            }
        }
    }

    public class LocalNetworkGamer : NetworkGamer
    {
        Queue<KeyValuePair<NetworkGamer, byte[]>> inbox = new Queue<KeyValuePair<NetworkGamer, byte[]>>();

        internal LocalNetworkGamer(NetworkSession session, SignedInGamer signedInGamer)
            : base(session, signedInGamer.Gamertag)
        {
            SignedInGamer = signedInGamer;
        }

        public SignedInGamer SignedInGamer { get; private set; }

        public bool IsDataAvailable { get { return inbox.Count > 0; } }

        internal void Deliver(NetworkGamer sender, byte[] packet)
        {
            inbox.Enqueue(new KeyValuePair<NetworkGamer, byte[]>(sender, packet));
        }

        /// <summary>Sends the packet to every gamer, this one included, and empties the writer.</summary>
        public void SendData(PacketWriter data, SendDataOptions options)
        {
            MemoryStream stream = (MemoryStream)data.BaseStream;
            byte[] packet = stream.ToArray();
            stream.SetLength(0);
            Deliver(this, packet);
            Session.Send(NetworkSession.Kind.Data, packet);
        }

        public int ReceiveData(PacketReader data, out NetworkGamer sender)
        {
            KeyValuePair<NetworkGamer, byte[]> item = inbox.Dequeue();
            MemoryStream stream = (MemoryStream)data.BaseStream;
            stream.SetLength(0);
            stream.Write(item.Value, 0, item.Value.Length);
            stream.Position = 0;
            sender = item.Key;
            return item.Value.Length;
        }
    }

    public class NetworkSession : IDisposable
    {
        internal enum Kind : byte { Join, Accept, Refuse, Ready, State, Data }

        /// <summary>One TCP connection to the other copy of the game.</summary>
        class Link
        {
            TcpClient client;
            List<byte> received = new List<byte>();

            public Link(TcpClient client)
            {
                this.client = client;
            }

            public void Send(Kind kind, byte[] body)
            {
                byte[] frame = new byte[5 + body.Length];
                BitConverter.GetBytes(body.Length + 1).CopyTo(frame, 0);
                frame[4] = (byte)kind;
                body.CopyTo(frame, 5);
                try
                {
                    client.GetStream().Write(frame, 0, frame.Length);
                }
                catch (IOException)
                {
                    Closed = true;
                }
            }

            /// <summary>Takes one whole message if one has arrived; never waits.</summary>
            public bool Receive(out Kind kind, out byte[] body)
            {
                kind = Kind.Data;
                body = null;
                try
                {
                    while (client.Client.Available > 0)
                    {
                        byte[] chunk = new byte[client.Client.Available];
                        int count = client.Client.Receive(chunk);
                        received.AddRange(new ArraySegment<byte>(chunk, 0, count));
                    }
                    if (client.Client.Poll(0, SelectMode.SelectRead) && client.Client.Available == 0)
                        Closed = true;
                }
                catch (SocketException)
                {
                    Closed = true;
                }
                if (received.Count < 4)
                    return false;
                int length = BitConverter.ToInt32(received.GetRange(0, 4).ToArray(), 0);
                if (received.Count < 4 + length)
                    return false;
                kind = (Kind)received[4];
                body = received.GetRange(5, length - 1).ToArray();
                received.RemoveRange(0, 4 + length);
                return true;
            }

            /// <summary>Set once the other side has gone; the messages it sent before can still be taken.</summary>
            public bool Closed { get; private set; }

            public void Close()
            {
                client.Close();
            }
        }

        TcpListener listener;
        List<Link> joining = new List<Link>();
        Link peer;
        int maxGamers;
        List<NetworkGamer> allGamers = new List<NetworkGamer>();
        List<LocalNetworkGamer> localGamers = new List<LocalNetworkGamer>();

        NetworkSession(bool isHost, int maxGamers)
        {
            IsHost = isHost;
            this.maxGamers = maxGamers;
            // Only the first signed-in pad joins, whatever maxLocalGamers says, unlike XNA, which
            // adds signed-in gamers up to that count.
            for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four && localGamers.Count == 0; i++)
            {
                if (Gamer.SignedInGamers[i] != null)
                    localGamers.Add(new LocalNetworkGamer(this, Gamer.SignedInGamers[i]));
            }
            allGamers.AddRange(localGamers);
        }

        static int Port
        {
            get
            {
                string setting = Environment.GetEnvironmentVariable("RPS_SYSTEMLINK_PORT");
                return setting == null ? 31316 : int.Parse(setting);
            }
        }

        public ReadOnlyCollection<NetworkGamer> AllGamers { get { return allGamers.AsReadOnly(); } }

        public ReadOnlyCollection<LocalNetworkGamer> LocalGamers { get { return localGamers.AsReadOnly(); } }

        public bool IsHost { get; private set; }

        public bool IsDisposed { get; private set; }

        public NetworkSessionState SessionState { get; private set; }

        public bool IsEveryoneReady
        {
            get { return allGamers.TrueForAll(delegate(NetworkGamer gamer) { return gamer.IsReady; }); }
        }

        public static NetworkSession Create(NetworkSessionType sessionType, int maxLocalGamers, int maxGamers)
        {
            NetworkSession session = new NetworkSession(true, maxGamers);
            try
            {
                session.listener = new TcpListener(IPAddress.Loopback, Port);
                session.listener.Start();
            }
            catch (SocketException e)
            {
                throw new NetworkException("No session could be hosted on port " + Port + ".", e);
            }
            return session;
        }

        /// <summary>
        /// Finds at most one session, the one on the set port, and ignores searchProperties; the
        /// probe connection reaches the host's joining list and is dropped there once closed.
        /// </summary>
        public static AvailableNetworkSessionCollection Find(NetworkSessionType sessionType, int maxLocalGamers,
                                                             NetworkSessionProperties searchProperties)
        {
            List<AvailableNetworkSession> found = new List<AvailableNetworkSession>();
            try
            {
                using (TcpClient probe = new TcpClient())
                    probe.Connect(IPAddress.Loopback, Port);
                found.Add(new AvailableNetworkSession());
            }
            catch (SocketException)
            {
            }
            return new AvailableNetworkSessionCollection(found);
        }

        public static NetworkSession Join(AvailableNetworkSession availableSession)
        {
            NetworkSession session = new NetworkSession(false, 2);
            try
            {
                TcpClient client = new TcpClient();
                client.Connect(IPAddress.Loopback, Port);
                session.peer = new Link(client);
                session.Send(Kind.Join, Encoding.UTF8.GetBytes(session.localGamers[0].Gamertag));

                Kind kind;
                byte[] body;
                DateTime deadline = DateTime.UtcNow.AddSeconds(5);
                while (!session.peer.Receive(out kind, out body))
                {
                    if (DateTime.UtcNow > deadline || session.peer.Closed)
                        throw new NetworkSessionJoinException("The host did not answer.", NetworkSessionJoinError.SessionNotFound);
                    Thread.Sleep(10);
                }
                if (kind == Kind.Refuse)
                    throw new NetworkSessionJoinException("The host turned the join down.", (NetworkSessionJoinError)body[0]);
                session.Handle(kind, body);
                return session;
            }
            catch (SocketException)
            {
                session.Dispose();
                throw new NetworkSessionJoinException("No session was found.", NetworkSessionJoinError.SessionNotFound);
            }
            catch
            {
                session.Dispose();
                throw;
            }
        }

        internal void Send(Kind kind, byte[] body)
        {
            if (peer != null)
                peer.Send(kind, body);
        }

        NetworkGamer Remote
        {
            get { return allGamers.Find(delegate(NetworkGamer gamer) { return !gamer.IsLocal; }); }
        }

        void Handle(Kind kind, byte[] body)
        {
            if (kind == Kind.Accept)
            {
                NetworkGamer host = new NetworkGamer(this, Encoding.UTF8.GetString(body, 2, body.Length - 2));
                host.Ready = body[0] == 1;
                allGamers.Insert(0, host);
                SessionState = (NetworkSessionState)body[1];
            }
            else if (kind == Kind.Ready)
            {
                Remote.Ready = body[0] == 1;
            }
            else if (kind == Kind.State)
            {
                SetState((NetworkSessionState)body[0]);
            }
            else if (kind == Kind.Data)
            {
                localGamers[0].Deliver(Remote, body);
            }
        }

        void SetState(NetworkSessionState state)
        {
            SessionState = state;
            if (state == NetworkSessionState.Lobby)
            {
                foreach (NetworkGamer gamer in allGamers)
                    gamer.Ready = false;
            }
        }

        /// <summary>Takes in joining gamers and the other copy's messages. Call it every frame.</summary>
        public void Update()
        {
            Kind kind;
            byte[] body;
            if (IsHost)
            {
                while (listener.Pending())
                    joining.Add(new Link(listener.AcceptTcpClient()));
                foreach (Link link in joining.ToArray())
                {
                    if (link.Receive(out kind, out body) && kind == Kind.Join)
                    {
                        joining.Remove(link);
                        if (allGamers.Count >= maxGamers || SessionState != NetworkSessionState.Lobby)
                        {
                            NetworkSessionJoinError error = allGamers.Count >= maxGamers ?
                                NetworkSessionJoinError.SessionFull : NetworkSessionJoinError.SessionNotJoinable;
                            link.Send(Kind.Refuse, new byte[] { (byte)error });
                            link.Close();
                            continue;
                        }
                        peer = link;
                        allGamers.Add(new NetworkGamer(this, Encoding.UTF8.GetString(body)));
                        byte[] tag = Encoding.UTF8.GetBytes(localGamers[0].Gamertag);
                        byte[] accept = new byte[2 + tag.Length];
                        accept[0] = (byte)(localGamers[0].IsReady ? 1 : 0);
                        accept[1] = (byte)SessionState;
                        tag.CopyTo(accept, 2);
                        peer.Send(Kind.Accept, accept);
                    }
                    else if (link.Closed)
                    {
                        joining.Remove(link);
                        link.Close();
                    }
                }
            }
            if (peer == null)
                return;
            while (peer.Receive(out kind, out body))
                Handle(kind, body);
            if (peer.Closed)
            {
                // The host carries on without the gamer who left; a client whose host has gone has no session.
                peer.Close();
                peer = null;
                allGamers.Remove(Remote);
                if (!IsHost)
                    SessionState = NetworkSessionState.Ended;
            }
        }

        /// <summary>
        /// Any copy may call this and a client sends its state to the host, unlike XNA, where only
        /// the host can start the game.
        /// </summary>
        public void StartGame()
        {
            SessionState = NetworkSessionState.Playing;
            Send(Kind.State, new byte[] { (byte)SessionState });
        }

        /// <summary>
        /// As in XNA, returning to Lobby clears every gamer's ready flag, but no host check is made
        /// here.
        /// </summary>
        public void EndGame()
        {
            SetState(NetworkSessionState.Lobby);
            Send(Kind.State, new byte[] { (byte)SessionState });
        }

        public void Dispose()
        {
            if (listener != null)
                listener.Stop();
            foreach (Link link in joining)
                link.Close();
            if (peer != null)
                peer.Close();
            IsDisposed = true;
        }
    }
}
