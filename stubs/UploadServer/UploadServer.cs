// A small working replacement for the game's upload server: it listens on 127.0.0.1 (the port from its arguments), stores each uploaded image in a folder (the second argument) and answers with the stored file's name.
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;

public static class UploadServer
{
	public static void Main(string[] args)
	{
		Start(int.Parse(args.Length > 0 ? args[0] : "5080"), args.Length > 1 ? args[1] : "uploads").WaitForShutdown();
	}

	public static WebApplication Start(int port, string folder)
	{
		Directory.CreateDirectory(folder);
		WebApplication app = WebApplication.Create();
		app.MapPost("/", async (HttpRequest request) =>
		{
			IFormFile image = (await request.ReadFormAsync()).Files[0];
			string name = Path.GetRandomFileName() + Path.GetExtension(image.FileName);
			using (FileStream file = File.Create(Path.Combine(folder, name)))
				await image.CopyToAsync(file);
			return name;
		});
		app.Urls.Add("http://127.0.0.1:" + port);
		app.Start();
		return app;
	}
}
