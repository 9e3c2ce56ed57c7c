/*
 * Tests cross-promotion. With nothing listening, no promo appears. A local HttpListener then
 * serves one bundle of 15 entries, and a start downloads it, caches it and shows it as 12 buttons.
 * A later start, with the listener closed, shows them from the cache. A second test checks that
 * shuffling only reorders the entries.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class PromoTests : GameTest
{
    [Fact]
    public async Task PromoBundleIsDownloadedOnceThenReadFromTheCache()
    {
        // The port is 18000 plus the process id modulo 1000; for example, id 4321 gives 18321.
        string address = "http://127.0.0.1:" + (18000 + System.Environment.ProcessId % 1000) + "/promo/";
        Restart(address);
        Assert.Null(Find("CrossPromoButton"));
        Assert.Equal(0, Find("PromoButtons").transform.childCount);

        string entries = string.Join(",", Enumerable.Range(1, 15).Select(i => $"{{\"appID\": {100 + i}, \"packagename\": \"com.test.app{i}\", \"appIcon\": {{}}}}"));
        using (var server = new HttpListener())
        {
            server.Prefixes.Add(address);
            server.Start();
            // Only one request is answered, so the last restart can get its 12 buttons only from
            // the cached file.
            Task serving = server.GetContextAsync().ContinueWith(request =>
            {
                using (var writer = new StreamWriter(request.Result.Response.OutputStream))
                    writer.Write("{\"CrossPromoPrefab\": {\"BundleScript\": {\"crossPromotions\": [" + entries + "]}}}");
            });
            Restart(address);
            await serving;
        }
        Assert.True(File.Exists(Path.Combine(dataFolder, "bundleFolder", "bundle")));
        Assert.NotNull(Find("CrossPromoButton"));
        Transform promo = Find("PromoButtons").transform;
        Assert.Equal(12, promo.childCount);
        string first = promo.GetChild(0).name;
        Assert.InRange(int.Parse(first), 101, 115);
        string clicked = Play("click " + first);
        Assert.Contains("speaker: plays ButtonClick", clicked);
        // The button's name minus 100 is the app number; for example, button 107 opens
        // com.test.app7.
        Assert.Contains("browser: opens https://play.google.com/store/apps/details?id=com.test.app" + (int.Parse(first) - 100), clicked);

        Restart(address);
        Assert.Equal(12, Find("PromoButtons").transform.childCount);
    }

    [Fact]
    public void ShuffleListKeepsEveryEntry()
    {
        CrossPromotion[] entries = Enumerable.Range(0, 20).Select(i => new CrossPromotion { appID = i }).ToArray();
        Assert.Equal(Enumerable.Range(0, 20), GetBundle.ShuffleList(entries).Select(entry => entry.appID).OrderBy(id => id));
    }
}
