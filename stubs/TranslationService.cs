// Stand-in for the translation web service that TextTransformer.Transform calls, compiled into the
// tests only. It listens on 127.0.0.1, checks each request's sign (MD5 of appid+q+salt+key) with the
// app id and key it was given, and answers in the service's reply format: the source text back as
// its translation, one item a line, or the service's error answer (54001) for a bad sign.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

namespace App.Notes;

public sealed class TranslationService : IDisposable
{
    private readonly HttpListener listener = new HttpListener();

    private readonly string appId;

    private readonly string key;

    public TranslationService(string appId, string key)
    {
        this.appId = appId;
        this.key = key;
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Address = "http://127.0.0.1:" + port + "/api/trans/vip/translate";
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Task.Run(Serve);
    }

    public string Address { get; }

    private async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            var form = HttpUtility.ParseQueryString(await new StreamReader(context.Request.InputStream).ReadToEndAsync());
            string q = form["q"];
            string sign = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(appId + q + form["salt"] + key)));
            object reply = form["sign"] == sign
                ? new { from = form["from"], to = form["to"], trans_result = q.Split('\n').Select(line => new { src = line, dst = line }) }
                : new { error_code = "54001", error_msg = "Invalid Sign" };
            byte[] body = JsonSerializer.SerializeToUtf8Bytes(reply);
            context.Response.ContentType = "application/json; charset=utf-8";
            await context.Response.OutputStream.WriteAsync(body);
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        listener.Close();
    }
}
