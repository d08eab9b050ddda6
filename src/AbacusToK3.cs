using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml;

namespace AbacusSchnittstelle
{
    internal class AbacusToK3
    {
      public AbacusToK3()
      {
      }

    }
}


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class AbaConnectContainerTaskTransaction
    {

    private DocumentComType[] documentField;

    private System.Xml.XmlAttribute[] anyAttrField;

    [System.Xml.Serialization.XmlElementAttribute("Document", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public DocumentComType[] Document
    {
        get
        {
            return documentField;
        }
        set
        {
            documentField = value;
        }
    }

    [System.Xml.Serialization.XmlAnyAttributeAttribute()]
    public System.Xml.XmlAttribute[] AnyAttr
    {
        get
        {
            return this.anyAttrField;
        }
        set
        {
            this.anyAttrField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class DocumentComType
{

    private string documentCodeField;

    private long customerNumberField;

    private long numberField;

    private long externalDocumentNumberField;

    private bool externalDocumentNumberFieldSpecified;

    private string referenceField;

    private string uniqueReferenceField;

    private string textField;

    private string accountReceivableDateField;

    private string generalLedgerDateField;

    private string dispositionDateField;

    private string currencyField;

    private decimal amountField;

    private decimal keyAmountField;

    private decimal amountOIField;

    private bool amountOIFieldSpecified;

    private decimal keyAmountOIField;

    private bool keyAmountOIFieldSpecified;

    private int businessCaseField;

    private bool businessCaseFieldSpecified;

    private int divisionField;

    private bool divisionFieldSpecified;

    private long personInChargeField;

    private bool personInChargeFieldSpecified;

    private int costGroupField;

    private bool costGroupFieldSpecified;

    private int reminderAreaField;

    private bool reminderAreaFieldSpecified;

    private int cashManagementGroupField;

    private bool cashManagementGroupFieldSpecified;

    private string reminderProcedureField;

    private long groupNumber1Field;

    private bool groupNumber1FieldSpecified;

    private long groupNumber2Field;

    private bool groupNumber2FieldSpecified;

    private long groupNumber3Field;

    private bool groupNumber3FieldSpecified;

    private string groupCode1Field;

    private string groupCode2Field;

    private string groupCode3Field;

    private int paymentCentreField;

    private bool paymentCentreFieldSpecified;

    private int paymentOrderProcedureField;

    private bool paymentOrderProcedureFieldSpecified;

    private string paymentReferenceLineTypeField;

    private string paymentReferenceLineField;

    private long collectiveAccountField;

    private bool collectiveAccountFieldSpecified;

    private long collectiveCostCentre1Field;

    private bool collectiveCostCentre1FieldSpecified;

    private long collectiveCostCentre2Field;

    private bool collectiveCostCentre2FieldSpecified;

    private long invoiceAddressField;

    private bool invoiceAddressFieldSpecified;

    private long reminderAddressField;

    private bool reminderAddressFieldSpecified;

    private int reminderContactField;

    private bool reminderContactFieldSpecified;

    private bool noTaxField;

    private bool noTaxFieldSpecified;

    private bool continueOnErrorField;

    private bool continueOnErrorFieldSpecified;

    private bool taxRecalculationField;

    private bool taxRecalculationFieldSpecified;

    private string statusIdentificationField;

    private bool createPaymentReferenceLineField;

    private bool createPaymentReferenceLineFieldSpecified;

    private long contractualRelationshipNumberField;

    private bool contractualRelationshipNumberFieldSpecified;

    private int chargingTypeField;

    private bool chargingTypeFieldSpecified;

    private string ustEURequestDateField;

    private bool ustEUValidField;

    private bool ustEUValidFieldSpecified;

    private string mwstIdEUField;

    private AddressDataComType addressDataField;

    private LineItemComType[] lineItemField;

    private PaymentTermComType paymentTermField;

    private NoteDataComType[] noteDataField;

    private PaymentDataComType[] paymentDataField;

    private string modeField;

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string DocumentCode
    {
        get
        {
            return this.documentCodeField;
        }
        set
        {
            this.documentCodeField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public long CustomerNumber
    {
        get
        {
            return this.customerNumberField;
        }
        set
        {
            this.customerNumberField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public long Number
    {
        get
        {
            return this.numberField;
        }
        set
        {
            this.numberField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public long ExternalDocumentNumber
    {
        get
        {
            return this.externalDocumentNumberField;
        }
        set
        {
            this.externalDocumentNumberField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ExternalDocumentNumberSpecified
    {
        get
        {
            return this.externalDocumentNumberFieldSpecified;
        }
        set
        {
            this.externalDocumentNumberFieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Reference
    {
        get
        {
            return this.referenceField;
        }
        set
        {
            this.referenceField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string UniqueReference
    {
        get
        {
            return this.uniqueReferenceField;
        }
        set
        {
            this.uniqueReferenceField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Text
    {
        get
        {
            return this.textField;
        }
        set
        {
            this.textField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string AccountReceivableDate
    {
        get
        {
            return this.accountReceivableDateField;
        }
        set
        {
            this.accountReceivableDateField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string GeneralLedgerDate
    {
        get
        {
            return this.generalLedgerDateField;
        }
        set
        {
            this.generalLedgerDateField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string DispositionDate
    {
        get
        {
            return this.dispositionDateField;
        }
        set
        {
            this.dispositionDateField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Currency
    {
        get
        {
            return this.currencyField;
        }
        set
        {
            this.currencyField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public decimal Amount
    {
        get
        {
            return this.amountField;
        }
        set
        {
            this.amountField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public decimal KeyAmount
    {
        get
        {
            return this.keyAmountField;
        }
        set
        {
            this.keyAmountField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public decimal AmountOI
    {
        get
        {
            return this.amountOIField;
        }
        set
        {
            this.amountOIField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool AmountOISpecified
    {
        get
        {
            return this.amountOIFieldSpecified;
        }
        set
        {
            this.amountOIFieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public decimal KeyAmountOI
    {
        get
        {
            return this.keyAmountOIField;
        }
        set
        {
            this.keyAmountOIField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool KeyAmountOISpecified
    {
        get
        {
            return this.keyAmountOIFieldSpecified;
        }
        set
        {
            this.keyAmountOIFieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int BusinessCase
    {
        get
        {
            return this.businessCaseField;
        }
        set
        {
            this.businessCaseField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool BusinessCaseSpecified
    {
        get
        {
            return this.businessCaseFieldSpecified;
        }
        set
        {
            this.businessCaseFieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int Division
    {
        get
        {
            return this.divisionField;
        }
        set
        {
            this.divisionField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool DivisionSpecified
    {
        get
        {
            return this.divisionFieldSpecified;
        }
        set
        {
            this.divisionFieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public long PersonInCharge
    {
        get
        {
            return this.personInChargeField;
        }
        set
        {
            this.personInChargeField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool PersonInChargeSpecified
    {
        get
        {
            return this.personInChargeFieldSpecified;
        }
        set
        {
            this.personInChargeFieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int CostGroup
    {
        get
        {
            return this.costGroupField;
        }
        set
        {
            this.costGroupField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CostGroupSpecified
    {
        get
        {
            return this.costGroupFieldSpecified;
        }
        set
        {
            this.costGroupFieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int ReminderArea
    {
        get
        {
            return this.reminderAreaField;
        }
        set
        {
            this.reminderAreaField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ReminderAreaSpecified
    {
        get
        {
            return this.reminderAreaFieldSpecified;
        }
        set
        {
            this.reminderAreaFieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int CashManagementGroup
    {
        get
        {
            return this.cashManagementGroupField;
        }
        set
        {
            this.cashManagementGroupField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CashManagementGroupSpecified
    {
        get
        {
            return this.cashManagementGroupFieldSpecified;
        }
        set
        {
            this.cashManagementGroupFieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ReminderProcedure
    {
        get
        {
            return this.reminderProcedureField;
        }
        set
        {
            this.reminderProcedureField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public long GroupNumber1
    {
        get
        {
            return this.groupNumber1Field;
        }
        set
        {
            this.groupNumber1Field = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool GroupNumber1Specified
    {
        get
        {
            return this.groupNumber1FieldSpecified;
        }
        set
        {
            this.groupNumber1FieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public long GroupNumber2
    {
        get
        {
            return this.groupNumber2Field;
        }
        set
        {
            this.groupNumber2Field = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool GroupNumber2Specified
    {
        get
        {
            return this.groupNumber2FieldSpecified;
        }
        set
        {
            this.groupNumber2FieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public long GroupNumber3
    {
        get
        {
            return this.groupNumber3Field;
        }
        set
        {
            this.groupNumber3Field = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool GroupNumber3Specified
    {
        get
        {
            return this.groupNumber3FieldSpecified;
        }
        set
        {
            this.groupNumber3FieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string GroupCode1
    {
        get
        {
            return this.groupCode1Field;
        }
        set
        {
            this.groupCode1Field = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string GroupCode2
    {
        get
        {
            return this.groupCode2Field;
        }
        set
        {
            this.groupCode2Field = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string GroupCode3
    {
        get
        {
            return this.groupCode3Field;
        }
        set
        {
            this.groupCode3Field = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int PaymentCentre
    {
        get
        {
            return this.paymentCentreField;
        }
        set
        {
            this.paymentCentreField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool PaymentCentreSpecified
    {
        get
        {
            return this.paymentCentreFieldSpecified;
        }
        set
        {
            this.paymentCentreFieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int PaymentOrderProcedure
    {
        get
        {
            return this.paymentOrderProcedureField;
        }
        set
        {
            this.paymentOrderProcedureField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool PaymentOrderProcedureSpecified
    {
        get
        {
            return this.paymentOrderProcedureFieldSpecified;
        }
        set
        {
            this.paymentOrderProcedureFieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string PaymentReferenceLineType
    {
        get
        {
            return this.paymentReferenceLineTypeField;
        }
        set
        {
            this.paymentReferenceLineTypeField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string PaymentReferenceLine
    {
        get
        {
            return this.paymentReferenceLineField;
        }
        set
        {
            this.paymentReferenceLineField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public long CollectiveAccount
    {
        get
        {
            return this.collectiveAccountField;
        }
        set
        {
            this.collectiveAccountField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CollectiveAccountSpecified
    {
        get
        {
            return this.collectiveAccountFieldSpecified;
        }
        set
        {
            this.collectiveAccountFieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public long CollectiveCostCentre1
    {
        get
        {
            return this.collectiveCostCentre1Field;
        }
        set
        {
            this.collectiveCostCentre1Field = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CollectiveCostCentre1Specified
    {
        get
        {
            return this.collectiveCostCentre1FieldSpecified;
        }
        set
        {
            this.collectiveCostCentre1FieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public long CollectiveCostCentre2
    {
        get
        {
            return this.collectiveCostCentre2Field;
        }
        set
        {
            this.collectiveCostCentre2Field = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CollectiveCostCentre2Specified
    {
        get
        {
            return this.collectiveCostCentre2FieldSpecified;
        }
        set
        {
            this.collectiveCostCentre2FieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public long InvoiceAddress
    {
        get
        {
            return this.invoiceAddressField;
        }
        set
        {
            this.invoiceAddressField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool InvoiceAddressSpecified
    {
        get
        {
            return this.invoiceAddressFieldSpecified;
        }
        set
        {
            this.invoiceAddressFieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public long ReminderAddress
    {
        get
        {
            return this.reminderAddressField;
        }
        set
        {
            this.reminderAddressField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ReminderAddressSpecified
    {
        get
        {
            return this.reminderAddressFieldSpecified;
        }
        set
        {
            this.reminderAddressFieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int ReminderContact
    {
        get
        {
            return this.reminderContactField;
        }
        set
        {
            this.reminderContactField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ReminderContactSpecified
    {
        get
        {
            return this.reminderContactFieldSpecified;
        }
        set
        {
            this.reminderContactFieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public bool NoTax
    {
        get
        {
            return this.noTaxField;
        }
        set
        {
            this.noTaxField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool NoTaxSpecified
    {
        get
        {
            return this.noTaxFieldSpecified;
        }
        set
        {
            this.noTaxFieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public bool ContinueOnError
    {
        get
        {
            return this.continueOnErrorField;
        }
        set
        {
            this.continueOnErrorField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ContinueOnErrorSpecified
    {
        get
        {
            return this.continueOnErrorFieldSpecified;
        }
        set
        {
            this.continueOnErrorFieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public bool TaxRecalculation
    {
        get
        {
            return this.taxRecalculationField;
        }
        set
        {
            this.taxRecalculationField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool TaxRecalculationSpecified
    {
        get
        {
            return this.taxRecalculationFieldSpecified;
        }
        set
        {
            this.taxRecalculationFieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string StatusIdentification
    {
        get
        {
            return this.statusIdentificationField;
        }
        set
        {
            this.statusIdentificationField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public bool CreatePaymentReferenceLine
    {
        get
        {
            return this.createPaymentReferenceLineField;
        }
        set
        {
            this.createPaymentReferenceLineField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CreatePaymentReferenceLineSpecified
    {
        get
        {
            return this.createPaymentReferenceLineFieldSpecified;
        }
        set
        {
            this.createPaymentReferenceLineFieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public long ContractualRelationshipNumber
    {
        get
        {
            return this.contractualRelationshipNumberField;
        }
        set
        {
            this.contractualRelationshipNumberField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ContractualRelationshipNumberSpecified
    {
        get
        {
            return this.contractualRelationshipNumberFieldSpecified;
        }
        set
        {
            this.contractualRelationshipNumberFieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int ChargingType
    {
        get
        {
            return this.chargingTypeField;
        }
        set
        {
            this.chargingTypeField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ChargingTypeSpecified
    {
        get
        {
            return this.chargingTypeFieldSpecified;
        }
        set
        {
            this.chargingTypeFieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string UstEURequestDate
    {
        get
        {
            return this.ustEURequestDateField;
        }
        set
        {
            this.ustEURequestDateField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public bool UstEUValid
    {
        get
        {
            return this.ustEUValidField;
        }
        set
        {
            this.ustEUValidField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool UstEUValidSpecified
    {
        get
        {
            return this.ustEUValidFieldSpecified;
        }
        set
        {
            this.ustEUValidFieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string MwstIdEU
    {
        get
        {
            return this.mwstIdEUField;
        }
        set
        {
            this.mwstIdEUField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public AddressDataComType AddressData
    {
        get
        {
            return this.addressDataField;
        }
        set
        {
            this.addressDataField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("LineItem", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public LineItemComType[] LineItem
    {
        get
        {
            return this.lineItemField;
        }
        set
        {
            this.lineItemField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public PaymentTermComType PaymentTerm
    {
        get
        {
            return this.paymentTermField;
        }
        set
        {
            this.paymentTermField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("NoteData", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public NoteDataComType[] NoteData
    {
        get
        {
            return this.noteDataField;
        }
        set
        {
            this.noteDataField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("PaymentData", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public PaymentDataComType[] PaymentData
    {
        get
        {
            return this.paymentDataField;
        }
        set
        {
            this.paymentDataField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string mode
    {
        get
        {
            return this.modeField;
        }
        set
        {
            this.modeField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
public class PaymentTermComType
{
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
public class NoteDataComType
{
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
public class PaymentDataComType
{
}
