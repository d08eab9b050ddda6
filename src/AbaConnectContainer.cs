/*
 * Describes the AbaConnect export as a tree of classes that XmlSerializer turns into XML. A root
 * AbaConnectContainer holds one Task, whose Parameter block is followed by the transactions. Each
 * transaction holds either a Document, with its line items and address, or a Payment. The form
 * fills one container of this shape and serializes it in a single call to the chosen file.
 * Property names become element names as written, and mode becomes an attribute on its element.
 */
using System;
using System.Xml.Serialization;

namespace AbacusSchnittstelle
{
    #region XML-Schema AbaConnect

    /// <summary>
    /// Der AbaConnect-Container des Exports: ein Task mit seinen Parametern und Transaktionen
    /// (Dokumente oder Zahlungen)
    /// </summary>
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class AbaConnectContainer
    {
        public int TaskCount { get; set; }
        public AbaConnectContainerTask Task { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class AbaConnectContainerTask
    {
        public AbaConnectContainerTaskParameter Parameter { get; set; }

        /// <summary>
        /// With no wrapper element, each array entry is written as its own Transaction element
        /// directly inside Task, and a null array writes no Transaction at all.
        /// </summary>
        [XmlElement("Transaction")]
        public AbaConnectContainerTaskTransaction[] Transaction { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class AbaConnectContainerTaskParameter
    {
        public string Application { get; set; }
        public string Id { get; set; }
        public string MapId { get; set; }
        public string Version { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class AbaConnectContainerTaskTransaction
    {
        /// <summary>
        /// Both are reference properties and XmlSerializer leaves out a null one, so a transaction
        /// shows only the Document or the Payment that was set.
        /// </summary>
        public AbaConnectContainerTaskTransactionDocument Document { get; set; }
        public AbaConnectContainerTaskTransactionPayment Payment { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class AbaConnectContainerTaskTransactionDocument
    {
        public string DocumentCode { get; set; }
        /// <summary>
        /// As ushort, a customer number must lie between 0 and 65535.
        /// </summary>
        public ushort CustomerNumber { get; set; }
        public int Number { get; set; }
        public int ExternalDocumentNumber { get; set; }
        public string Text { get; set; }

        /// <summary>
        /// The date type writes only the day, such as 2024-03-05, without the time; an unset value
        /// is still written, as 0001-01-01.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime AccountReceivableDate { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime GeneralLedgerDate { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime DispositionDate { get; set; }
        public string Currency { get; set; }
        /// <summary>
        /// Decimals are written in invariant form with a point, whatever the current culture;
        /// value-type members like this one are always written, as 0 when unset.
        /// </summary>
        public decimal Amount { get; set; }
        public decimal KeyAmount { get; set; }
        public int PaymentOrderProcedure { get; set; }
        public string PaymentReferenceLine { get; set; }

        [XmlElement("LineItem")]
        public AbaConnectContainerTaskTransactionDocumentLineItem[] LineItem { get; set; }
        public AbaConnectContainerTaskTransactionDocumentAddressData AddressData { get; set; }

        [XmlAttribute]
        public string mode { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class AbaConnectContainerTaskTransactionDocumentLineItem
    {
        public int Number { get; set; }
        public decimal Amount { get; set; }
        public decimal KeyAmount { get; set; }
        public ushort CreditAccount { get; set; }
        public int CreditCostCentre1 { get; set; }
        public int TaxMethod { get; set; }
        public ushort TaxCode { get; set; }
        public int TaxIncluded { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime TaxDateValidFrom { get; set; }
        public string Text { get; set; }

        [XmlAttribute]
        public string mode { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class AbaConnectContainerTaskTransactionDocumentAddressData
    {
        public string CodeName { get; set; }
        public string Name { get; set; }
        public string FirstName { get; set; }
        public string Line2 { get; set; }
        public string Line3 { get; set; }
        /// <summary>
        /// As ushort, the postcode is written as a plain number, so leading zeros are lost and it
        /// must lie between 0 and 65535.
        /// </summary>
        public ushort ZIP { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string Language { get; set; }

        [XmlAttribute]
        public string mode { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class AbaConnectContainerTaskTransactionPayment
    {
        public int PaymentType { get; set; }
        public string PaymentCode { get; set; }
        public ushort CustomerNumber { get; set; }
        public int DocumentNumber { get; set; }
        public int Number { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime PaymentDate { get; set; }
        public int CompanyPaymentCentreNumber { get; set; }
        public decimal KeyAmount { get; set; }
        public int PaymentReferenceDocumentNumber { get; set; }

        [XmlAttribute]
        public string mode { get; set; }
    }

    #endregion
}
