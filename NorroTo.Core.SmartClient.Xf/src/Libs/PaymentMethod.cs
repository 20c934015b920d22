namespace NorroTo.Core.SmartClient.Xf.Libs
{
    /// <summary>
    /// A Payment Method Model used when doing payment. This Model is used in Purchase Saga.
    /// </summary>
    [ObserverEvent(AppEvt.PaymentMethodSubmitSuccess)]
    public class PaymentMethod
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentMethod"/> class.
        /// </summary>
        /// <param name="paymentCode">Payment code.</param>
        /// <param name="paymentGroup">Payment group.</param>
        /// <param name="paymentName">Payment name.</param>
        public PaymentMethod(string paymentCode, string paymentGroup, string paymentName)
        {
            // Code, group and name are fixed at construction and have private setters, so they
            // cannot change afterwards. Every fee, admin and discount amount starts at zero.
            this.PaymentCode = paymentCode;
            this.PaymentGroup = paymentGroup;
            this.PaymentName = paymentName;

            // Each amount is paired with a flag. A zero amount with its flag false means the
            // charge does not apply to this method.
            this.IsPaymentFee = false;
            this.PaymentFee = 0d;

            // The admin amount, its VAT and its VAT rate all start at zero. The VAT pair is set
            // apart from the flag and amount, through SetPaymentAdminVAT.
            this.IsPaymentAdmin = false;
            this.PaymentAdmin = 0d;
            this.PaymentAdminVat = 0d;
            this.PaymentAdminVatRate = 0d;

            // Discount values follow the same pattern as admin: a flag and amount, plus a separate
            // VAT pair.
            this.IsPaymentDisc = false;
            this.PaymentDisc = 0d;
            this.PaymentDiscVat = 0d;
            this.PaymentDiscVatRate = 0d;
        }

        #region Properties

        /// <summary>
        /// Payment group code. e.g. FS00000121, FS00000040, FS00000028
        /// </summary>
        public string PaymentGroup { get; private set; }

        /// <summary>
        /// Payment item code. e.g. FS00000501, FS00000047, FS00000068
        /// </summary>
        public string PaymentCode { get; private set; }

        /// <summary>
        /// Payment Name. e.g Voucher, Transfer ATM BCA
        /// </summary>
        public string PaymentName { get; private set; }

        #region HitungElemenBayar
        //PaymentFee, PaymentAdmin, PaymentAdminVat, PaymentAdminVatRate, PaymentDisc, PaymentDiscVat, PaymentDiscVatRate

        /// <summary>
        /// Gets a value indicating whether this instance is payment fee.
        /// </summary>
        /// <value><c>true</c> if this instance is payment fee; otherwise, <c>false</c>.</value>
        public bool IsPaymentFee { get; private set; }

        /// <summary>
        /// Payment fee.
        /// </summary>
        public double PaymentFee { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is payment admin.
        /// </summary>
        /// <value><c>true</c> if this instance is payment admin; otherwise, <c>false</c>.</value>
        public bool IsPaymentAdmin { get; private set; }

        /// <summary>
        /// Payment admin.
        /// </summary>
        public double PaymentAdmin { get; private set; }

        /// <summary>
        /// Payment admin Vat.
        /// </summary>
        public double PaymentAdminVat { get; private set; }

        /// <summary>
        /// Payment admin Vat rate.
        /// </summary>
        public double PaymentAdminVatRate { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is payment disc.
        /// </summary>
        /// <value><c>true</c> if this instance is payment disc; otherwise, <c>false</c>.</value>
        public bool IsPaymentDisc { get; private set; }

        /// <summary>
        /// Payment Discount.
        /// </summary>
        public double PaymentDisc { get; private set; }

        /// <summary>
        /// Payment Discount Vat.
        /// </summary>
        public double PaymentDiscVat { get; private set; }

        /// <summary>
        /// Payment Discount Vat Rate.
        /// </summary>
        public double PaymentDiscVatRate { get; private set; }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Sets the payment fee.
        /// </summary>
        /// <param name="hasPaymentFee">If set to <c>true</c>, has payment fee.</param>
        /// <param name="paymentFee">Payment fee.</param>
        public void SetPaymentFee(bool hasPaymentFee, double paymentFee)
        {
            // Flag and amount are stored exactly as given. Nothing checks that a false flag comes
            // with a zero amount.
            this.IsPaymentFee = hasPaymentFee;
            this.PaymentFee = paymentFee;
        }

        /// <summary>
        /// Sets the payment admin.
        /// </summary>
        /// <param name="hasPaymentAdmin">If set to <c>true</c>, has payment admin.</param>
        /// <param name="paymentAdmin">Payment admin.</param>
        public void SetPaymentAdmin(bool hasPaymentAdmin, double paymentAdmin)
        {
            // Only the flag and amount change here. Any admin VAT values set earlier stay as they
            // were.
            this.IsPaymentAdmin = hasPaymentAdmin;
            this.PaymentAdmin = paymentAdmin;
        }

        /// <summary>
        /// Sets the payment admin VAT.
        /// </summary>
        /// <param name="paymentAdminVat">Payment admin vat.</param>
        /// <param name="paymentAdminVatRate">Payment admin vat rate.</param>
        public void SetPaymentAdminVAT(double paymentAdminVat, double paymentAdminVatRate)
        {
            // This does not touch IsPaymentAdmin, so VAT can be recorded whether or not admin is
            // flagged.
            this.PaymentAdminVat = paymentAdminVat;
            this.PaymentAdminVatRate = paymentAdminVatRate;
        }

        /// <summary>
        /// Sets the payment discount.
        /// </summary>
        /// <param name="hasPaymentDisc">If set to <c>true</c>, has payment disc.</param>
        /// <param name="paymentDisc">Payment disc.</param>
        public void SetPaymentDisc(bool hasPaymentDisc, double paymentDisc)
        {
            // Only the flag and amount change here. Any discount VAT values set earlier stay as
            // they were.
            this.IsPaymentDisc = hasPaymentDisc;
            this.PaymentDisc = paymentDisc;
        }

        /// <summary>
        /// Sets the payment disc VAT.
        /// </summary>
        /// <param name="paymentDiscVat">Payment disc vat.</param>
        /// <param name="paymentDiscVatRate">Payment disc vat rate.</param>
        public void SetPaymentDiscVAT(double paymentDiscVat, double paymentDiscVatRate)
        {
            // This does not touch IsPaymentDisc, so VAT can be recorded whether or not a discount
            // is flagged.
            this.PaymentDiscVat = paymentDiscVat;
            this.PaymentDiscVatRate = paymentDiscVatRate;
        }

        #endregion
    }
}
