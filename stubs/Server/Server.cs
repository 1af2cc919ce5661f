// Stand-in for the game's servers (level host, shop and ads config host, connectivity probe, public-IP lookup): serves the files of a folder by request path on 127.0.0.1, a folder by its "index" file, and a missing NAME.zip zipped from the folder NAME.
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

public static class Server
{
    // Server COMMAND [ARGS...]: serves www/ (beside the program) while it runs the command with GAME_HTTP_HOST pointing at it.
    public static int Main(string[] args)
    {
        var app = Start(Path.Combine(AppContext.BaseDirectory, "www"));
        var start = new ProcessStartInfo(args[0], args.Skip(1));
        start.Environment["GAME_HTTP_HOST"] = Address(app);
        using var game = Process.Start(start);
        game.WaitForExit();
        app.StopAsync().Wait();
        return game.ExitCode;
    }

    public static WebApplication Start(string root)
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        var app = builder.Build();
        app.Urls.Add("http://127.0.0.1:0");
        app.Run(context => Serve(context, root));
        app.StartAsync().Wait();
        return app;
    }

    public static string Address(WebApplication app)
    {
        return new Uri(app.Urls.First()).Authority;
    }

    static async Task Serve(HttpContext context, string root)
    {
        string path = Path.Combine(root, context.Request.Path.Value.TrimStart('/'));
        if (Directory.Exists(path)) path = Path.Combine(path, "index");
        if (File.Exists(path))
            await context.Response.SendFileAsync(path);
        else if (path.EndsWith(".zip") && Directory.Exists(path[..^4]))
        {
            var zip = new MemoryStream();
            ZipFile.CreateFromDirectory(path[..^4], zip);
            await context.Response.Body.WriteAsync(zip.ToArray());
        }
        else
            context.Response.StatusCode = 404;
        Console.WriteLine("[Server] " + context.Request.Method + " " + context.Request.Path + context.Request.QueryString + " " + context.Response.StatusCode);
    }
}
