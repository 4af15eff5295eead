// Stand-in for Best HTTP's WebSocket (namespace BestHTTP.WebSocket): a real client over
// System.Net.WebSockets.ClientWebSocket. Receiving runs on a background task; the callbacks (OnOpen,
// OnMessage, OnBinary, OnClosed, OnError) are queued and raised on the Unity main thread from a hidden
// MonoBehaviour's Update, since the program hands them on to Lua.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP.WebSocket
{
    public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);
    public delegate void OnWebSocketMessageDelegate(WebSocket webSocket, string message);
    public delegate void OnWebSocketBinaryDelegate(WebSocket webSocket, byte[] data);
    public delegate void OnWebSocketClosedDelegate(WebSocket webSocket, UInt16 code, string message);
    public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, Exception ex);

    public sealed class WebSocket
    {
        public OnWebSocketOpenDelegate OnOpen;
        public OnWebSocketMessageDelegate OnMessage;
        public OnWebSocketBinaryDelegate OnBinary;
        public OnWebSocketClosedDelegate OnClosed;
        public OnWebSocketErrorDelegate OnError;

        /// <summary>Sends pings (the client's keep-alive) every PingFrequency milliseconds while open.</summary>
        public bool StartPingThread { get; set; }
        public int PingFrequency { get; set; } = 1000;

        public Uri Uri { get; }
        public bool IsOpen => socket != null && socket.State == WebSocketState.Open;

        ClientWebSocket socket;
        readonly SemaphoreSlim sendLock = new SemaphoreSlim(1, 1);

        public WebSocket(Uri uri)
        {
            Uri = uri;
        }

        /// <summary>Connects in the background; OnOpen or OnError follows on the main thread.</summary>
        public void Open()
        {
            if (socket != null) return;
            MainThread.Ensure();
            socket = new ClientWebSocket();
            socket.Options.KeepAliveInterval = StartPingThread ? TimeSpan.FromMilliseconds(PingFrequency) : TimeSpan.Zero;
            var s = socket;
            Task.Run(() => Run(s));
        }

        public void Send(string message)
        {
            if (!IsOpen) return;
            SendAsync(Encoding.UTF8.GetBytes(message), WebSocketMessageType.Text);
        }

        public void Send(byte[] buffer)
        {
            if (!IsOpen) return;
            SendAsync(buffer, WebSocketMessageType.Binary);
        }

        public void Close() => Close(1000, "Bye!");

        /// <summary>Starts the closing handshake; OnClosed follows when the server answers.</summary>
        public void Close(UInt16 code, string message)
        {
            var s = socket;
            if (s == null || s.State != WebSocketState.Open) return;
            Task.Run(async () =>
            {
                try { await s.CloseOutputAsync((WebSocketCloseStatus)code, message, CancellationToken.None); }
                catch (Exception e) { MainThread.Post(() => OnError?.Invoke(this, e)); }
            });
        }

        async void SendAsync(byte[] data, WebSocketMessageType type)
        {
            var s = socket;
            await sendLock.WaitAsync();
            try { await s.SendAsync(new ArraySegment<byte>(data), type, true, CancellationToken.None); }
            catch (Exception e) { MainThread.Post(() => OnError?.Invoke(this, e)); }
            finally { sendLock.Release(); }
        }

        async Task Run(ClientWebSocket s)
        {
            try
            {
                await s.ConnectAsync(Uri, CancellationToken.None);
            }
            catch (Exception e)
            {
                MainThread.Post(() => OnError?.Invoke(this, e));
                return;
            }
            MainThread.Post(() => OnOpen?.Invoke(this));

            var buffer = new byte[8192];
            var message = new MemoryStream();
            try
            {
                while (true)
                {
                    var r = await s.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (r.MessageType == WebSocketMessageType.Close)
                    {
                        if (s.State == WebSocketState.CloseReceived)
                            await s.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                        ushort code = (ushort)(r.CloseStatus ?? WebSocketCloseStatus.NormalClosure);
                        string reason = r.CloseStatusDescription ?? "";
                        MainThread.Post(() => OnClosed?.Invoke(this, code, reason));
                        return;
                    }
                    message.Write(buffer, 0, r.Count);
                    if (!r.EndOfMessage) continue;
                    var data = message.ToArray();
                    message.SetLength(0);
                    if (r.MessageType == WebSocketMessageType.Text)
                    {
                        string text = Encoding.UTF8.GetString(data);
                        MainThread.Post(() => OnMessage?.Invoke(this, text));
                    }
                    else
                        MainThread.Post(() => OnBinary?.Invoke(this, data));
                }
            }
            catch (Exception e)
            {
                MainThread.Post(() => OnError?.Invoke(this, e));
            }
            finally
            {
                s.Dispose();
            }
        }
    }

    /// <summary>Runs queued callbacks on the main thread, from the Update of a hidden object.</summary>
    sealed class MainThread : MonoBehaviour
    {
        static readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();
        static MainThread instance;

        /// <summary>Makes the hidden object if there is none (call from the main thread).</summary>
        internal static void Ensure()
        {
            if (instance != null) return;
            var go = new GameObject("BestHTTP.WebSocket") { hideFlags = HideFlags.HideAndDontSave };
            DontDestroyOnLoad(go);
            instance = go.AddComponent<MainThread>();
        }

        internal static void Post(Action a) => queue.Enqueue(a);

        void Update()
        {
            while (queue.TryDequeue(out var a))
            {
                try { a(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
