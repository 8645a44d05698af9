// Stand-in for BestHTTP's WebSocket event delegates (open, text message, closed, error).
using System;

namespace BestHTTP.WebSocket
{
    public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);

    public delegate void OnWebSocketMessageDelegate(WebSocket webSocket, string message);

    public delegate void OnWebSocketClosedDelegate(WebSocket webSocket, UInt16 code, string message);

    public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, Exception ex);
}
