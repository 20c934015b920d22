/*
 * WCF service contract for playing the game, with the same five typed faults on every operation,
 * including user not logged in. Seven of the nine operations return PlayData, so the client
 * follows the play by the latest PlayData it receives. InitPrize returns a list of amounts, and
 * GetServerTime returns the server clock. Plays are started with a decimal bet and a
 * DifficultyType, optionally tied to a campaign by its Guid.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace NorroTo.Lf.AppServiceContract
{
    /// <summary>
    /// WCF contract for playing the game as the calling user: a bet, stage by stage choices, and the prize.
    /// </summary>
    [ServiceContract]
    public interface IPlayService
    {
        /// <summary>
        /// Sends one choice as an int together with a game item Guid, and returns the resulting
        /// PlayData.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        PlayData Choose(int choice, Guid gameItemId);

        /// <summary>
        /// Takes no arguments, so it looks only at the calling user; the campaign variant below
        /// takes a campaign id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        PlayData CheckGamePending();

        /// <summary>
        /// decimal keeps the bet's fractional amounts exact; difficulty is a DifficultyType value.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        PlayData StartGame(decimal bet, DifficultyType difficulty);

        /// <summary>
        /// Same arguments as StartGame plus the Guid of the campaign the play belongs to.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        PlayData StartGameCampaign(decimal bet, Guid campaignId, DifficultyType difficulty);

        /// <summary>
        /// Takes a game id, a different Guid from the game item id that Choose takes.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        PlayData TakePrize(Guid gameId);

        /// <summary>
        /// Like CheckGamePending, but limited to the given campaign.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        PlayData CheckCampaignGamePending(Guid campaignId);

        /// <summary>
        /// Takes a playId and returns the PlayData after the call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        PlayData ForceEnd(Guid playId);

        /// <summary>
        /// Returns a list of decimal prize amounts for the given bet and difficulty.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        List<decimal> InitPrize(decimal bet, DifficultyType difficulty);

        /// <summary>
        /// DateTimeOffset carries the server's UTC offset along with its time, so the value can be
        /// compared with times from other zones.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        DateTimeOffset GetServerTime();
    }
}
