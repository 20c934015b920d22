/*
 * Declares the WCF operations a client calls to read play records, totals, jackpots and campaign
 * winners. Every operation lists the same five fault contracts, so a client can catch each as a
 * typed FaultException<T>: data validation, the Enterprise Library ValidationFault and
 * ValidationResults, a security refusal, or a missing login. No operation keeps state between
 * calls or needs another called first.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Alrato.Core.Data;
using NorroTo.Core;

namespace NorroTo.Lf.AppServiceContract
{
    /// <summary>
    /// WCF contract for play records: the calling user's plays, jackpots, campaign rankings and winners.
    /// </summary>
    [ServiceContract]
    public interface IPlayStatisticsService
    {
        /// <summary>
        /// Returns only a count and takes no filter. The declared UserNotLoginException fault means
        /// a call without a signed-in session can fail instead of returning a number.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        int CountUserStatistics();

        /// <summary>
        /// The only operation keyed by an identifier. Guid is a value type, so a client that leaves
        /// it unset sends Guid.Empty, not null.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        TotalCampaignStatistics GetAllCampaignStatistics(Guid campaignId);

        /// <summary>
        /// Takes no filter, sorting or paging, so the whole list the service builds comes back in
        /// one reply.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        List<CampaignWinnerStatisticsData> GetCampaignWinnerStatistics();

        /// <summary>
        /// The only operation with a search type and an optional date, and null is a valid date.
        /// WCF uses parameter names as message element names, so renaming searctType changes the
        /// wire contract.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        List<ScTransactionData> GetGameHistory(TransactionSearchType searctType, DateTimeOffset? date, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria);

        /// <summary>
        /// Returns the same PlayStatistics element type as GetUserPlayStatistics but takes no
        /// sorting or paging, so the service alone decides order and length.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        List<PlayStatistics> GetJackpotStatistics();

        /// <summary>
        /// lastQuery is nullable, so null is a legal argument. The result type is shared with the
        /// Records variant below.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        TotalPlayStatistics GetPreviousPlayStatistics(DateTimeOffset? lastQuery);

        /// <summary>
        /// Adds only the int records argument. One WCF contract cannot hold two operations with the
        /// same name unless OperationContract sets Name, so the two cannot become plain overloads.
        /// The contract sets no range for records.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        TotalPlayStatistics GetPreviousPlayStatisticsRecords(DateTimeOffset? lastQuery, int records);

        /// <summary>
        /// The contract puts no limits on the sorting and paging objects. Any check on them is the
        /// service's, reported through the validation faults above.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        List<PlayStatistics> GetUserPlayStatistics(SortingCriteria sortingCriteria, PagingCriteria pagingCriteria);
    }
}
