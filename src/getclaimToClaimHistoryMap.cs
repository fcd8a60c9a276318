/*
 * Turns one getClaim JSON payload into a claim history row. It deserializes the text into
 * getClaimRes, then appends one ResponseObj, holding the code and message, and one response1 row
 * to the caller's ClaimHistoryRes. On code "200" the row is built from named claim attributes,
 * cover "Expected Amount" values, the policy holder relation, open requirements and the latest
 * non-batch follow-up. On any other code every text field is set to "". The caller must create
 * both lists on responseclaimhis first. Nothing is caught, so bad JSON, missing sections or
 * unparsable follow-up times throw out of the call.
 */
using PELLARO_HealthCoreConnectorLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Web;
using PELLARO_GetClaimToClaimHIsResLib;
using System.Security.Cryptography.X509Certificates;

namespace DorriRix
{
    /// <summary>
    /// Holds no fields, so calls share no state.
    /// </summary>
    public class getclaimToClaimHistoryMap
    {

        /// <summary>
        /// Returns true on every normal return; failures come out as exceptions. The i and count
        /// parameters are not read. A non-null partyCode replaces the client code found in the
        /// payload.
        /// </summary>
        public bool mapGetClaimtoClaimHisres(string getClaimJson, int i, int count, ref ClaimHistoryRes responseclaimhis, string partyCode)
        {
            getClaimRes getclaimresponse;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // Raises the serializer's default length cap, which would otherwise throw on large
            // claim payloads.
            serializer.MaxJsonLength = Int32.MaxValue;
            getclaimresponse = serializer.Deserialize<getClaimRes>(getClaimJson);
            ResponseObj responseObj = new ResponseObj();
            responseObj.Message = getclaimresponse.response.responseMessage;
            // Calling ToString on a null responseCode throws, so a payload without a code fails
            // here.
            responseObj.Code = getclaimresponse.response.responseCode.ToString();
            // Added before the success check, so on a normal return the ResponseObj and Response
            // lists each grow by one entry per call.
            responseclaimhis.ResponseObj.Add(responseObj);
            response1 resclaimobj = new response1();
            string claimDate = string.Empty;
            // The match is exact: "201" or " 200" take the blank-row branch.
            if (responseObj.Code == "200")
            {
                


                resclaimobj.Intermediary_Code = "";
                // Status and SubStatus both take the single status value from the payload.
                resclaimobj.Status = getclaimresponse.claimDetail.status;
              
                resclaimobj.SubStatus = getclaimresponse.claimDetail.status;
                resclaimobj.Claim_Number = getclaimresponse.claimDetail.claimNumber;
                // The claim amount comes from TotalClaimedAmount if set. Otherwise it is the last
                // "Expected Amount" over all covers, in order. Example: covers giving "5000" then
                // "" leave Claim_Amount as "". If no cover has that name, Claim_Amount stays
                // unset. A "Total Claimed Amount" attribute further down can still overwrite it.
                if(getclaimresponse.claimDetail.TotalClaimedAmount == "" || getclaimresponse.claimDetail.TotalClaimedAmount == null)
                {
                    // A payload with no listOfCovers or coverSetAttribute list throws here.
                    foreach (ListOfCovers listOfCovers in getclaimresponse.claimDetail.listOfCovers)
                    {
                        foreach (CoverSetAttribute coverSetAttribute in listOfCovers.coverSetAttribute)
                        {
                            if (coverSetAttribute.name == "Expected Amount")
                            {
                                if (coverSetAttribute.value != null && coverSetAttribute.value != "")
                                {
                                    resclaimobj.Claim_Amount = coverSetAttribute.value;
                                }
                            else if (coverSetAttribute.value == null || coverSetAttribute.value == "")
                            {
                                resclaimobj.Claim_Amount = "";
                            }
                            }
                        }
                    }
                }
                else
                {
                    resclaimobj.Claim_Amount = getclaimresponse.claimDetail.TotalClaimedAmount;
                }
                
                // The outer loop runs the inner pass once per attribute, and at least once; each
                // pass assigns the same values, so the result is as for one pass, but the cost is
                // quadratic in the attribute count.
                for (int j = 0; j == 0 || getclaimresponse.claimDetail.claimdetailAttribute.Count > j; j++)
                {
                    // Each attribute is matched by exact, case-sensitive name. Names not tested
                    // below are ignored. When a name repeats, the later entry overwrites the
                    // earlier one.
                    foreach (ClaimdetailAttribute claimAttribute in getclaimresponse.claimDetail.claimdetailAttribute)
                    {
                        // The policy number on the row comes from this attribute, not from the
                        // pol_policy_number property.
                        if (claimAttribute.name == "Document Number")
                        {
                            if (claimAttribute.value != null && claimAttribute.value != "")
                            {
                                resclaimobj.vchPolicyNumber = claimAttribute.value;
                            }
                            else if (claimAttribute.value == null || claimAttribute.value == "")
                            {
                                resclaimobj.vchPolicyNumber = "";
                            }
                        }

                        // This field and the next four are written only for a non-empty value. An
                        // empty value leaves what was set before, or nothing, unlike most fields
                        // below, which reset to "".
                        if (claimAttribute.name == "exhaustedValue")
                        {
                            if (claimAttribute.value != null && claimAttribute.value != "")
                            {
                                resclaimobj.totalSIUtilised = claimAttribute.value;
                            }
                        }

                        if(claimAttribute.name == "Health Card Number")
                        {
                            if(claimAttribute.value != null && claimAttribute.value != "")
                            {
                                resclaimobj.healthId = claimAttribute.value;
                            }
                        }

                        if(claimAttribute.name == "PCS Code")
                        {
                            if(claimAttribute.value != null && claimAttribute.value != "")
                            {
                                resclaimobj.procedures = claimAttribute.value;
                            }
                        }

                        if (claimAttribute.name == "ICD Details")
                        {
                            // The last "ICD Code" across all multiset records wins, copied as is
                            // even when empty. A null multisetAttribute list throws.
                            foreach (MultisetAttribute attribute in claimAttribute.multisetAttribute)
                            {
                                foreach(Attributes attributes in attribute.attributes)
                                {
                                    if(attributes.name == "ICD Code")
                                    {
                                        resclaimobj.ICD_Code = attributes.value;
                                    }
                                }
                            }
                        }

                        if(claimAttribute.name == "Proposed Line of Treatment")
                        {
                            if(claimAttribute.value != null && claimAttribute.value != "")
                            {
                                resclaimobj.treatmentType = claimAttribute.value;
                            }
                        }

                        // The paid amount comes from the final payable figure, kept apart from
                        // Approved_Amount.
                        if (claimAttribute.name == "Total Final Payable Amount")
                        {
                            if(claimAttribute.value != null && claimAttribute.value != "")
                            {
                                resclaimobj.paidAmount = claimAttribute.value;
                            }
                        }

                        // From here on, most fields follow one rule: a non-empty value is copied,
                        // and an empty or missing one sets "".
                        if(claimAttribute.name == "Priority")
                        {
                            if (claimAttribute.value != null && claimAttribute.value != "")
                            {
                                resclaimobj.vchPriority = claimAttribute.value;
                            }
                            else if (claimAttribute.value == null || claimAttribute.value == "")
                            {
                                resclaimobj.vchPriority = string.Empty;
                            }
                        }
                        if (claimAttribute.name == "Deduction amount")
                        {
                            if (claimAttribute.value != null && claimAttribute.value != "")
                            {
                                resclaimobj.mnyDeduction = claimAttribute.value;
                            }
                            else if (claimAttribute.value == null || claimAttribute.value == "")
                            {
                                resclaimobj.mnyDeduction = "";
                            }
                        }
                        if (claimAttribute.name == "Remarks")
                        {
                            if (claimAttribute.value != null && claimAttribute.value != "")
                            {
                                resclaimobj.vchRemarks = claimAttribute.value;
                            }
                            else if (claimAttribute.value == null || claimAttribute.value == "")
                            {
                                resclaimobj.vchRemarks = "";
                            }
                        }
                        if (claimAttribute.name == "Policy Start Date")
                        {
                            if (claimAttribute.value != null && claimAttribute.value != "")
                            {
                                resclaimobj.Policy_Start_Date = claimAttribute.value;
                            }
                            else if (claimAttribute.value == null || claimAttribute.value == "")
                            {
                                resclaimobj.Policy_Start_Date = "";
                            }
                        }
                        if (claimAttribute.name == "Policy Expiry Date")
                        {
                            if (claimAttribute.value != null && claimAttribute.value != "")
                            {
                                resclaimobj.Policy_End_Date = claimAttribute.value;
                            }
                            else if (claimAttribute.value == null || claimAttribute.value == "")
                            {
                                resclaimobj.Policy_End_Date = "";
                            }
                        }
                        if (claimAttribute.name == "Patient Name")
                        {
                            // One attribute fills both the claimant and patient fields.
                            if (claimAttribute.value != null && claimAttribute.value != "")
                            {
                                resclaimobj.Claiment_Name = claimAttribute.value;
                                resclaimobj.Patient_Name = claimAttribute.value;
                            }
                            else if (claimAttribute.value == null || claimAttribute.value == "")
                            {
                                resclaimobj.Claiment_Name = "";
                                resclaimobj.Patient_Name = "";
                            }
                        }
                        // A missing value gives "". claimDate feeds the reimbursement intimation
                        // date further down.
                        if (claimAttribute.name == "Date of Admission")
                        {
                            resclaimobj.Date_Of_Admission = claimAttribute.value ?? "";
                            claimDate = claimAttribute.value ?? "";
                        }
                        if (claimAttribute.name == "Date of Discharge")
                        {
                            if (claimAttribute.value != null && claimAttribute.value != "")
                            {
                                resclaimobj.Date_Of_Discharge = claimAttribute.value;
                            }
                            else if (claimAttribute.value == null || claimAttribute.value == "")
                            {
                                resclaimobj.Date_Of_Discharge = "";
                            }
                        }
                        if (claimAttribute.name == "Policy Holder Name")
                        {
                            if (claimAttribute.value != null && claimAttribute.value != "")
                            {
                                resclaimobj.Client_Name = claimAttribute.value;
                            }
                            else if (claimAttribute.value == null || claimAttribute.value == "")
                            {
                                resclaimobj.Client_Name = "";
                            }
                        }
                        // Overrides the amount found before the loop. When this attribute is
                        // empty, the same last-wins scan of cover "Expected Amount" values runs
                        // again.
                        if (claimAttribute.name == "Total Claimed Amount")
                        {
                            if (claimAttribute.value == "" || claimAttribute.value == null)
                            {
                                foreach (ListOfCovers listOfCovers in getclaimresponse.claimDetail.listOfCovers)
                                {
                                    foreach(CoverSetAttribute coverSetAttribute in listOfCovers.coverSetAttribute)
                                    {
                                        if(coverSetAttribute.name == "Expected Amount")
                                        {
                                            if (coverSetAttribute.value != null && coverSetAttribute.value != "")
                                            {
                                                resclaimobj.Claim_Amount = coverSetAttribute.value;
                                            }
                                            else if (coverSetAttribute.value == null || coverSetAttribute.value == "")
                                            {
                                                resclaimobj.Claim_Amount = "";
                                            }
                                        }
                                    }
                                }                                
                            }
                            else
                            {
                                resclaimobj.Claim_Amount = claimAttribute.value;
                            }
                        }
                        // The name is matched with an underscore, unlike the other hospital
                        // attributes. The value fills both Hospital_Name and Hospital.
                        if (claimAttribute.name == "Hospital_Name")
                        {
                            if (claimAttribute.value != null && claimAttribute.value != "")
                            {
                                resclaimobj.Hospital_Name = claimAttribute.value;
                                resclaimobj.Hospital = claimAttribute.value;
                            }
                            else if (claimAttribute.value == null || claimAttribute.value == "")
                            {
                                resclaimobj.Hospital_Name = "";
                                resclaimobj.Hospital = "";
                            }
                        }
                        if (claimAttribute.name == "Hospital Address")
                        {
                            if (claimAttribute.value != null && claimAttribute.value != "")
                            {
                                resclaimobj.Hospital_Address = claimAttribute.value;
                            }
                            else if (claimAttribute.value == null || claimAttribute.value == "")
                            {
                                resclaimobj.Hospital_Address = "";
                            }
                        }
                        if (claimAttribute.name == "Hospital City")
                        {
                            if (claimAttribute.value != null && claimAttribute.value != "")
                            {
                                resclaimobj.Hospital_City = claimAttribute.value;
                            }
                            else if (claimAttribute.value == null || claimAttribute.value == "")
                            {
                                resclaimobj.Hospital_City = "";
                            }
                        }
                        if (claimAttribute.name == "Product Name")
                        {
                            if (claimAttribute.value != null && claimAttribute.value != "")
                            {
                                resclaimobj.Product = claimAttribute.value;
                            }
                            else if (claimAttribute.value == null || claimAttribute.value == "")
                            {
                                resclaimobj.Product = "";
                            }
                        }
                        if (claimAttribute.name == "Plan Name")
                        {
                            if (claimAttribute.value != null && claimAttribute.value != "")
                            {
                                resclaimobj.Policy_Type = claimAttribute.value;
                            }
                            else if (claimAttribute.value == null || claimAttribute.value == "")
                            {
                                resclaimobj.Policy_Type = "";
                            }
                        }
                        if (claimAttribute.name == "Type of Claim")
                        {
                            // Only "CA" and "RI" are mapped; any other code leaves ClaimType and
                            // Intimation_Date unset. For "CA" the whole attribute list is scanned,
                            // so "Probable DOA" is found wherever it sits, and the last one wins.
                            if(claimAttribute.value == "CA")
                            {
                                resclaimobj.ClaimType = "Cashless";
                                foreach (ClaimdetailAttribute otherAttribute in getclaimresponse.claimDetail.claimdetailAttribute)
                                {
                                    if(otherAttribute.name == "Probable DOA")
                                    {
                                        resclaimobj.Intimation_Date = otherAttribute.value;
                                    }
                                }
                            }
                            if (claimAttribute.value == "RI")
                            {
                                resclaimobj.ClaimType = "Reimbursement";
                                // Uses claimDate as gathered so far. It is not reset between
                                // passes of the outer j loop, so from the second pass on it holds
                                // the admission date even when "Type of Claim" comes before "Date
                                // of Admission". With only one attribute there is a single pass,
                                // and the value is whatever was seen earlier in that pass.
                                resclaimobj.Intimation_Date = claimDate;
                            }
                        }
                        if (claimAttribute.name == "Provisional Diagnosis")
                        {
                            if (claimAttribute.value != null && claimAttribute.value != "")
                            {
                                resclaimobj.Diagnosis = claimAttribute.value;
                            }
                            else if (claimAttribute.value == null || claimAttribute.value == "")
                            {
                                resclaimobj.Diagnosis = "";
                            }
                        }

                        
                        // Unlike the pattern above, any value that is not a non-empty string goes
                        // to the else branch and sets "".
                        if (claimAttribute.name == "Total Approved Amount")
                        {
                            if (claimAttribute.value != null && claimAttribute.value != "")
                            {
                                resclaimobj.Approved_Amount = claimAttribute.value;
                            }
                            else
                            {
                                resclaimobj.Approved_Amount = "";
                            }
                        }
                       
                    }                   

                    // This block and everything after it sit inside the outer j loop, so they run
                    // once per attribute, and once when there is none. A caller-supplied partyCode
                    // takes precedence over the policy holder code in the payload.
                    if (partyCode != null)
                    {
                        // Only null falls back to the payload. An empty string passed in still
                        // counts as supplied and sets Client_Code to "".
                        resclaimobj.Client_Code = partyCode;
                    }
                    else
                    {
                        // If several relations have the role "POLICY-HOL", the last one wins. With
                        // none, Client_Code stays unset.
                        foreach (Relations relation in getclaimresponse.claimDetail.relations)
                        {
                            if (relation.role == "POLICY-HOL")
                            {
                                if (relation.party.partyCode != null && relation.party.partyCode != "")
                                {
                                    resclaimobj.Client_Code = relation.party.partyCode;
                                }
                                else if (relation.party.partyCode == null || relation.party.partyCode == "")
                                {
                                    resclaimobj.Client_Code = "";
                                }
                            }
                        }
                    }




                    // These fields never come from the payload. They are fixed for every
                    // successful row.
                    resclaimobj.Scheme = "";
                    resclaimobj.Recommend_Date = "";
                    resclaimobj.Approved_Date = "";
                    resclaimobj.Document_Flag = "";
                    // A fixed, comma-separated list of document names, the same for every claim.
                    resclaimobj.DocName = "Claim form- duly filled & signed*,Consultations,Discharge summary*,Investigation reports*,Hospital bills*,Pharmacy bills,Indoor case papers & daily Doctors notes,NEFT/Cancelled cheque/bank passbook*,Other,KYC  (This option in case claim amount is equal or more than 1 Lakh)";
                    resclaimobj.isChildClaim = "";

                    List<string> followUpTimes = new List<string>();
                    foreach (claimFollowUp followUp in getclaimresponse.claimDetail.claimFollowUp)
                    {
                        // The comparison is exact and case-sensitive. A follow-up with a null
                        // createdBy throws here.
                        if (!followUp.createdBy.Equals("BATCHUSER"))
                        {
                            followUpTimes.Add(followUp.followUpTime.ToString());
                        }
                    }
                    // Requirement rows from every requirements block are joined into one list
                    // before they are read.
                    List<RequirementsArr> requirementsArrs = new List<RequirementsArr>();
                    List<Requirements> requirementBlocks = getclaimresponse.claimDetail.requirements;
                    List<Row> rowData = new List<Row>();
                    foreach (Requirements requirements in requirementBlocks)
                    {
                        foreach (Row row in requirements.rows)
                        {
                            rowData.Add(row);
                        }
                    }
                    // A row with no columns, or whose last column has no childRows, holds no
                    // requirement and is skipped.
                    foreach (Row requirementRow in rowData)
                    {
                        List<Column> columns = requirementRow.columns;
                        // The last column holds the requirement lines, as nested child rows.
                        if (columns == null || columns.Count == 0)
                            continue;

                         /*Child Column */

                        List<ChildRow> childRows = columns[columns.Count - 1].childRows;
                        if (childRows == null || childRows.Count == 0)
                            continue;
                        // Only the last child row of that column is read; earlier child rows are
                        // ignored.
                        List<ChildRow> lastChildRows = new List<ChildRow>();
                        lastChildRows.Add(childRows[childRows.Count - 1]);
                        foreach (ChildRow childrow in lastChildRows)
                        {
                            foreach (Row requirementLine in childrow.rows)
                            {
                                // A line without a columns list throws in the loop below.
                                List<Column> lineColumns = requirementLine.columns;
                                RequirementsArr requirement = new RequirementsArr();
                                bool isReqDetail = false;
                                bool isReqReceivedDate = false;
                                bool isReqStatus = false;
                                // Each line is checked for the three columns it needs. When a
                                // column name repeats, the later one decides.
                                foreach (Column column in lineColumns)
                                {
                                    if (column.name == "Type of Requirement")
                                    {
                                        requirement.requirementDetail = column.value;
                                        isReqDetail = true;
                                    }
                                    if (column.name == "Received Date")
                                    {
                                        requirement.raisedDate = column.value;
                                        isReqReceivedDate = true;
                                    }
                                    // Only status "NR" keeps the line. Example: "NR" then a second
                                    // status column "CL" clears the flag, so the line is dropped,
                                    // even though requirementStatus still holds "NR".
                                    if (column.name == "Requirement Status")
                                    {
                                        if (column.value == "NR")
                                        {
                                            requirement.requirementStatus = column.value;
                                            isReqStatus = true;
                                        }
                                        else
                                        {
                                            isReqStatus = false;
                                        }
                                    }
                                }
                                // A line is kept only when it has a requirement type, a "Received
                                // Date" column, and "NR" as the last status seen. Example: type
                                // plus "NR" but no received-date column gives no entry.
                                if (isReqDetail)
                                {
                                    if (isReqStatus)
                                    {
                                        if (isReqReceivedDate)
                                        {
                                            requirementsArrs.Add(requirement);
                                        }
                                    }
                                }

                            }
                        }
                    }
                    // Set even when empty, so a successful row always carries a list, not null.
                    resclaimobj.requirementsArrs = requirementsArrs;
                    // Every kept time must match the pattern exactly; one bad entry throws a
                    // FormatException and stops the whole mapping.
                    List<DateTime> dates = followUpTimes.Select(s => DateTime.ParseExact(s, "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture)).ToList();
                    // With no follow-up other than the batch user's, followUpDate is "".
                    if (dates.Count > 0)
                    {
                        // The latest time is written back in the same pattern it was parsed with,
                        // so the text has the same form as the input.
                        resclaimobj.followUpDate = dates.Max().ToString("dd/MM/yyyy HH:mm:ss");
                    }
                    else
                    {
                        resclaimobj.followUpDate = "";
                    }
                }
            }
            else
            {
                // Clears the text fields for a failed code. totalSIUtilised, healthId, procedures,
                // ICD_Code, treatmentType, paidAmount and requirementsArrs are not touched here.
                resclaimobj.Intermediary_Code = String.Empty;
                resclaimobj.Policy_Type = String.Empty;
                resclaimobj.vchPolicyNumber = String.Empty;
                resclaimobj.Policy_Start_Date = String.Empty;
                resclaimobj.Policy_End_Date = String.Empty;
                resclaimobj.Status = String.Empty;
                resclaimobj.Claiment_Name = String.Empty;
                resclaimobj.Intimation_Date = String.Empty;
                resclaimobj.Client_Code = String.Empty;
                resclaimobj.Client_Name = String.Empty;
                resclaimobj.Product = String.Empty;
                resclaimobj.Scheme = String.Empty;
                resclaimobj.Claim_Number = String.Empty;
                resclaimobj.SubStatus = String.Empty;
                resclaimobj.Recommend_Date = String.Empty;
                resclaimobj.Approved_Date = String.Empty;
                resclaimobj.Patient_Name = String.Empty;
                resclaimobj.vchPriority = String.Empty;
                resclaimobj.Hospital_Name = String.Empty;
                resclaimobj.Date_Of_Admission = String.Empty;
                resclaimobj.Date_Of_Discharge = String.Empty;
                resclaimobj.Claim_Amount = String.Empty;
                resclaimobj.Approved_Amount = String.Empty;
                resclaimobj.mnyDeduction = String.Empty;
                resclaimobj.vchRemarks = String.Empty;
                resclaimobj.Hospital = String.Empty;
                resclaimobj.Hospital_Address = String.Empty;
                resclaimobj.Hospital_City = String.Empty;
                resclaimobj.Diagnosis = String.Empty;
                resclaimobj.ClaimType = String.Empty;
                resclaimobj.Document_Flag = String.Empty;
                resclaimobj.DocName = String.Empty;
                resclaimobj.isChildClaim = String.Empty;
                resclaimobj.followUpDate = String.Empty;

            }
            // Runs for both branches, so a failed code still adds a row, with blank fields, in
            // step with its ResponseObj.
            responseclaimhis.Response.Add(resclaimobj);
            return true;
        }
    }
}
