// Stand-in for the connection service process: answers a GET on http://127.0.0.1:<port>/ with 200 until stopped (or until the process that started it ends).
using System.Diagnostics;
using System.Net;

int port = int.Parse(args[0]);
Process parent = args.Length > 1 ? Process.GetProcessById(int.Parse(args[1])) : null;

using var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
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
    var context = await listener.GetContextAsync();
    context.Response.StatusCode = context.Request.HttpMethod == "GET" ? 200 : 405;
    context.Response.Close();
}
