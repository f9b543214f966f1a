using System.Text.Json;
using GalraNo.Common.Extensions;
using GalraNo.Common.Helpers;
using GalraNo.Common.Json;
using GalraNo.Common.ValueParsers;
using GalraNo.Common.Models;
using GalraNo.Common.Models.Helpers;
using Microsoft.Extensions.Caching.Memory;
using Xunit;

namespace GalraNo.Common.Tests;

/// <summary>086 filter building and converters, 058 paging, parts and caching.</summary>
public class CommonLibraryTests
{
    private enum Kind { Small, Large }

    private sealed class Entity
    {
        public int Age { get; set; }
        public bool Active { get; set; }
        public string Name { get; set; }
        public Kind Kind { get; set; }
    }

    [Fact]
    public void FilterBuilder_TranslatesThePredicate()
    {
        Assert.Equal("Age ge 18 and Active eq true", FilterBuilder<Entity>.Where(x => x.Age >= 18 && x.Active == true));
        Assert.Equal("Name like ab and not Active", FilterBuilder<Entity>.Where(x => x.Name.Contains("ab") && !x.Active));

        var kinds = new[] { Kind.Small, Kind.Large };
        Assert.Equal("Kind in Small|Large", FilterBuilder<Entity>.Where(x => kinds.Contains(x.Kind)));
        Assert.Equal("Name eq null", FilterBuilder<Entity>.Where(x => x.Name == null));
        Assert.Throws<NotSupportedException>(() => FilterBuilder<Entity>.Where(x => x.Age > 1 || x.Active));
    }

    [Fact]
    public void FilterBuilder_KeepsANegatedConditionGrouped()
    {
        Assert.Equal("not (Age ge 18 and Active)", FilterBuilder<Entity>.Where(x => !(x.Age >= 18 && x.Active)));
    }

    [Fact]
    public void StringConverter_ParsesLeniently()
    {
        Assert.True("1".ConvertValue<bool>());
        Assert.Equal(Guid.Empty, "x".ConvertValue<Guid>());
        Assert.Equal(42, "42".ConvertValue<int>());
        Assert.Equal(5, "".ConvertValue(5));
        Assert.Null(StringConverter.ToNullableBoolValue(""));
        Assert.True(StringConverter.ToBoolValue("TRUE"));
        Assert.Equal(new[] { Guid.Empty }, StringConverter.ToNullableGuidsValue(Guid.Empty.ToString()));
        Assert.Equal(TimeSpan.FromMinutes(90), "01:30:00".Convert<TimeSpan>());
    }

    [Fact]
    public void JsonConverters_ReadAndWrite()
    {
        var options = new JsonSerializerOptions();
        options.Converters.Add(new StringToEnumJsonConverter<Kind>());
        options.Converters.Add(new UtcDateTimeJsonConverter());
        options.Converters.Add(new TimeSpanToStringConverter());

        Assert.Equal(Kind.Large, JsonSerializer.Deserialize<Kind>("\"large\"", options));
        Assert.Equal(Kind.Large, JsonSerializer.Deserialize<Kind>("\"1\"", options));
        Assert.Equal("1", JsonSerializer.Serialize(Kind.Large, options));
        Assert.Throws<JsonException>(() => JsonSerializer.Deserialize<Kind>("\"huge\"", options));

        Assert.Equal("\"2020-01-01T10:00:00.0000000Z\"", JsonSerializer.Serialize(new DateTime(2020, 1, 1, 10, 0, 0), options));
        Assert.Equal(DateTimeKind.Utc, JsonSerializer.Deserialize<DateTime>("\"2020-01-01T10:00:00\"", options).Kind);

        Assert.Equal("\"1.02:03:04\"", JsonSerializer.Serialize(new TimeSpan(1, 2, 3, 4), options));
        Assert.Equal(new TimeSpan(1, 2, 3, 4), JsonSerializer.Deserialize<TimeSpan>("\"1.02:03:04\"", options));
    }

    [Fact]
    public async Task GetDataInParts_BatchesDistinctIdsByHundred()
    {
        var ids = Enumerable.Range(0, 250).Select(_ => Guid.NewGuid()).ToArray();
        var batches = new List<int>();

        var result = await ids.Concat(ids.Take(10)).ToArray().GetDataInParts(batch =>
        {
            lock (batches) { batches.Add(batch.Length); }
            return Task.FromResult(batch);
        });

        Assert.Equal(ids, result);
        Assert.Equal(new[] { 50, 100, 100 }, batches.OrderBy(x => x));
        Assert.Empty(await Array.Empty<Guid>().GetDataInParts(b => Task.FromResult(b)));
    }

    [Fact]
    public async Task GetDataInPages_ReadsPagesOfHundredUntilTotal()
    {
        var data = Enumerable.Range(0, 230).ToArray();
        var requested = new List<(int?, int?)>();

        var result = await GetDataInPagesHelper.GetDataInPages(new PageQuery(), q =>
        {
            requested.Add((q.StartIndex, q.EndIndex));
            var page = data.Skip(q.StartIndex.Value).Take(q.EndIndex.Value - q.StartIndex.Value + 1);
            return Task.FromResult(new QueryList<int>(page, data.Length));
        });

        Assert.Equal(data, result.Items);
        Assert.Equal(230, result.Total);
        Assert.Equal(new (int?, int?)[] { (0, 99), (100, 199), (200, 299) }, requested);
    }

    [Fact]
    public async Task CachedCall_CallsTheServiceOncePerKeyUntilReset()
    {
        var cache = new CustomMemoryCache(new MemoryCache(new MemoryCacheOptions()));
        var calls = 0;
        var cached = new CachedCall<Entity>(cache, new Entity { Age = 3 });

        Task<int> Get() => cached.Call(s => Task.FromResult(s.Age + ++calls), "age");

        Assert.Equal(4, await Get());
        Assert.Equal(4, await Get());
        cached.Reset("age");
        Assert.Equal(5, await Get());
    }

    [Fact]
    public async Task CustomMemoryCache_FillsOnceAndResetDropsEverything()
    {
        var cache = new CustomMemoryCache(new MemoryCache(new MemoryCacheOptions()));
        var runs = 0;
        var gate = new TaskCompletionSource<int>();

        async Task<int> Factory()
        {
            Interlocked.Increment(ref runs);
            return await gate.Task;
        }

        var first = cache.TryGetOrSet("k", Factory, new MemoryCacheEntryOptions());
        var second = cache.TryGetOrSet("k", Factory, new MemoryCacheEntryOptions());
        gate.SetResult(9);

        Assert.Equal(new[] { 9, 9 }, await Task.WhenAll(first, second));
        Assert.Equal(1, runs);

        cache.Set("other", "v", new MemoryCacheEntryOptions());
        cache.Reset();
        Assert.False(cache.TryGetValue("k", out int _));
        Assert.False(cache.TryGetValue("other", out string _));
    }
}
