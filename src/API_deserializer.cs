using System;
using System.Xml.Serialization;

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class CommissionData1ComType {
    
    private int commissionValue1Field;
    
    private string commissionFieldContent1Field;
    
    private int commissionRecipient1Field;
    
    private bool commissionRecipient1FieldSpecified;
    
    private string commissionDetermination1Field;
    
    private string commissionRateDetermination1Field;
    
    private int settlementSchemeField;
    
    private bool settlementSchemeFieldSpecified;
    
    private decimal commissionAmountDocumentCurrencyField;
    
    private bool commissionAmountDocumentCurrencyFieldSpecified;
    
    private decimal commissionAmountKeyCurrencyField;
    
    private bool commissionAmountKeyCurrencyFieldSpecified;
    
    private decimal commissionBaseDocumentCurrencyField;
    
    private bool commissionBaseDocumentCurrencyFieldSpecified;
    
    private decimal commissionBaseKeyCurrencyField;
    
    private bool commissionBaseKeyCurrencyFieldSpecified;
    
    private decimal commissionRateField;
    
    private bool commissionRateFieldSpecified;
    
    private string modeField;
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int CommissionValue1 {
        get {
            return this.commissionValue1Field;
        }
        set {
            this.commissionValue1Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string CommissionFieldContent1 {
        get {
            return this.commissionFieldContent1Field;
        }
        set {
            this.commissionFieldContent1Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int CommissionRecipient1 {
        get {
            return this.commissionRecipient1Field;
        }
        set {
            this.commissionRecipient1Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CommissionRecipient1Specified {
        get {
            return this.commissionRecipient1FieldSpecified;
        }
        set {
            this.commissionRecipient1FieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string CommissionDetermination1 {
        get {
            return this.commissionDetermination1Field;
        }
        set {
            this.commissionDetermination1Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string CommissionRateDetermination1 {
        get {
            return this.commissionRateDetermination1Field;
        }
        set {
            this.commissionRateDetermination1Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int SettlementScheme {
        get {
            return this.settlementSchemeField;
        }
        set {
            this.settlementSchemeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SettlementSchemeSpecified {
        get {
            return this.settlementSchemeFieldSpecified;
        }
        set {
            this.settlementSchemeFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public decimal CommissionAmountDocumentCurrency {
        get {
            return this.commissionAmountDocumentCurrencyField;
        }
        set {
            this.commissionAmountDocumentCurrencyField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CommissionAmountDocumentCurrencySpecified {
        get {
            return this.commissionAmountDocumentCurrencyFieldSpecified;
        }
        set {
            this.commissionAmountDocumentCurrencyFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public decimal CommissionAmountKeyCurrency {
        get {
            return this.commissionAmountKeyCurrencyField;
        }
        set {
            this.commissionAmountKeyCurrencyField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CommissionAmountKeyCurrencySpecified {
        get {
            return this.commissionAmountKeyCurrencyFieldSpecified;
        }
        set {
            this.commissionAmountKeyCurrencyFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public decimal CommissionBaseDocumentCurrency {
        get {
            return this.commissionBaseDocumentCurrencyField;
        }
        set {
            this.commissionBaseDocumentCurrencyField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CommissionBaseDocumentCurrencySpecified {
        get {
            return this.commissionBaseDocumentCurrencyFieldSpecified;
        }
        set {
            this.commissionBaseDocumentCurrencyFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public decimal CommissionBaseKeyCurrency {
        get {
            return this.commissionBaseKeyCurrencyField;
        }
        set {
            this.commissionBaseKeyCurrencyField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CommissionBaseKeyCurrencySpecified {
        get {
            return this.commissionBaseKeyCurrencyFieldSpecified;
        }
        set {
            this.commissionBaseKeyCurrencyFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public decimal CommissionRate {
        get {
            return this.commissionRateField;
        }
        set {
            this.commissionRateField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CommissionRateSpecified {
        get {
            return this.commissionRateFieldSpecified;
        }
        set {
            this.commissionRateFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string mode {
        get {
            return this.modeField;
        }
        set {
            this.modeField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class LineItemComType {
    
    private int numberField;
    
    private decimal amountField;
    
    private decimal keyAmountField;
    
    private long creditAccountField;
    
    private long projectField;
    
    private bool projectFieldSpecified;
    
    private long creditCostCentre1Field;
    
    private bool creditCostCentre1FieldSpecified;
    
    private long creditCostCentre2Field;
    
    private bool creditCostCentre2FieldSpecified;
    
    private string taxMethodField;
    
    private string taxCodeField;
    
    private string taxIncludedField;
    
    private string taxDateValidFromField;
    
    private decimal taxAmountField;
    
    private bool taxAmountFieldSpecified;
    
    private decimal keyTaxAmountField;
    
    private bool keyTaxAmountFieldSpecified;
    
    private string textField;
    
    private decimal quantityField;
    
    private bool quantityFieldSpecified;
    
    private string quantityCodeField;
    
    private string generalLedgerCodeField;
    
    private int divisionField;
    
    private bool divisionFieldSpecified;
    
    private bool targetDivisionField;
    
    private bool targetDivisionFieldSpecified;
    
    private string consolidationCodeField;
    
    private long externalOrderField;
    
    private bool externalOrderFieldSpecified;
    
    private int externalLineItemField;
    
    private bool externalLineItemFieldSpecified;
    
    private string externalReferenceField;
    
    private string clearingTextField;
    
    private string deliveryTypeCodeField;
    
    private int accrualNumberField;
    
    private bool accrualNumberFieldSpecified;
    
    private string accrualFromField;
    
    private string accrualToField;
    
    private string commissionFlagField;
    
    private CommissionData1ComType[] commissionData1Field;
    
    private CommissionData2ComType[] commissionData2Field;
    
    private long zMDeliveryAddressNoField;
    
    private bool zMDeliveryAddressNoFieldSpecified;
    
    private string modeField;
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int Number {
        get {
            return this.numberField;
        }
        set {
            this.numberField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public decimal Amount {
        get {
            return this.amountField;
        }
        set {
            this.amountField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public decimal KeyAmount {
        get {
            return this.keyAmountField;
        }
        set {
            this.keyAmountField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public long CreditAccount {
        get {
            return this.creditAccountField;
        }
        set {
            this.creditAccountField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public long Project {
        get {
            return this.projectField;
        }
        set {
            this.projectField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ProjectSpecified {
        get {
            return this.projectFieldSpecified;
        }
        set {
            this.projectFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public long CreditCostCentre1 {
        get {
            return this.creditCostCentre1Field;
        }
        set {
            this.creditCostCentre1Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CreditCostCentre1Specified {
        get {
            return this.creditCostCentre1FieldSpecified;
        }
        set {
            this.creditCostCentre1FieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public long CreditCostCentre2 {
        get {
            return this.creditCostCentre2Field;
        }
        set {
            this.creditCostCentre2Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CreditCostCentre2Specified {
        get {
            return this.creditCostCentre2FieldSpecified;
        }
        set {
            this.creditCostCentre2FieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string TaxMethod {
        get {
            return this.taxMethodField;
        }
        set {
            this.taxMethodField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string TaxCode {
        get {
            return this.taxCodeField;
        }
        set {
            this.taxCodeField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string TaxIncluded {
        get {
            return this.taxIncludedField;
        }
        set {
            this.taxIncludedField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string TaxDateValidFrom {
        get {
            return this.taxDateValidFromField;
        }
        set {
            this.taxDateValidFromField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public decimal TaxAmount {
        get {
            return this.taxAmountField;
        }
        set {
            this.taxAmountField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool TaxAmountSpecified {
        get {
            return this.taxAmountFieldSpecified;
        }
        set {
            this.taxAmountFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public decimal KeyTaxAmount {
        get {
            return this.keyTaxAmountField;
        }
        set {
            this.keyTaxAmountField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool KeyTaxAmountSpecified {
        get {
            return this.keyTaxAmountFieldSpecified;
        }
        set {
            this.keyTaxAmountFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Text {
        get {
            return this.textField;
        }
        set {
            this.textField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public decimal Quantity {
        get {
            return this.quantityField;
        }
        set {
            this.quantityField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool QuantitySpecified {
        get {
            return this.quantityFieldSpecified;
        }
        set {
            this.quantityFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string QuantityCode {
        get {
            return this.quantityCodeField;
        }
        set {
            this.quantityCodeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string GeneralLedgerCode {
        get {
            return this.generalLedgerCodeField;
        }
        set {
            this.generalLedgerCodeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int Division {
        get {
            return this.divisionField;
        }
        set {
            this.divisionField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool DivisionSpecified {
        get {
            return this.divisionFieldSpecified;
        }
        set {
            this.divisionFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public bool TargetDivision {
        get {
            return this.targetDivisionField;
        }
        set {
            this.targetDivisionField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool TargetDivisionSpecified {
        get {
            return this.targetDivisionFieldSpecified;
        }
        set {
            this.targetDivisionFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ConsolidationCode {
        get {
            return this.consolidationCodeField;
        }
        set {
            this.consolidationCodeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public long ExternalOrder {
        get {
            return this.externalOrderField;
        }
        set {
            this.externalOrderField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ExternalOrderSpecified {
        get {
            return this.externalOrderFieldSpecified;
        }
        set {
            this.externalOrderFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int ExternalLineItem {
        get {
            return this.externalLineItemField;
        }
        set {
            this.externalLineItemField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ExternalLineItemSpecified {
        get {
            return this.externalLineItemFieldSpecified;
        }
        set {
            this.externalLineItemFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ExternalReference {
        get {
            return this.externalReferenceField;
        }
        set {
            this.externalReferenceField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ClearingText {
        get {
            return this.clearingTextField;
        }
        set {
            this.clearingTextField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string DeliveryTypeCode {
        get {
            return this.deliveryTypeCodeField;
        }
        set {
            this.deliveryTypeCodeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int AccrualNumber {
        get {
            return this.accrualNumberField;
        }
        set {
            this.accrualNumberField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool AccrualNumberSpecified {
        get {
            return this.accrualNumberFieldSpecified;
        }
        set {
            this.accrualNumberFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string AccrualFrom {
        get {
            return this.accrualFromField;
        }
        set {
            this.accrualFromField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string AccrualTo {
        get {
            return this.accrualToField;
        }
        set {
            this.accrualToField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string CommissionFlag {
        get {
            return this.commissionFlagField;
        }
        set {
            this.commissionFlagField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("CommissionData1", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public CommissionData1ComType[] CommissionData1 {
        get {
            return this.commissionData1Field;
        }
        set {
            this.commissionData1Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("CommissionData2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public CommissionData2ComType[] CommissionData2 {
        get {
            return this.commissionData2Field;
        }
        set {
            this.commissionData2Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public long ZMDeliveryAddressNo {
        get {
            return this.zMDeliveryAddressNoField;
        }
        set {
            this.zMDeliveryAddressNoField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ZMDeliveryAddressNoSpecified {
        get {
            return this.zMDeliveryAddressNoFieldSpecified;
        }
        set {
            this.zMDeliveryAddressNoFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string mode {
        get {
            return this.modeField;
        }
        set {
            this.modeField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class AddressDataComType {
    
    private long numberField;
    
    private bool numberFieldSpecified;
    
    private string codeNameField;
    
    private string nameField;
    
    private string firstNameField;
    
    private string line1Field;
    
    private string line2Field;
    
    private string line3Field;
    
    private string line4Field;
    
    private string line5Field;
    
    private string countryField;
    
    private string zIPField;
    
    private string cityField;
    
    private string languageField;
    
    private string modeField;
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public long Number {
        get {
            return this.numberField;
        }
        set {
            this.numberField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool NumberSpecified {
        get {
            return this.numberFieldSpecified;
        }
        set {
            this.numberFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string CodeName {
        get {
            return this.codeNameField;
        }
        set {
            this.codeNameField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Name {
        get {
            return this.nameField;
        }
        set {
            this.nameField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string FirstName {
        get {
            return this.firstNameField;
        }
        set {
            this.firstNameField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Line1 {
        get {
            return this.line1Field;
        }
        set {
            this.line1Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Line2 {
        get {
            return this.line2Field;
        }
        set {
            this.line2Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Line3 {
        get {
            return this.line3Field;
        }
        set {
            this.line3Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Line4 {
        get {
            return this.line4Field;
        }
        set {
            this.line4Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Line5 {
        get {
            return this.line5Field;
        }
        set {
            this.line5Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Country {
        get {
            return this.countryField;
        }
        set {
            this.countryField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ZIP {
        get {
            return this.zIPField;
        }
        set {
            this.zIPField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string City {
        get {
            return this.cityField;
        }
        set {
            this.cityField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Language {
        get {
            return this.languageField;
        }
        set {
            this.languageField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string mode {
        get {
            return this.modeField;
        }
        set {
            this.modeField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
public partial class CommissionData2ComType {
}
