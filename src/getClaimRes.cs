/*
 * Object tree for a getClaim JSON payload. The root holds claimDetail and a Response status block.
 * Most claim data is not in named properties: it comes as lists of name/value pairs, such as
 * claimdetailAttribute and coverSetAttribute, which the history mapper searches by exact name.
 * Requirements form a nested table: rows hold columns, and a column can hold childRows, which hold
 * rows again. Follow-ups, relations with parties and contacts, payments, notes and documents hang
 * off ClaimDetail as lists. A list missing from the JSON stays null after deserialization.
 */
using System.Collections.Generic;

namespace DorriRix
{
    /// <summary>
    /// One claim-level field, keyed by name. When the value is a group, such as ICD details, the
    /// entries sit in multisetAttribute and value can be empty.
    /// </summary>
    public class ClaimdetailAttribute
    {
        public string name { get; set; }
        public string value { get; set; }
        /// <summary>
        /// Each entry holds its own list of name/value Attributes, so a single claim attribute can
        /// carry several records.
        /// </summary>
        public List<MultisetAttribute> multisetAttribute { get; set; }
    }

    /// <summary>
    /// Cover-level name/value pair. The mapper looks for the name "Expected Amount" here.
    /// </summary>
    public class CoverSetAttribute
    {
        public string name { get; set; }
        public string value { get; set; }
    }

    public class RowAttributes
    {
        public string name { get; set; }
        public string value { get; set; }
        public List<MultisetAttribute> multisetAttribute { get; set; }
    }

    /// <summary>
    /// A single record inside a repeating group.
    /// </summary>
    public class MultisetAttribute
    {
        public List<Attributes> attributes { get; set; }
    }

    /// <summary>
    /// One row of a cover's grid; setId groups its attributes.
    /// </summary>
    public class EntityGridRows
    {
        public string setId { get; set; }
        public List<RowAttributes> rowAttributes { get; set; }
    }

    /// <summary>
    /// A head under a cover, with discount fields and a grid of rows.
    /// </summary>
    public class EntityHeads
    {
        public string entityType { get; set; }
        public string entityHeadCode { get; set; }
        public string entityHeadName { get; set; }
        public string discountAmount { get; set; }
        public string discountReason { get; set; }
        public List<EntityGridRows> entityGridRows { get; set; }
    }

    /// <summary>
    /// One cover's name/value attributes and its heads.
    /// </summary>
    public class ListOfCovers
    {
        public List<CoverSetAttribute> coverSetAttribute { get; set; }
        public List<EntityHeads> entityHeads { get; set; }
    }

    /// <summary>
    /// Shared name/value pair, used by payment details and multiset records.
    /// </summary>
    public class Attributes
    {
        public string name { get; set; }
        public string value { get; set; }
    }

    public class ClaimPaymentDetail
    {
        public List<Attributes> attributes { get; set; }
    }

    public class PaymentCycleDetails
    {
        public string name { get; set; }
        public string value { get; set; }
    }

    /// <summary>
    /// A payment cycle is a bare list of name/value details.
    /// </summary>
    public class PaymentCycle
    {
        public List<PaymentCycleDetails> paymentCycleDetails { get; set; }
    }

    /// <summary>
    /// One payment: a detail block plus its list of cycles.
    /// </summary>
    public class ClaimPayment
    {
        public ClaimPaymentDetail claimPaymentDetail { get; set; }
        public List<PaymentCycle> paymentCycle { get; set; }
    }

    /// <summary>
    /// A table cell. When childRows is set, the cell holds nested tables; the mapper reads
    /// requirement lines from the last column's last child row.
    /// </summary>
    public class Column
    {
        public string name { get; set; }
        public string value { get; set; }
        public List<ChildRow> childRows { get; set; }
    }

    /// <summary>
    /// One nested table inside a cell.
    /// </summary>
    public class ChildRow
    {
        public List<Row> rows { get; set; }
    }

    public class Row
    {
        public List<Column> columns { get; set; }
    }

    /// <summary>
    /// A top-level requirements table. ClaimDetail holds a list of these, and the mapper joins
    /// their rows.
    /// </summary>
    public class Requirements
    {
        public List<Row> rows { get; set; }
    }

