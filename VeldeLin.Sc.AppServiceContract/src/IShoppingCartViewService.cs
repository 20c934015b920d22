/*
 * WCF contract for querying cart view rows as ShoppingCartViewData: one row by id, a filtered,
 * sorted and paged list, and a count under the same filter. Each operation declares the same five
 * fault types as the cart service.
 */
namespace VeldeLin.Sc.AppServiceContract
{
	/// <summary>
	/// Exposed separately from IShoppingCartService, and none of its operations takes an ouId.
	/// </summary>
	[System.ServiceModel.ServiceContract]
	public interface IShoppingCartViewService
	{
		[System.ServiceModel.OperationContract]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
		[System.ServiceModel.FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
		[System.ServiceModel.FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.DataValidationException))]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.UserNotLoginException))]
		VeldeLin.Sc.AppServiceContract.ShoppingCartViewData Get(System.Guid id);

		/// <summary>
		/// Paging criteria select one slice of the rows matching searchCriteria. Call Count with
		/// the same criteria to learn how many rows exist in total.
		/// </summary>
		[System.ServiceModel.OperationContract]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
		[System.ServiceModel.FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
		[System.ServiceModel.FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.DataValidationException))]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.UserNotLoginException))]
		System.Collections.Generic.IList<VeldeLin.Sc.AppServiceContract.ShoppingCartViewData> Find(VeldeLin.Sc.ShoppingCartViewCriteria searchCriteria, Alrato.Core.Data.SortingCriteria sortingCriteria, Alrato.Core.Data.PagingCriteria pagingCriteria);

		/// <summary>
		/// Takes only the search criteria, with no sorting or paging, so it gives the total from
		/// which a paged Find call draws.
		/// </summary>
		[System.ServiceModel.OperationContract]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
		[System.ServiceModel.FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
		[System.ServiceModel.FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.DataValidationException))]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.UserNotLoginException))]
		int Count(VeldeLin.Sc.ShoppingCartViewCriteria searchCriteria);
	}
}
