using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using RALDATIA.Agent.RecognitionClient;
using RALDATIA.Common;
using Xunit;

namespace RALDATIA.Agent.Libraries.Tests;

public class RecognitionClientTests
{
    [Fact]
    public async Task RecognizeMask_PostsImageToServiceUrl_AndReadsFaces()
    {
        long receivedLength = -1;
        await using var server = await LocalServer.Start(app =>
            app.MapPost("/api/ft-mngr/persons/features/mask", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                receivedLength = form.Files["file"]?.Length ?? -1;
                return Results.Json(new
                {
                    meta = new { size = new { height = 480, width = 640 } },
                    prediction = new[] { new { confidence = 0.93, faceContour = new[] { new { x = 1, y = 2 } } } }
                });
            }));

        var settingsFile = Path.Combine(Path.GetTempPath(), $"appsettings-{Guid.NewGuid():N}.json");
        try
        {
            var settings = new AppSettingsProvider(settingsFile);
            settings.SetValue(RecognitionClient.RecognitionClient.ServiceUrlKey, server.Url + "api");
            var client = new RecognitionClient.RecognitionClient(settings);

            var result = await client.RecognizeMask(new MemoryStream(new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }));

            Assert.Equal(4, receivedLength);
            Assert.Equal(640, result.Meta.Size.Width);
            Assert.Equal(0.93, Assert.Single(result.Prediction).Confidence);
        }
        finally
        {
            File.Delete(settingsFile);
        }
    }
}
