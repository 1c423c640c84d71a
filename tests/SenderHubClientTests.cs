using EvnoLia.RealTimeSupport.BackEnd;
using EvnoLia.RealTimeSupport.Rest.ResponseModels;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace EvnoLia.RealTimeSupport.Client.SignalR.Tests
{
    public class SenderHubClientTests : IAsyncLifetime
    {
        private readonly WebApplication backEnd = Program.Build(new[] { "--urls", "http://127.0.0.1:0" });
        private SenderHubClient client;
        private HubConnection receiver;
        private Installation installation;

        public async Task InitializeAsync()
        {
            await backEnd.StartAsync();
            client = new SenderHubClient(backEnd.Urls.First() + "/hub");
            receiver = new HubConnectionBuilder().WithUrl(backEnd.Urls.First() + "/hub").Build();
            await client.Connection.StartAsync();
            await receiver.StartAsync();
            installation = (await client.RegisterInstallationAsync(new InstallationMeta { Name = "Shop" })).Value;
        }

        public Task DisposeAsync() => backEnd.DisposeAsync().AsTask();

        private Task Join() => receiver.InvokeAsync("JoinInstallation", installation.Id, new ReceiverMeta { Name = "Ann" });

        private static Task<T> Within<T>(TaskCompletionSource<T> source) => source.Task.WaitAsync(TimeSpan.FromSeconds(10));

        [Fact]
        public async Task RegistersAndFollowsReceivers()
        {
            var joined = new TaskCompletionSource<string>();
            var left = new TaskCompletionSource<string>();
            client.ReceiverJoined += m => Task.FromResult(joined.TrySetResult(m.Name));
            client.ReceiverLeft += m => Task.FromResult(left.TrySetResult(m.Name));

            await Join();
            Assert.Equal("Shop", installation.Name);
            Assert.Equal("Ann", await Within(joined));
            Assert.Equal("Ann", Assert.Single((await client.ListSubscribedReceiversAsync()).Value).Name);
            await receiver.StopAsync();
            Assert.Equal("Ann", await Within(left));
            Assert.Empty((await client.ListSubscribedReceiversAsync()).Value);
        }

        [Fact]
        public async Task CallBeforeStartComesBackFailed()
        {
            var result = await new SenderHubClient(backEnd.Urls.First() + "/hub").ListSubscribedReceiversAsync();

            Assert.False(result.IsSuccess);
            Assert.NotEmpty(result.Error);
        }
    }
}
