// Stand-in for the connection service process: answers a GET on http://127.0.0.1:<port>/ with 200 until stopped (or until the process that started it ends).
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;

int port = int.Parse(args[0]);
Process parent = args.Length > 1 ? Process.GetProcessById(int.Parse(args[1])) : null;

var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();

if (parent != null)
{
    _ = Task.Run(async () =>
    {
        while (!parent.HasExited)
            await Task.Delay(1000);
        Environment.Exit(0);
    });
}

while (true)
{
    var client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(async () =>
    {
        using (client)
        {
            var stream = client.GetStream();
            var reader = new StreamReader(stream, Encoding.ASCII);
            string request = await reader.ReadLineAsync() ?? "";
            while (!string.IsNullOrEmpty(await reader.ReadLineAsync())) { }
            string status = request.StartsWith("GET ") ? "200 OK" : "405 Method Not Allowed";
            var response = Encoding.ASCII.GetBytes($"HTTP/1.1 {status}\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
            await stream.WriteAsync(response);
        }
    });
}
