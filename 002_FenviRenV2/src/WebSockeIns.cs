/*
 * Creates BestHTTP websockets and bridges their events to Lua functions. CreateWebSocket builds a
 * socket whose ping thread is on by default with a 5000 ms interval. Each Delegate method
 * subscribes one Lua function to one socket event, and the error bridge turns the exception into
 * text first.
 */
using System;
using BestHTTP.WebSocket;
using UnityEngine;
using XLua;

public class WebSockeIns
{
    public static WebSocket CreateWebSocket(string uri)
    {
        return CreateWebSocket(uri, true, 5000, 10000);
    }

    public static WebSocket CreateWebSocket(string url, bool ping, int pingFrequency, int timeout)
    {
        WebSocket ws = new WebSocket(new Uri(url));
        ws.StartPingThread = ping;
        // PingFrequency is set only when pinging is on.
        if (ping)
        {
            ws.PingFrequency = pingFrequency;
        }

        return ws;
    }

    void OnOpen(WebSocket ws)
    {
        Debug.LogError(string.Format("-WebSocket Open!\n"));
    }

    void OnMessageReceived(WebSocket ws, string message)
    {
        Debug.LogError("接受到的message：" + message);
     }

    public void SendMessage(WebSocket ws, string sendmsg)
    {
        // A null or closed socket makes this do nothing, with no error.
        if (ws!=null&& ws.IsOpen)
        {
            Debug.LogError("发送message：" + sendmsg);
            ws.Send(sendmsg);
        }

    }





    public static void WebSocketOnOpenDelegate(WebSocket webSocket, LuaFunction func)
    {
        if (webSocket == null) return;

        // A null socket is ignored. Each call adds a new handler, so calling twice makes Lua
        // receive every event twice.
        webSocket.OnOpen += (socket) =>
        {
           
            func.Action(socket);
        };
    }

    public static void WebSocketOnMessageDelegate(WebSocket webSocket, LuaFunction func)
    {
        if (webSocket == null) return;

        webSocket.OnMessage += (socket, message) =>
        {
            func.Action(socket, message);
        };
    }

    public static void WebSocketOnBinaryDelegate(WebSocket webSocket, LuaFunction func)
    {
        if (webSocket == null) return;

        webSocket.OnBinary += (socket, message) =>
        {
            func.Action(socket, message);
        };
    }

    public static void WebSocketOnCloseDelegate(WebSocket webSocket, LuaFunction func)
    {
        if (webSocket == null) return;

        webSocket.OnClosed += (socket, code, message) =>
        {
            // Passes the close code and message to Lua along with the socket.
            func.Call(socket, code, message);
        };
    }

    public static void WebSocketOnErrorDelegate(WebSocket webSocket, LuaFunction func)
    {
        if (webSocket == null) return;

        webSocket.OnError += (socket, ex) =>
        {
            string errorMsg = null;
            if (ex != null)
            {
                // Uses the exception message, falls back to its full text when the message is
                // empty, and sends "error!" when there is no exception.
                errorMsg = string.IsNullOrEmpty(ex.Message) ? ex.ToString() : ex.Message;
            }
            else
            {
                errorMsg = "error!";
            }

            func.Action(socket, errorMsg);
        };
    }







}
