/*
 * Holds one report row per owner and BECode, with counts QoQty, Qo2SoQty and SoQty and the
 * matching amount and percent fields. Every property is a plain wrapper over a private nullable
 * field, so a missing value stays null rather than becoming zero. No member computes anything;
 * callers must set each figure.
 */
using Alrato.Core.Attribute;
using System;


namespace VeldeLin.So
{
    public class SO014_SaleOrderDetailReportData
    {
        /// <summary>
        /// Null until set; the class does not number rows itself.
        /// </summary>
        private Int32? running;

        public Int32? Running
        {
            get { return running; }
            set { running = value; }
        }

        private String ownerUserCode;

        public String OwnerUserCode
        {
            get { return ownerUserCode; }
            set { ownerUserCode = value; }
        }

        private String ownerUserCodeName;

        public String OwnerUserCodeName
        {
            get { return ownerUserCodeName; }
            set { ownerUserCodeName = value; }
        }

        private String bECode;

        public String BECode
        {
            get { return bECode; }
            set { bECode = value; }
        }
        private String bECodeName;

        public String BECodeName
        {
            get { return bECodeName; }
            set { bECodeName = value; }
        }
        private Int32? qoQty;

        public Int32? QoQty
        {
            get { return qoQty; }
            set { qoQty = value; }
        }
        private Int32? qo2SoQty;

        public Int32? Qo2SoQty
        {
            get { return qo2SoQty; }
            set { qo2SoQty = value; }
        }
        /// <summary>
        /// Stored as given: it is not derived from QoQty and Qo2SoQty, and no range is checked. For
        /// example, a caller setting QoQty 10 and Qo2SoQty 4 must also set this field, whether as
        /// 40 or 0.4.
        /// </summary>
        private Decimal? percentQoQty;

        public Decimal? PercentQoQty
        {
            get { return percentQoQty; }
            set { percentQoQty = value; }
        }
        private Decimal? qoAmt;

        public Decimal? QoAmt
        {
            get { return qoAmt; }
            set { qoAmt = value; }
        }
        private Decimal? qo2SoAmt;

        public Decimal? Qo2SoAmt
        {
            get { return qo2SoAmt; }
            set { qo2SoAmt = value; }
        }
        private Decimal? percentQoAmt;

        public Decimal? PercentQoAmt
        {
            get { return percentQoAmt; }
            set { percentQoAmt = value; }
        }
        /// <summary>
        /// Counts such as SoQty are Int32?, while amounts and percents are Decimal?.
        /// </summary>
        private Int32? soQty;

        public Int32? SoQty
        {
            get { return soQty; }
            set { soQty = value; }
        }
        private Decimal? percentSoQty;

        public Decimal? PercentSoQty
        {
            get { return percentSoQty; }
            set { percentSoQty = value; }
        }
        private Decimal? soAmt;

        public Decimal? SoAmt
        {
            get { return soAmt; }
            set { soAmt = value; }
        }
        private Decimal? percentSoAmt;

        public Decimal? PercentSoAmt
        {
            get { return percentSoAmt; }
            set { percentSoAmt = value; }
        }
    }
}
