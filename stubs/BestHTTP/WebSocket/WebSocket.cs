// Stand-in for BestHTTP's WebSocket: a ClientWebSocket read on a background task; every callback runs on the game's thread.
using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP.WebSocket
{
    public class WebSocket
    {
        /// <summary>
        /// One connection attempt; a later Open or ForceOpen replaces it, and what the old one
        /// still reports is dropped.
        /// </summary>
        private sealed class Connection
        {
            public readonly ClientWebSocket Socket = new ClientWebSocket();
            public readonly CancellationTokenSource Cancel = new CancellationTokenSource();
            public readonly Channel<string> Outgoing = Channel.CreateUnbounded<string>(new UnboundedChannelOptions { SingleReader = true });
        }

        /// <summary>
        /// Queued in place of a message to close the connection after what was sent before it.
        /// </summary>
        private static readonly string CloseRequest = new string('\0', 1);

        private Connection connection;

        public OnWebSocketOpenDelegate OnOpen;
        public OnWebSocketMessageDelegate OnMessage;
        public OnWebSocketClosedDelegate OnClosed;
        public OnWebSocketErrorDelegate OnError;

        public WebSocket(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; private set; }

        /// <summary>
        /// True from OnOpen until the connection is closed or fails (as seen from the game's thread).
        /// </summary>
        public bool IsOpen { get; private set; }

        public void Open()
        {
            if (connection != null)
            {
                return;
            }
            Start();
        }

        /// <summary>
        /// Drops the current connection, whatever its state, and opens a new one to the same address
        /// with the same callbacks.
        /// </summary>
        public void ForceOpen()
        {
            Drop();
            Start();
        }

        /// <summary>
        /// Sent only while open, as BestHTTP does; otherwise the message is dropped.
        /// </summary>
        public void Send(string message)
        {
            if (!IsOpen || message == null)
            {
                return;
            }
            connection.Outgoing.Writer.TryWrite(message);
        }

        /// <summary>
        /// Sends the close frame after the queued messages; OnClosed follows when the server answers it.
        /// On a socket that is not open (closed by the server, cut, still connecting) OnError reports it,
        /// which is what ForceOpen callers reconnect on.
        /// </summary>
        public void Close()
        {
            if (!IsOpen)
            {
                EngineHost.Post(() =>
                {
                    if (!IsOpen && OnError != null)
                    {
                        OnError(this, new InvalidOperationException("The WebSocket is not open."));
                    }
                });
                return;
            }
            IsOpen = false;
            connection.Outgoing.Writer.TryWrite(CloseRequest);
            connection.Outgoing.Writer.TryComplete();
        }

        private void Start()
        {
            Connection conn = new Connection();
            connection = conn;
            Task.Run(() => Run(conn));
        }

        private void Drop()
        {
            Connection conn = connection;
            connection = null;
            IsOpen = false;
            if (conn != null)
            {
                conn.Outgoing.Writer.TryComplete();
                conn.Cancel.Cancel();
            }
        }

        private async Task Run(Connection conn)
        {
            try
            {
                await conn.Socket.ConnectAsync(Uri, conn.Cancel.Token).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                conn.Socket.Dispose();
                Report(conn, () => Fail(conn, e));
                return;
            }
            Report(conn, () =>
            {
                IsOpen = true;
                if (OnOpen != null)
                {
                    OnOpen(this);
                }
            });
            Task sending = SendLoop(conn);
            await ReceiveLoop(conn).ConfigureAwait(false);
            conn.Outgoing.Writer.TryComplete();
            await sending.ConfigureAwait(false);
            conn.Socket.Dispose();
        }

        private async Task SendLoop(Connection conn)
        {
            try
            {
                while (await conn.Outgoing.Reader.WaitToReadAsync(conn.Cancel.Token).ConfigureAwait(false))
                {
                    string message;
                    while (conn.Outgoing.Reader.TryRead(out message))
                    {
                        if ((object)message == CloseRequest)
                        {
                            await conn.Socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "Bye!", conn.Cancel.Token).ConfigureAwait(false);
                            return;
                        }
                        byte[] bytes = Encoding.UTF8.GetBytes(message);
                        await conn.Socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, conn.Cancel.Token).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception e)
            {
                if (!conn.Cancel.IsCancellationRequested)
                {
                    Report(conn, () => Fail(conn, e));
                }
            }
        }

        private async Task ReceiveLoop(Connection conn)
        {
            byte[] buffer = new byte[16 * 1024];
            MemoryStream text = new MemoryStream();
            try
            {
                while (true)
                {
                    WebSocketReceiveResult result = await conn.Socket.ReceiveAsync(new ArraySegment<byte>(buffer), conn.Cancel.Token).ConfigureAwait(false);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        ushort code = (ushort)(result.CloseStatus ?? WebSocketCloseStatus.Empty);
                        string reason = result.CloseStatusDescription ?? string.Empty;
                        if (conn.Socket.State == WebSocketState.CloseReceived)
                        {
                            await conn.Socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, conn.Cancel.Token).ConfigureAwait(false);
                        }
                        Report(conn, () =>
                        {
                            IsOpen = false;
                            connection = null;
                            if (OnClosed != null)
                            {
                                OnClosed(this, code, reason);
                            }
                        });
                        return;
                    }
                    if (result.MessageType != WebSocketMessageType.Text)
                    {
                        continue;
                    }
                    text.Write(buffer, 0, result.Count);
                    if (result.EndOfMessage)
                    {
                        string message = Encoding.UTF8.GetString(text.GetBuffer(), 0, (int)text.Length);
                        text.SetLength(0);
                        Report(conn, () =>
                        {
                            if (OnMessage != null)
                            {
                                OnMessage(this, message);
                            }
                        });
                    }
                }
            }
            catch (Exception e)
            {
                if (!conn.Cancel.IsCancellationRequested)
                {
                    Report(conn, () => Fail(conn, e));
                }
            }
        }

        /// <summary>
        /// Runs the report on the game's thread, unless that connection was replaced meanwhile.
        /// </summary>
        private void Report(Connection conn, Action report)
        {
            EngineHost.Post(() =>
            {
                if (connection == conn)
                {
                    report();
                }
            });
        }

        private void Fail(Connection conn, Exception e)
        {
            IsOpen = false;
            connection = null;
            conn.Cancel.Cancel();
            if (OnError != null)
            {
                OnError(this, e);
            }
        }
    }
}
