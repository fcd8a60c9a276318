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
    /// Turns one get-claim JSON body into a response1 entry and a status entry on a
    /// ClaimHistoryRes.
    /// </summary>
    public class getclaimToClaimHistoryMap
    {

        /// <summary>
        /// Parameters i and count are not used here. Each call appends exactly one ResponseObj and
        /// one response1, so calls made in a loop keep the two lists aligned.
        /// </summary>
        public bool mapGetClaimtoClaimHisres(string getresponse1, int i, int count, ref ClaimHistoryRes responseclaimhis, string partyCode)
        {
            getClaimRes getclaimresponse;
            JavaScriptSerializer sr = new JavaScriptSerializer();
            // Raises the serializer's default length limit so large claim bodies do not throw.
            sr.MaxJsonLength = Int32.MaxValue;
            getclaimresponse = sr.Deserialize<getClaimRes>(getresponse1);
            ResponseObj resobj2 = new ResponseObj();
            resobj2.Message = getclaimresponse.response.responseMessage;
            // Throws if the response block or responseCode is missing, and is not caught here.
            resobj2.Code = getclaimresponse.response.responseCode.ToString();
            responseclaimhis.ResponseObj.Add(resobj2);
            response1 resclaimobj = new response1();
            string claimDate = string.Empty;
            // Any code other than "200" produces a record with every field set to empty.
            if (resobj2.Code == "200")
            {
                


                resclaimobj.Intermediary_Code = "";
                resclaimobj.Status = getclaimresponse.claimDetail.status;
              
                // SubStatus repeats Status because the payload carries no separate sub-status.
                resclaimobj.SubStatus = getclaimresponse.claimDetail.status;
                resclaimobj.Claim_Number = getclaimresponse.claimDetail.claimNumber;
                // With no top-level total, the last non-empty "Expected Amount" across all covers
                // wins; an empty value found later resets the amount to "".
                if(getclaimresponse.claimDetail.TotalClaimedAmount == "" || getclaimresponse.claimDetail.TotalClaimedAmount == null)
                {
                    foreach (ListOfCovers listOfCovers in getclaimresponse.claimDetail.listOfCovers)
                    {
                        foreach (CoverSetAttribute coverSetAttribute in listOfCovers.coverSetAttribute)
                        {
                            if (coverSetAttribute.name == "Expected Amount")
                            {
                                if (coverSetAttribute.value != null && coverSetAttribute.value != "")
                                {
                                    resclaimobj.Claim_Amount = coverSetAttribute.value.ToString();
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
                    resclaimobj.Claim_Amount = getclaimresponse.claimDetail.TotalClaimedAmount.ToString();
                }
                
                // The outer loop runs the inner pass once per attribute, and at least once; each
                // pass assigns the same values, so the result is as for one pass, but the cost is
                // quadratic in the attribute count.
                for (int j = 0; j == 0 || getclaimresponse.claimDetail.claimdetailAttribute.Count > j; j++)
                {
                    foreach (ClaimdetailAttribute ss in getclaimresponse.claimDetail.claimdetailAttribute)
                    {
                        if (ss.name == "Document Number")
                        {
                            if (ss.value != null && ss.value != "")
                            {
                                resclaimobj.vchPolicyNumber = ss.value.ToString();
                            }
                            else if (ss.value == null || ss.value == "")
                            {
                                resclaimobj.vchPolicyNumber = "";
                            }
                        }

                        // Fields without an else branch keep their previous value (null on a new
                        // object) when the value is empty.
                        if (ss.name == "exhaustedValue")
                        {
                            if (ss.value != null && ss.value != "")
                            {
                                resclaimobj.totalSIUtilised = ss.value.ToString();
                            }
                        }

                        if(ss.name == "Health Card Number")
                        {
                            if(ss.value != null && ss.value != "")
                            {
                                resclaimobj.healthId = ss.value.ToString();
                            }
                        }

                        if(ss.name == "PCS Code")
                        {
                            if(ss.value != null && ss.value != "")
                            {
                                resclaimobj.procedures = ss.value.ToString();
                            }
                        }

                        if (ss.name == "ICD Details")
                        {
                            // When several ICD entries exist, the last "ICD Code" seen is kept.
                            foreach (MultisetAttribute attribute in ss.multisetAttribute)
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

                        if(ss.name == "Proposed Line of Treatment")
                        {
                            if(ss.value != null && ss.value != "")
                            {
                                resclaimobj.treatmentType = ss.value.ToString();
                            }
                        }

                        if (ss.name == "Total Final Payable Amount")
                        {
                            if(ss.value != null && ss.value != "")
                            {
                                resclaimobj.paidAmount = ss.value.ToString();
                            }
                        }

                        if(ss.name == "Priority")
                        {
                            if (ss.value != null && ss.value != "")
                            {
                                resclaimobj.vchPriority = ss.value.ToString();
                            }
                            else if (ss.value == null || ss.value == "")
                            {
                                resclaimobj.vchPriority = string.Empty;
                            }
                        }
                        if (ss.name == "Deduction amount")
                        {
                            if (ss.value != null && ss.value != "")
                            {
                                resclaimobj.mnyDeduction = ss.value.ToString();
                            }
                            else if (ss.value == null || ss.value == "")
                            {
                                resclaimobj.mnyDeduction = "";
                            }
                        }
                        if (ss.name == "Remarks")
                        {
                            if (ss.value != null && ss.value != "")
                            {
                                resclaimobj.vchRemarks = ss.value.ToString();
                            }
                            else if (ss.value == null || ss.value == "")
                            {
                                resclaimobj.vchRemarks = "";
                            }
                        }
                        if (ss.name == "Policy Start Date")
                        {
                            if (ss.value != null && ss.value != "")
                            {
                                resclaimobj.Policy_Start_Date = ss.value.ToString();
                            }
                            else if (ss.value == null || ss.value == "")
                            {
                                resclaimobj.Policy_Start_Date = "";
                            }
                        }
                        if (ss.name == "Policy Expiry Date")
                        {
                            if (ss.value != null && ss.value != "")
                            {
                                resclaimobj.Policy_End_Date = ss.value.ToString();
                            }
                            else if (ss.value == null || ss.value == "")
                            {
                                resclaimobj.Policy_End_Date = "";
                            }
                        }
                        if (ss.name == "Patient Name")
                        {
                            if (ss.value != null && ss.value != "")
                            {
                                resclaimobj.Claiment_Name = ss.value.ToString();
                                resclaimobj.Patient_Name = ss.value.ToString();
                            }
                            else if (ss.value == null || ss.value == "")
                            {
                                resclaimobj.Claiment_Name = "";
                                resclaimobj.Patient_Name = "";
                            }
                        }
                        // A missing value gives "". claimDate feeds the reimbursement intimation
                        // date further down.
                        if (ss.name == "Date of Admission")
                        {
                            resclaimobj.Date_Of_Admission = ss.value ?? "";
                            claimDate = ss.value ?? "";
                        }
                        if (ss.name == "Date of Discharge")
                        {
                            if (ss.value != null && ss.value != "")
                            {
                                resclaimobj.Date_Of_Discharge = ss.value.ToString();
                            }
                            else if (ss.value == null || ss.value == "")
                            {
                                resclaimobj.Date_Of_Discharge = "";
                            }
                        }
                        if (ss.name == "Policy Holder Name")
                        {
                            if (ss.value != null && ss.value != "")
                            {
                                resclaimobj.Client_Name = ss.value.ToString();
                            }
                            else if (ss.value == null || ss.value == "")
                            {
                                resclaimobj.Client_Name = "";
                            }
                        }
                        // This attribute overrides the Claim_Amount set earlier from
                        // TotalClaimedAmount, using the same cover fallback when it is empty.
                        if (ss.name == "Total Claimed Amount")
                        {
                            if (ss.value == "" || ss.value == null)
                            {
                                foreach (ListOfCovers listOfCovers in getclaimresponse.claimDetail.listOfCovers)
                                {
                                    foreach(CoverSetAttribute coverSetAttribute in listOfCovers.coverSetAttribute)
                                    {
                                        if(coverSetAttribute.name == "Expected Amount")
                                        {
                                            if (coverSetAttribute.value != null && coverSetAttribute.value != "")
                                            {
                                                resclaimobj.Claim_Amount = coverSetAttribute.value.ToString();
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
                                resclaimobj.Claim_Amount = ss.value.ToString();
                            }
                        }
                        if (ss.name == "Hospital_Name")
                        {
                            if (ss.value != null && ss.value != "")
                            {
                                resclaimobj.Hospital_Name = ss.value.ToString();
                                resclaimobj.Hospital = ss.value.ToString();
                            }
                            else if (ss.value == null || ss.value == "")
                            {
                                resclaimobj.Hospital_Name = "";
                                resclaimobj.Hospital = "";
                            }
                        }
                        if (ss.name == "Hospital Address")
                        {
                            if (ss.value != null && ss.value != "")
                            {
                                resclaimobj.Hospital_Address = ss.value.ToString();
                            }
                            else if (ss.value == null || ss.value == "")
                            {
                                resclaimobj.Hospital_Address = "";
                            }
                        }
                        if (ss.name == "Hospital City")
                        {
                            if (ss.value != null && ss.value != "")
                            {
                                resclaimobj.Hospital_City = ss.value.ToString();
                            }
                            else if (ss.value == null || ss.value == "")
                            {
                                resclaimobj.Hospital_City = "";
                            }
                        }
                        if (ss.name == "Product Name")
                        {
                            if (ss.value != null && ss.value != "")
                            {
                                resclaimobj.Product = ss.value.ToString();
                            }
                            else if (ss.value == null || ss.value == "")
                            {
                                resclaimobj.Product = "";
                            }
                        }
                        if (ss.name == "Plan Name")
                        {
                            if (ss.value != null && ss.value != "")
                            {
                                resclaimobj.Policy_Type = ss.value.ToString();
                            }
                            else if (ss.value == null || ss.value == "")
                            {
                                resclaimobj.Policy_Type = "";
                            }
                        }
                        // Only "CA" and "RI" are mapped; any other code leaves ClaimType unset.
                        if (ss.name == "Type of Claim")
                        {
                            if(ss.value == "CA")
                            {
                                resclaimobj.ClaimType = "Cashless";
                                // For cashless claims the intimation date is the last "Probable
                                // DOA" attribute.
                                foreach (ClaimdetailAttribute ss1 in getclaimresponse.claimDetail.claimdetailAttribute)
                                {
                                    if(ss1.name == "Probable DOA")
                                    {
                                        resclaimobj.Intimation_Date = ss1.value;
                                    }
                                }
                            }
                            // For reimbursement claims the intimation date is the admission date,
                            // but only if "Date of Admission" came before "Type of Claim" in the
                            // list; otherwise claimDate is still empty.
                            if (ss.value == "RI")
                            {
                                resclaimobj.ClaimType = "Reimbursement";
                                resclaimobj.Intimation_Date = claimDate.ToString();
                            }
                        }
                        if (ss.name == "Provisional Diagnosis")
                        {
                            if (ss.value != null && ss.value != "")
                            {
                                resclaimobj.Diagnosis = ss.value.ToString();
                            }
                            else if (ss.value == null || ss.value == "")
                            {
                                resclaimobj.Diagnosis = "";
                            }
                        }

                        
                        if (ss.name == "Total Approved Amount")
                        {
                            if (ss.value != null && ss.value != "")
                            {
                                resclaimobj.Approved_Amount = ss.value.ToString();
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
                        resclaimobj.Client_Code = partyCode;
                    }
                    else
                    {
                        foreach (Relations relation in getclaimresponse.claimDetail.relations)
                        {
                            if (relation.role == "POLICY-HOL")
                            {
                                if (relation.party.partyCode != null && relation.party.partyCode != "")
                                {
                                    resclaimobj.Client_Code = relation.party.partyCode.ToString();
                                }
                                else if (relation.party.partyCode == null || relation.party.partyCode == "")
                                {
                                    resclaimobj.Client_Code = "";
                                }
                            }
                        }
                    }




                    resclaimobj.Scheme = "";
                    resclaimobj.Recommend_Date = "";
                    resclaimobj.Approved_Date = "";
                    resclaimobj.Document_Flag = "";
                    // Fixed list of claim documents, sent as a single comma-separated string.
                    resclaimobj.DocName = "Claim form- duly filled & signed*,Consultations,Discharge summary*,Investigation reports*,Hospital bills*,Pharmacy bills,Indoor case papers & daily Doctors notes,NEFT/Cancelled cheque/bank passbook*,Other,KYC  (This option in case claim amount is equal or more than 1 Lakh)";
                    resclaimobj.isChildClaim = "";

                    List<string> ls = new List<string>();
                    // Follow-ups created by "BATCHUSER" do not count toward the latest follow-up
                    // date.
                    foreach (claimFollowUp claimTable in getclaimresponse.claimDetail.claimFollowUp)
                    {
                        if (!claimTable.createdBy.Equals("BATCHUSER"))
                        {
                            ls.Add(claimTable.followUpTime.ToString());
                        }
                    }
                    List<RequirementsArr> resultdone = new List<RequirementsArr>();
                    List<Requirements> reqlist = new List<Requirements>();
                    reqlist = getclaimresponse.claimDetail.requirements;
                    List<Row> rowData = new List<Row>();
                    List<Column> columnData = new List<Column>();
                    // All requirement rows from every Requirements block are flattened before the
                    // nested rows are read.
                    foreach (Requirements requirements in reqlist)
                    {
                        foreach (Row row in requirements.rows)
                        {
                            rowData.Add(row);
                        }
                    }
                    // A row with no columns, or whose last column has no childRows, holds no
                    // requirement and is skipped.
                    foreach (Row rows1 in rowData)
                    {
                        List<Column> childColumtn = rows1.columns;
                        if (childColumtn == null || childColumtn.Count == 0)
                            continue;

                         /*Child Column */

                        List<ChildRow> secondchildColumn = childColumtn[childColumtn.Count - 1].childRows;
                        if (secondchildColumn == null || secondchildColumn.Count == 0)
                            continue;
                        List<ChildRow> thirdchildColumn = new List<ChildRow>();
                        // Only the last child row group of each row is read.
                        thirdchildColumn.Add(secondchildColumn[secondchildColumn.Count - 1]);
                        foreach (ChildRow childrow in thirdchildColumn)
                        {
                            foreach (Row row1 in childrow.rows)
                            {
                                List<Column> columnRows = row1.columns;
                                RequirementsArr req1obj = new RequirementsArr();
                                bool isReqDetail = false;
                                bool isReqRecievedDate = false;
                                bool isReqStatus = false;
                                foreach (Column columnRow in columnRows)
                                {
                                    if (columnRow.name == "Type of Requirement")
                                    {
                                        req1obj.requirementDetail = columnRow.value;
                                        isReqDetail = true;
                                    }
                                    if (columnRow.name == "Received Date")
                                    {
                                        req1obj.raisedDate = columnRow.value;
                                        isReqRecievedDate = true;
                                    }
                                    if (columnRow.name == "Requirement Status")
                                    {
                                        // Only rows with status "NR" are kept; detail, status and
                                        // received date must all be present for the row to be
                                        // added.
                                        if (columnRow.value == "NR")
                                        {
                                            req1obj.requirementStatus = columnRow.value;
                                            isReqStatus = true;
                                        }
                                        else
                                        {
                                            isReqStatus = false;
                                        }
                                    }
                                }
                                if (isReqDetail)
                                {
                                    if (isReqStatus)
                                    {
                                        if (isReqRecievedDate)
                                        {
                                            resultdone.Add(req1obj);
                                        }
                                    }
                                }

                            }
                        }
                    }
                    resclaimobj.requirementsArrs = resultdone;
                    // Every follow-up time must match "dd/MM/yyyy HH:mm:ss" exactly, or ParseExact
                    // throws.
                    List<DateTime> dates = ls.Select(s => DateTime.ParseExact(s, "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture)).ToList();
                    // With no follow-up other than the batch user's, followUpDate is "".
                    if (dates.Count > 0)
                    {
                        DateTime MaxDate = dates.Max();
                        resclaimobj.followUpDate = MaxDate.ToString("dd/MM/yyyy HH:mm:ss");
                    }
                    else
                    {
                        resclaimobj.followUpDate = "";
                    }
                }
            }
            else
            {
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
            // Added on both branches, so every call contributes one record.
            responseclaimhis.Response.Add(resclaimobj);
            return true;
        }
    }
}
