// Stand-in for the backup server behind AppController.serverUrl: takes UploadDatabase's multipart POST
// (foldName, file) and keeps the file under the Storage folder (default "uploads"), in a folder of
// that name. dotnet run --project stubs/UploadServer -- --urls http://127.0.0.1:5080 [--Storage DIR]

public static class UploadServer
{
    public static WebApplication Build(string[] args)
    {
        WebApplication app = WebApplication.CreateBuilder(args).Build();
        string storage = Path.GetFullPath(app.Configuration["Storage"] ?? "uploads");
        app.MapPost("/{**path}", async (HttpRequest request) =>
        {
            IFormCollection form = await request.ReadFormAsync();
            IFormFile file = form.Files["file"];
            if (file == null)
                return Results.BadRequest("No file");
            string folder = Path.Combine(storage, form["foldName"].ToString());
            Directory.CreateDirectory(folder);
            using (FileStream stored = File.Create(Path.Combine(folder, file.FileName)))
                await file.CopyToAsync(stored);
            return Results.Text("Uploaded " + file.FileName);
        });
        return app;
    }

    public static void Main(string[] args) => Build(args).Run();
}
