/*
 * Holds the result of turning get-claim replies into a claim history. ClaimHistoryRes keeps two
 * lists that the mapper appends to in call order: a status entry with code and message, and a flat
 * claim record. The record type response1 carries every claim field as text, with its requirements
 * as a list of RequirementsArr items. The example prints a filled ClaimHistoryRes as indented
 * JSON.
 */
using System.Collections.Generic;

namespace PELLARO_HealthCoreConnectorLib
{
}

namespace PELLARO_GetClaimToClaimHIsResLib
{
    /// <summary>
    /// Filled by getclaimToClaimHistoryMap: one ResponseObj and one response1 for each mapped claim.
    /// </summary>
    public class ClaimHistoryRes
    {
        /// <summary>
        /// Both lists start empty, so a new history can be passed straight to the mapper. Two calls
        /// on one history, as in the tests, leave two entries in each list in call order.
        /// </summary>
        public List<ResponseObj> ResponseObj { get; set; } = new List<ResponseObj>();
        public List<response1> Response { get; set; } = new List<response1>();
    }

    public class ResponseObj
    {
        /// <summary>
        /// Code and Message take the reply's responseCode and responseMessage as text, for example
        /// "404" and "Claim not found".
        /// </summary>
        public string Code { get; set; }
        public string Message { get; set; }
    }

    public class RequirementsArr
    {
        /// <summary>
        /// Each item is one requirement of the claim, for example detail "Discharge summary" with
        /// status "NR".
        /// </summary>
        public string requirementDetail { get; set; }
        public string raisedDate { get; set; }
        public string requirementStatus { get; set; }
    }

    public class response1
    {
        /// <summary>
        /// This list has no initializer, so it stays null on a new record unless the mapper fills
        /// it.
        /// </summary>
        public List<RequirementsArr> requirementsArrs { get; set; }
        /// <summary>
        /// Amounts and dates are kept as text, for example Claim_Amount "85000" and dates such as
        /// "05/03/2026". A reply whose code is not 200 leaves the fields as "" rather than null.
        /// </summary>
        public string Approved_Amount { get; set; }
        public string Approved_Date { get; set; }
        public string ClaimType { get; set; }
        public string Claim_Amount { get; set; }
        public string Claim_Number { get; set; }
        public string Claiment_Name { get; set; }
        /// <summary>
        /// When a party code is given to the mapper it lands here, for example "P9999"; with null
        /// the code comes from the claim, "P1001" for CLM1001.
        /// </summary>
        public string Client_Code { get; set; }
        public string Client_Name { get; set; }
        public string Date_Of_Admission { get; set; }
        public string Date_Of_Discharge { get; set; }
        public string Diagnosis { get; set; }
        public string DocName { get; set; }
        public string Document_Flag { get; set; }
        public string Hospital { get; set; }
        public string Hospital_Address { get; set; }
        public string Hospital_City { get; set; }
        public string Hospital_Name { get; set; }
        public string ICD_Code { get; set; }
        public string Intermediary_Code { get; set; }
        public string Intimation_Date { get; set; }
        public string Patient_Name { get; set; }
        public string Policy_End_Date { get; set; }
        public string Policy_Start_Date { get; set; }
        public string Policy_Type { get; set; }
        public string Product { get; set; }
        public string Recommend_Date { get; set; }
        public string Scheme { get; set; }
        public string Status { get; set; }
        public string SubStatus { get; set; }
        /// <summary>
        /// Holds a date with a time, such as "15/03/2026 08:30:00", and is "" when the claim's only
        /// follow-ups were made by the batch user.
        /// </summary>
        public string followUpDate { get; set; }
        public string healthId { get; set; }
        public string isChildClaim { get; set; }
        public string mnyDeduction { get; set; }
        public string paidAmount { get; set; }
        public string procedures { get; set; }
        public string totalSIUtilised { get; set; }
        public string treatmentType { get; set; }
        public string vchPolicyNumber { get; set; }
        public string vchPriority { get; set; }
        public string vchRemarks { get; set; }
    }
}
