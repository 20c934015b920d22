// Stand-in for the game's server: hosts each contract the app's clients call with ServiceHost and
// BasicHttpBinding, at the path its client appends to the base address.
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using NorroTo.Core.AppServiceContract;
using NorroTo.Lf.AppServiceContract;
using VeldeLin.Core.AppServiceContract;
using VeldeLin.En.AppServiceContract;
using VeldeLin.Sc.AppServiceContract;

namespace NorroTo.Server
{
    public sealed class ServerHost : IDisposable
    {
        private readonly List<ServiceHost> hosts = new List<ServiceHost>();
        public State State { get; private set; }

        /// <summary>Starts every service under baseUrl (e.g. http://127.0.0.1:8080) from the seed data.</summary>
        public static ServerHost Start(string baseUrl, int? seed = null)
        {
            GrowThreadPool();
            // seed.xml ships beside this assembly (CodeBase stays there when a test runner shadow-copies it).
            var folder = Path.GetDirectoryName(new Uri(typeof(ServerHost).Assembly.CodeBase).LocalPath);
            var state = new State(Path.Combine(folder, "seed.xml"), seed);
            var server = new ServerHost { State = state };
            try
            {
                server.Host(baseUrl, "/Modules/Rennotia.AppService/SgConfigurationService.svc", typeof(ISgConfigurationService), new SgConfigurationService(state));
                server.Host(baseUrl, "/Modules/Core.AppService/FormAuthenticationService.svc", typeof(IFormAuthenticationService), new FormAuthenticationService(state));
                server.Host(baseUrl, "/Modules/Sg.AppService/FacebookAuthenticationService.svc", typeof(IFacebookAuthenticationService), new FacebookAuthenticationService(state));
                server.Host(baseUrl, "/Modules/Sg.AppService/UserProfileService.svc", typeof(IUserProfileService), new UserProfileService(state));
                server.Host(baseUrl, "/Modules/Rennotia.AppService/PromotionMessageService.svc", typeof(IPromotionMessageService), new PromotionMessageService(state));
                server.Host(baseUrl, "/Modules/Rennotia.AppService/MessageCenterService.svc", typeof(IMessageCenterService), new MessageCenterService(state));
                server.Host(baseUrl, "/Modules/En.AppService/ProductGroupService.svc", typeof(IProductGroupService), new ProductGroupService(state));
                server.Host(baseUrl, "/Modules/Sc.AppService/ShoppingCartViewService.svc", typeof(IShoppingCartViewService), new ShoppingCartViewService(state));
                server.Host(baseUrl, "/Modules/Sc.AppService/ShoppingCartService.svc", typeof(IShoppingCartService), new ShoppingCartService(state));
                server.Host(baseUrl, "/Modules/Sg.AppService/BusinessEntityAddressService.svc", typeof(IBusinessEntityAddressService), new BusinessEntityAddressService(state));
                server.Host(baseUrl, "/Modules/En.AppService/BankService.svc", typeof(IBankService), new BankService(state));
                server.Host(baseUrl, "/Modules/Sg.AppService/ScTransactionService.svc", typeof(IScTransactionService), new ScTransactionService(state));
                server.Host(baseUrl, "/Modules/Rennotia.AppService/DepositService.svc", typeof(IDepositService), new DepositService(state));
                server.Host(baseUrl, "/Modules/Rennotia.Lf.AppService/CampaignService.svc", typeof(ICampaignService), new CampaignService(state));
                server.Host(baseUrl, "/Modules/Rennotia.Lf.AppService/PlayService.svc", typeof(IPlayService), new PlayService(state));
                server.Host(baseUrl, "/Modules/Rennotia.Lf.AppService/PlayStatisticsService.svc", typeof(IPlayStatisticsService), new PlayStatisticsService(state));
            }
            catch
            {
                server.Dispose();
                throw;
            }
            return server;
        }

        private static bool poolGrown;

        /// <summary>
        /// Mono's WCF keeps a pool thread waiting per listening endpoint, and Mono's pool grows past
        /// its start size slowly: the first calls would wait many seconds. A raised minimum takes
        /// effect once the pool has completed work for a moment, so some short work is run here.
        /// </summary>
        private static void GrowThreadPool()
        {
            if (poolGrown)
                return;
            poolGrown = true;
            ThreadPool.GetMinThreads(out var workers, out var io);
            ThreadPool.SetMinThreads(Math.Max(workers, 100), Math.Max(io, 100));
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 500)
                Task.WaitAll(Enumerable.Range(0, 8).Select(i => Task.Run(() => Thread.SpinWait(20000))).ToArray());
        }

        private void Host(string baseUrl, string path, Type contract, object service)
        {
            var host = new ServiceHost(service);
            host.AddServiceEndpoint(contract, Binding(), baseUrl.TrimEnd('/') + path);
            hosts.Add(host);
            host.Open();
        }

        private static BasicHttpBinding Binding()
        {
            var binding = new BasicHttpBinding { MaxReceivedMessageSize = 64 * 1024 * 1024 };
            binding.ReaderQuotas.MaxStringContentLength = binding.ReaderQuotas.MaxArrayLength = 64 * 1024 * 1024;
            return binding;
        }

        public void Dispose()
        {
            foreach (var host in hosts)
                if (host.State == CommunicationState.Opened)
                    host.Close();
                else
                    host.Abort();
        }

        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: NorroTo.Server.exe http://127.0.0.1:PORT [--seed N]");
                Environment.Exit(2);
            }
            int seedIndex = Array.IndexOf(args, "--seed");
            int? seed = seedIndex > 0 && seedIndex + 1 < args.Length ? int.Parse(args[seedIndex + 1]) : (int?)null;
            Start(args[0], seed);
            Console.WriteLine("NorroTo server stand-in listening at " + args[0] + " (stop it with Ctrl+C)");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
