// Stand-in for the game's push-notification server (push.example/api): a loopback HTTP listener that keeps the push tokens the game registers.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

/// <summary>
/// Start binds an HttpListener to the prefix and serves one request at a time on a background
/// thread; form fields come from the body, else the query, and _f user/pushToken adds token t once,
/// user/removePushToken drops it, anything else gets 400.
/// </summary>
internal sealed class PushServer
{
    readonly HttpListener m_Listener = new HttpListener();
    readonly List<string> m_Tokens = new List<string>();

    internal string Address { get; private set; }

    PushServer(string address)
    {
        Address = address.EndsWith("/") ? address : address + "/";
        m_Listener.Prefixes.Add(Address);
        m_Listener.Start();
        new Thread(Serve) { IsBackground = true, Name = "PushServer" }.Start();
    }

    internal static PushServer Start(string address) { return new PushServer(address); }

    internal static string FreeLoopbackAddress()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return "http://127.0.0.1:" + port + "/";
    }

    internal IList<string> Tokens { get { lock (m_Tokens) return m_Tokens.ToArray(); } }

    void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = m_Listener.GetContext(); }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException) { return; }
            try { Handle(context); } catch (Exception) { try { context.Response.Abort(); } catch (Exception) { } }
        }
    }

    void Handle(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string data;
        if (request.HasEntityBody) { using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) data = reader.ReadToEnd(); }
        else data = request.Url.Query.TrimStart('?');
        NameValueCollection fields = HttpUtility.ParseQueryString(data);
        string function = fields["_f"], token = fields["t"];
        bool understood = !string.IsNullOrEmpty(token) && (function == "user/pushToken" || function == "user/removePushToken");
        if (understood)
        {
            lock (m_Tokens)
            {
                if (function == "user/pushToken") { if (!m_Tokens.Contains(token)) m_Tokens.Add(token); }
                else m_Tokens.RemoveAll(t => t == token);
            }
        }
        Reply(context.Response, understood ? 200 : 400, understood ? "OK" : "Bad request");
    }

    static void Reply(HttpListenerResponse response, int status, string body)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(body);
        response.StatusCode = status;
        response.ContentType = "text/plain; charset=utf-8";
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes, 0, bytes.Length);
        response.Close();
    }
}
