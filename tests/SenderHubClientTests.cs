/*
 * Integration tests that run the in-process hub on a free loopback port. Each test connects a
 * SenderHubClient as the installation and a raw HubConnection as a receiver, then checks calls and
 * events in both directions. InitializeAsync runs before each test. It starts the server, attaches
 * the ReceiverJoined handler before the client connects, registers an installation and joins the
 * receiver to it. Waits on events go through Within, which fails the test after ten seconds
 * instead of hanging.
 */
using EvnoLia.RealTimeSupport.BackEnd;
using EvnoLia.RealTimeSupport.Rest.ResponseModels;
using EvnoLia.RealTimeSupport.Rest.ResultModels;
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
        private static readonly ReceiverMeta Ann = new() { Name = "Ann" };
        /// <summary>
        /// Port 0 lets the OS choose a free port. Url reads that port back from backEnd.Urls, so it
        /// is only meaningful after StartAsync.
        /// </summary>
        private readonly WebApplication backEnd = Program.Build(new[] { "--urls", "http://127.0.0.1:0" });
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh server, client and
        /// joined source.
        /// </summary>
        private readonly TaskCompletionSource<string> joined = new();
        private SenderHubClient client;
        private HubConnection receiver;
        private Installation installation;

        private string Url => backEnd.Urls.First() + "/hub";

        public async Task InitializeAsync()
        {
            await backEnd.StartAsync();
            client = new SenderHubClient(Url);
            // The bool from TrySetResult is wrapped in a finished Task to match the handler's Task
            // return type.
            client.ReceiverJoined += m => Task.FromResult(joined.TrySetResult(m.Name));
            await client.Connection.StartAsync();
            installation = (await client.RegisterInstallationAsync(new() { Name = "Shop" })).Value;
            receiver = new HubConnectionBuilder().WithUrl(Url).Build();
            await receiver.StartAsync();
            await receiver.InvokeAsync("JoinInstallation", installation.Id, Ann);
        }

        public Task DisposeAsync() => backEnd.DisposeAsync().AsTask();

        private static Task<T> Within<T>(TaskCompletionSource<T> source) => source.Task.WaitAsync(TimeSpan.FromSeconds(10));

        [Fact]
        public async Task RegistersAndFollowsReceivers()
        {
            var left = new TaskCompletionSource<string>();
            client.ReceiverLeft += m => Task.FromResult(left.TrySetResult(m.Name));

            Assert.Equal("Shop", installation.Name);
            Assert.Equal("Ann", await Within(joined));
            Assert.Equal("Ann", Assert.Single((await client.ListSubscribedReceiversAsync()).Value).Name);
            await receiver.StopAsync();
            // Stopping the receiver runs the hub's disconnect handling. That handling sends
            // ReceiverLeft and removes Ann from the list checked on the next line.
            Assert.Equal("Ann", await Within(left));
            Assert.Empty((await client.ListSubscribedReceiversAsync()).Value);
        }

        [Fact]
        public async Task CallBeforeStartComesBackFailed()
        {
            // This client's Connection is never started, so the hub call throws and Invoke turns
            // the exception into a failed Result.
            var result = await new SenderHubClient(Url).ListSubscribedReceiversAsync();

            Assert.False(result.IsSuccess);
            Assert.NotEmpty(result.Error);
        }

        [Fact]
        public async Task AnswersClientLogout()
        {
            client.ClientLogoutRequested += (r, u) => Task.FromResult(new RestResult { Message = u.Login });

            // The receiver asks the hub to invoke ClientLogoutRequested on the installation's
            // connection. The hub returns the handler's RestResult, so Message carries back the
            // login that was sent.
            var reply = await receiver.InvokeAsync<RestResult>("Invoke", "ClientLogoutRequested", new object[] { Ann, new ExternalUser { Login = "bob" } });
            Assert.Equal("bob", reply.Message);
        }

        [Fact]
        public async Task UpdatesActionStatus()
        {
            var status = new TaskCompletionSource<string>();
            receiver.On<ActionStatus>("UpdateActionStatusRequested", a => status.TrySetResult(a.Status));

            // The hub forwards this call to the other members of the installation's group, and the
            // receiver joined in InitializeAsync is one of them.
            await client.UpdateActionStatusAsync(new() { Status = "done" });
            Assert.Equal("done", await Within(status));
        }
    }
}