    /// <summary>
    /// The mapper drops follow-ups whose createdBy is exactly "BATCHUSER", and parses followUpTime
    /// with the pattern dd/MM/yyyy HH:mm:ss.
    /// </summary>
    public class claimFollowUp
    {
        public string createdBy { get; set; }
        public string eventCode { get; set; }
        public string followUpDescription { get; set; }
        public string followUpStatusCode { get; set; }
        public string followUpTime { get; set; }
        public string remarks { get; set; }
        public string updatedBy { get; set; }
    }

    /// <summary>
    /// Contact record; all fields, including effectiveDate, are strings.
    /// </summary>
    public class ContactDetails
    {
        public string typeOfContact { get; set; }
        public string effectiveDate { get; set; }
        public string addressLine1 { get; set; }
        public string addressLine2 { get; set; }
        public string addressLine3 { get; set; }
        public string pinCode { get; set; }
        public string districtCode { get; set; }
        public string cityCode { get; set; }
        public string stateCode { get; set; }
        public string countryCode { get; set; }
        public string telephoneNumber { get; set; }
        public string mobileNumber { get; set; }
        public string faxNumber { get; set; }
        public string email1 { get; set; }
        public string email2 { get; set; }
        public string email3 { get; set; }
    }

    /// <summary>
    /// indvOrOrg tells which of the person-name fields or businessName applies. partyCode is what
    /// the mapper copies as the client code.
    /// </summary>
    public class Party
    {
        public string indvOrOrg { get; set; }
        public string partyCode { get; set; }
        public string initial { get; set; }
        public string firstName { get; set; }
        public string middleName { get; set; }
        public string lastName { get; set; }
        public string otherName { get; set; }
        public string businessName { get; set; }
        public string dateofBirth { get; set; }
        public string citizenshipId { get; set; }
        public string sex { get; set; }
        public string nationality { get; set; }
        public string occupation { get; set; }
        public string parentPartyCode { get; set; }
        public string effectiveDate { get; set; }
        public string company { get; set; }
        public List<ContactDetails> contactDetails { get; set; }
        /// <summary>
        /// Extra party details come as plain strings.
        /// </summary>
        public List<string> partyDetails { get; set; }
    }

    /// <summary>
    /// Links a party to the claim by role. The mapper looks for the role "POLICY-HOL".
    /// </summary>
    public class Relations
    {
        public string role { get; set; }
        public Party party { get; set; }
        public List<RelationAttribute> relationAttribute { get; set; }
    }

    public class RelationAttribute
    {
        public string name { get; set; }
        public string value { get; set; }
    }

    public class Notes
    {
        public List<NoteProperty> noteproperty { get; set; }
    }

    public class NoteProperty
    {
        public string name { get; set; }
        public string value { get; set; }
    }

    public class Documents
    {
        public List<Document> document { get; set; }
    }

    public class Document
    {
        public string name { get; set; }
        public string value { get; set; }
    }

    /// <summary>
    /// The claim itself. Only a few fields are named properties; the rest come through
    /// claimdetailAttribute by name.
    /// </summary>
    public class ClaimDetail
    {
        public string claimNumber { get; set; }
        public string status { get; set; }
        public string pol_policy_number { get; set; }
        public string claimIntimationDate { get; set; }
        public string renewalFlag { get; set; }
        public string cancellationDate { get; set; }
        public string reopenIndicator { get; set; }
        /// <summary>
        /// Checked first for the claim amount. When it is null or empty the mapper falls back to
        /// cover "Expected Amount" values.
        /// </summary>
        public string TotalClaimedAmount { get; set; }
        public List<ClaimdetailAttribute> claimdetailAttribute { get; set; }
        public List<ListOfCovers> listOfCovers { get; set; }
        public List<ClaimPayment> claimPayment { get; set; }
        public List<Notes> notes { get; set; }
        public List<Documents> documents { get; set; }
        public List<Requirements> requirements { get; set; }
        public List<claimFollowUp> claimFollowUp { get; set; }
        public List<Relations> relations { get; set; }
    }

    /// <summary>
    /// Status block of the payload. The mapper treats only the exact string "200" in responseCode
    /// as success.
    /// </summary>
    public class Response
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public string messages { get; set; }
    }

    public class getClaimRes
    {
        public ClaimDetail claimDetail { get; set; }
        public Response response { get; set; }
    }
}
