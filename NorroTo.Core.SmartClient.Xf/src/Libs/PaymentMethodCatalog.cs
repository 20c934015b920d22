using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using NorroTo.Core.SmartClient.Xf.ViewModels;
using NorroTo.Core.SmartClient.Xf.Libs.Cart;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    /// <summary>
    /// Payment method catalog model. This model is used in Purchase saga.
    /// </summary>
    [ObserverEvent(AppEvt.PaymentItemsFetchSuccess, AppEvt.PaymentItemsFetchFail)]
    [ObserverEvent(AppEvt.PaymentItemsFetchStart, AppEvt.PaymentItemsFetchComplete)]
    [ObserverEvent(AppEvt.PaymentItemSelectSuccess, AppEvt.PaymentItemSubmitSuccess)]
    public class PaymentMethodCatalog : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// These track which item and group are currently chosen. Update compares against the item
        /// to decide whether the option list needs refreshing.
        /// </summary>
        private string CurrentlyPaidPaymentItem = null;
        private string CurrentlyPaidPaymentGroup = null;

        #endregion

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentMethodCatalog"/> class.
        /// </summary>
        public PaymentMethodCatalog()
        {
            // A new catalog starts with no selection and a null PaymentOpts until InsertXYZ builds
            // the list.
            this.Reset();
        }

        #region Properties

        /// <summary>
        /// List of payment group 
        /// </summary>
        public List<PaymentMethod> PaymentOpts { get; private set; }

        #endregion

        /// <summary>
        /// Sets the currently paid payment method and payment item code and 
        /// immediately invoke spinner (loading) for triggering the GET request of payment methods catalog.
        /// </summary>
        /// <param name="payment">Payment item code.</param>
        /// <param name="paymentGroup">Payment group.</param>
        public void InitiatePaymentMethodSelect(string payment, string paymentGroup)
        {
            // The selection is stored before broadcasting, so anything reacting to the fetch-start
            // event already sees the current item and group.
            this.CurrentlyPaidPaymentItem = payment;
            this.CurrentlyPaidPaymentGroup = paymentGroup;

            // This only announces that the fetch has started. The list itself is filled later by
            // InsertXYZ.
            ObserverEngine.Instance.BroadcastEvent(this, AppEvt.PaymentItemsFetchStart);
        }

        /// <summary>
        /// Updates the payment method and payment admin, when selecting a payment method and get the payment summary.
        /// </summary>
        /// <param name="paymentMethodItem">Payment method item.</param>
        /// <param name="hasPaymentAdmin">If set to <c>true</c>, has payment admin.</param>
        /// <param name="paymentAdmin">Payment admin.</param>
        public void Update(string paymentMethodItem, bool hasPaymentAdmin, double paymentAdmin)
        {
            // Picking the same item again skips the refresh and the admin update, but the
            // select-success event is still broadcast.
            if (this.CurrentlyPaidPaymentItem != paymentMethodItem)
            {
                // The list is refreshed before the stored item changes.
                this.RefreshPaymentList();
                this.CurrentlyPaidPaymentItem = paymentMethodItem;

                // Only the option whose code matches the new item gets its admin values. Every
                // other option keeps what it had.
                this.SetPaymentAdmin(paymentMethodItem, hasPaymentAdmin, paymentAdmin);
            }

            // Listeners hear about a selection even when nothing changed.
            ObserverEngine.Instance.BroadcastEvent(this, AppEvt.PaymentItemSelectSuccess);
        }

        /// <summary>
        /// Insert a list of payment methods and triggger the NotifyPropertyChanged. Broadcast event
        /// PaymentItemsFetchSuccess.
        /// </summary>
        /// <param name="paymentMethodItem">Payment item code.</param>
        /// <param name="hasPaymentAdmin">If set to <c>true</c>, has payment admin.</param>
        /// <param name="paymentAdmin">Payment admin.</param>
        public void InsertXYZ(string paymentMethodItem, bool hasPaymentAdmin, 
                              double paymentAdmin)
        {
            // The item is stored before the list is built, so the admin values below go to the
            // option that matches it.
            this.CurrentlyPaidPaymentItem = paymentMethodItem;
            // This replaces PaymentOpts with a new list. Any admin values set on the previous list
            // are not carried over.
            this.CreateXYZPaymentMethodCatalog();

            // This must come after the list is built, because the lookup searches PaymentOpts.
            this.SetPaymentAdmin(paymentMethodItem, hasPaymentAdmin, paymentAdmin);

            // The success event goes out before the complete event.
            ObserverEngine.Instance.BroadcastEvent(this, AppEvt.PaymentItemsFetchSuccess);
            ObserverEngine.Instance.BroadcastEvent(this, AppEvt.PaymentItemsFetchComplete);
        }

        /// <summary>
        /// Broadcast the PaymentItemSubmitSuccess and serve the CartModel to be used in ConfirmationPage.
        /// </summary>
        /// <param name="model">CartModel.</param>
        public void Submit(CartModel model)
        {
            // Both the group and the item are taken from the cart's transaction header.
            this.CurrentlyPaidPaymentGroup = model.TransactionHeaderInfo.PaymentGroup;
            this.CurrentlyPaidPaymentItem = model.TransactionHeaderInfo.Payment;
            // Listeners are told to re-read PaymentOpts before the submit event carries the model
            // on.
            this.RefreshPaymentList();

            ObserverEngine.Instance.BroadcastEvent(this, AppEvt.PaymentItemSubmitSuccess, model);
        }

        /// <summary>
        /// Clears the selection and drops the option list. Afterwards PaymentOpts is null until
        /// InsertXYZ runs again.
        /// </summary>
        public void Reset()
        {
            this.CurrentlyPaidPaymentItem = null;
            this.CurrentlyPaidPaymentGroup = null;
            this.PaymentOpts = null;
        }

        #region Business Methods

        /// <summary>
        /// Updates the payment admin.
        /// </summary>
        /// <param name="paymentMethodItem">Payment method item.</param>
        /// <param name="hasPaymentAdmin">If set to <c>true</c>, has payment admin.</param>
        /// <param name="paymentAdmin">Payment admin.</param>
        private void SetPaymentAdmin(string paymentMethodItem, bool hasPaymentAdmin, double paymentAdmin)
        {
            // Matching is by PaymentCode only. If codes repeat, only the first match is updated.
            var x = this.PaymentOpts.FirstOrDefault(paymentItem => paymentItem.PaymentCode == paymentMethodItem);
            // An item code with no matching option is ignored.
            if (x != null)
                x.SetPaymentAdmin(hasPaymentAdmin, paymentAdmin);
        }

        /// <summary>
        /// Creates the XYZ payment method catalog.
        /// It is done as per FSRD, we want to clear up everything when there is a new payment transaction,
        /// but unfortunately we cannot do that as per FSRD constraint.
        /// </summary>
        private void CreateXYZPaymentMethodCatalog()
        {
            // The list always holds these eight options in this order. Two pairs share a group
            // code with each other.
            this.PaymentOpts = new List<PaymentMethod>()
            {
                new PaymentMethod("FS00000121", "FS00000015", "Transfer / ATM"),   
                new PaymentMethod("FS00000038", "FS00000021", "E-Payment BNI"),   
                new PaymentMethod("FS00000047", "FS00000021", "E-Payment Mandiri"),
                new PaymentMethod("FS00000062", "FS00000024", "BCA KlikPay"),    
                new PaymentMethod("FS00000417", "FS00000016", "Kartu Kredit"),   
                new PaymentMethod("FS00000078", "FS00000001", "Voucher"),         
                new PaymentMethod("FS00000275", "FS00000044", "Go-Pay"),           
                new PaymentMethod("FS00000270", "FS00000044", "Grab Pay")                           
            };
        }

        #endregion

        #region Other Methods

        /// <summary>
        /// Refreshes the payment list.
        /// </summary>
        private void RefreshPaymentList()
        {
            // With no list there is nothing to notify, so no event is raised.
            if (this.PaymentOpts != null)
            {
                // The same list instance is put back. Only the notification below tells bindings
                // to re-read it.
                var copy = this.PaymentOpts;
                this.PaymentOpts = null;
                this.PaymentOpts = copy;
                // The property name is passed as a string, so it must be kept in step with
                // PaymentOpts if that is renamed.
                OnPropertyChanged("PaymentOpts");
            }
        }

        /// <summary>
        /// Raises the property changed event.
        /// </summary>
        /// <param name="propName">Property name.</param>
        private void OnPropertyChanged(string propName)
        {
            System.Diagnostics.Debug.WriteLine("Raise Property Changed: {0}", propName);
            // The handler is read once through ?., so no event is raised when there are no
            // subscribers.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }

        #endregion
    }
}
