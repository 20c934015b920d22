/*
 * WCF service contract for cart operations: adding products and promotion codes, reading, changing
 * and removing cart items, checking out, and paging through purchase history. Every cart operation
 * takes an ouId, and the two purchase-history operations do not. Every operation declares the same
 * five fault types, covering security, validation, data-validation and not-logged-in errors. The
 * add, promotion and checkout calls return nothing, so a client reads the resulting cart with Get,
 * while removal and amount updates return the cart directly.
 */
namespace VeldeLin.Sc.AppServiceContract
{
	/// <summary>
	/// WCF exposes only the members marked OperationContract, so a new method needs that attribute
	/// and its own FaultContract list to be callable and to report these faults.
	/// </summary>
	[System.ServiceModel.ServiceContract]
	public interface IShoppingCartService
	{
		/// <summary>
		/// Declaring a fault type here lets WCF describe it in the service metadata and deliver it
		/// to the client as a typed fault of that detail type.
		/// </summary>
		[System.ServiceModel.OperationContract]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
		[System.ServiceModel.FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
		[System.ServiceModel.FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.DataValidationException))]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.UserNotLoginException))]
		void AddItem(System.Guid productId, decimal quantity, System.Guid ouId);

		/// <summary>
		/// Takes the promotion as a free-form string code rather than an id, and like AddItem it
		/// returns nothing.
		/// </summary>
		[System.ServiceModel.OperationContract]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
		[System.ServiceModel.FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
		[System.ServiceModel.FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.DataValidationException))]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.UserNotLoginException))]
		void AddPromotion(string promoCode, System.Guid ouId);

		/// <summary>
		/// Returns nothing, so a client that wants the cart state afterwards must call Get with the
		/// same ouId.
		/// </summary>
		[System.ServiceModel.OperationContract]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
		[System.ServiceModel.FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
		[System.ServiceModel.FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.DataValidationException))]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.UserNotLoginException))]
		void Checkout(System.Guid ouId);

		[System.ServiceModel.OperationContract]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
		[System.ServiceModel.FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
		[System.ServiceModel.FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.DataValidationException))]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.UserNotLoginException))]
		VeldeLin.So.SO006Data<VeldeLin.SoTr.SaleOrderItemDeliveryData> Get(System.Guid ouId);

		/// <summary>
		/// Unlike AddItem, removal returns cart data of the same type as Get, which saves the
		/// client a second call.
		/// </summary>
		[System.ServiceModel.OperationContract]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
		[System.ServiceModel.FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
		[System.ServiceModel.FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.DataValidationException))]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.UserNotLoginException))]
		VeldeLin.So.SO006Data<VeldeLin.SoTr.SaleOrderItemDeliveryData> RemoveItem(System.Guid itemId, System.Guid ouId);

		/// <summary>
		/// Takes the cart item id, not the product id that AddItem uses, and returns the updated
		/// cart like RemoveItem.
		/// </summary>
		[System.ServiceModel.OperationContract]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
		[System.ServiceModel.FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
		[System.ServiceModel.FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.DataValidationException))]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.UserNotLoginException))]
		VeldeLin.So.SO006Data<VeldeLin.SoTr.SaleOrderItemDeliveryData> UpdateAmount(System.Guid itemId, decimal quantity, System.Guid ouId);

		/// <summary>
		/// Unlike the cart operations, it has no ouId parameter; the sorting and paging criteria
		/// choose which slice of history comes back.
		/// </summary>
		[System.ServiceModel.OperationContract]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
		[System.ServiceModel.FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
		[System.ServiceModel.FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.DataValidationException))]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.UserNotLoginException))]
		System.Collections.Generic.IList<PurchaseHistoryData> GetPurchaseHistory(Alrato.Core.Data.SortingCriteria sortingCriteria, Alrato.Core.Data.PagingCriteria pagingCriteria);

		/// <summary>
		/// Takes no filter, so it counts the same history that GetPurchaseHistory pages through,
		/// which lets a client work out the number of pages.
		/// </summary>
		[System.ServiceModel.OperationContract]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
		[System.ServiceModel.FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
		[System.ServiceModel.FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.DataValidationException))]
		[System.ServiceModel.FaultContract(typeof(Alrato.Core.UserNotLoginException))]
		int CountPurchaseHistory();
	}
}
