// Stand-in for the game's ad server (lduniad.php), on the framework's own web server bound to
// 127.0.0.1: POST /lduniad/lduniad.php with game_id and platform answers the ads of that platform
// in ads.json (an ad_all), and GET /lduniad/pic/NAME serves the placeholder picture NAME from
// ad_pics/. The game's URL stays as it is: http_proxy (url below) points it here.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

public static class ad_server {
	public static string url = "http://127.0.0.1:18093";
	static string folder = AppContext.BaseDirectory;
	
	public static WebApplication start() {
		WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
		builder.Logging.ClearProviders();
		WebApplication app = builder.Build();
		app.MapPost("/lduniad/lduniad.php", (HttpRequest request) => {
			string platform = request.Form["platform"];
			JsonNode all = JsonNode.Parse(File.ReadAllText(Path.Combine(folder, "ads.json")));
			all["ad_info"] = new JsonArray(all["ad_info"].AsArray().Where(ad => (string)ad["platform"] == platform).Select(ad => ad.DeepClone()).ToArray());
			return Results.Text(all.ToJsonString(), "application/json");
		});
		app.MapGet("/lduniad/pic/{name}", (string name) => Results.Bytes(File.ReadAllBytes(Path.Combine(folder, "ad_pics", Path.GetFileName(name))), "image/png"));
		app.Urls.Add(url);
		app.StartAsync().Wait();
		return app;
	}
}
