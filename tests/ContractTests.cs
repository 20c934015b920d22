/*
 * Checks, without starting the app, some rules the app's service layer relies on. Each listed
 * service interface goes to WCF's ContractDescription.GetContract, which reads its contract and
 * operation attributes and throws if they do not describe a valid contract. A contract that loads
 * but declares no operation also fails. A separate check pins what an enum value translates to
 * when no text exists for it.
 */
using System;
using System.ServiceModel.Description;
using Alrato.Core;
using Xunit;

namespace NorroTo.Tests
{
    public class ContractTests
    {
        // Every contract that a client in NorroTo.Core.ServiceClient or NorroTo.Lf.ServiceClient implements must load as a WCF contract.
        [Theory]
        [InlineData(typeof(VeldeLin.Core.AppServiceContract.IFormAuthenticationService))]
        [InlineData(typeof(VeldeLin.En.AppServiceContract.IBankService))]
        [InlineData(typeof(VeldeLin.En.AppServiceContract.IProductGroupService))]
        [InlineData(typeof(VeldeLin.Sc.AppServiceContract.IShoppingCartService))]
        [InlineData(typeof(VeldeLin.Sc.AppServiceContract.IShoppingCartViewService))]
        [InlineData(typeof(NorroTo.Core.AppServiceContract.IBusinessEntityAddressService))]
        [InlineData(typeof(NorroTo.Core.AppServiceContract.IDepositService))]
        [InlineData(typeof(NorroTo.Core.AppServiceContract.IFacebookAuthenticationService))]
        [InlineData(typeof(NorroTo.Core.AppServiceContract.IMessageCenterService))]
        [InlineData(typeof(NorroTo.Core.AppServiceContract.IUserProfileService))]
        [InlineData(typeof(NorroTo.Core.AppServiceContract.IPromotionMessageService))]
        [InlineData(typeof(NorroTo.Core.AppServiceContract.IScTransactionService))]
        [InlineData(typeof(NorroTo.Core.AppServiceContract.ISgConfigurationService))]
        [InlineData(typeof(NorroTo.Lf.AppServiceContract.ICampaignService))]
        [InlineData(typeof(NorroTo.Lf.AppServiceContract.IPlayService))]
        [InlineData(typeof(NorroTo.Lf.AppServiceContract.IPlayStatisticsService))]
        public void ContractLoads(Type contract)
        {
            // Throws for an interface lacking the attributes WCF needs, failing the theory for
            // that row only.
            var description = ContractDescription.GetContract(contract);
            Assert.NotEmpty(description.Operations);
        }

        [Fact]
        public void EnumTranslationFallsBackToTheKey()
        {
            // With no translation the key comes back: the bare member name for DepositStatus, but
            // type name, underscore and member name for TransactionSearchType.
            Assert.Equal("Waiting", NorroTo.Core.DepositStatus.Waiting.Translate());
            Assert.Equal("TransactionSearchType_Game", NorroTo.Core.TransactionSearchType.Game.Translate());
        }
    }
}
