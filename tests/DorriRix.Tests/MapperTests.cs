/*
 * Checks how getclaimToClaimHistoryMap turns get-claim bodies into response1 records. Bodies are
 * either taken from claims.json in the output folder and serialized again one claim at a time, or
 * written by hand. Map runs a single call as the only claim of a new history (index 0 of 1) and
 * returns its one record. The tests cover cashless and reimbursement claims, null and batch-only
 * fields, a reply whose code is not 200, and two calls appending to one history.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using DorriRix;
using PELLARO_GetClaimToClaimHIsResLib;
using Xunit;

namespace DorriRix.Tests
{
    public class MapperTests
    {
        static readonly JavaScriptSerializer serializer = new JavaScriptSerializer();

        // The get-claim body of one claim of stubs/ClaimService/claims.json.
        internal static string ClaimBody(string claimNumber)
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "claims.json");
            List<getClaimRes> claims = serializer.Deserialize<List<getClaimRes>>(File.ReadAllText(file));
            // Single fails the test if the claim number is missing from the file or appears twice.
            return serializer.Serialize(claims.Single(c => c.claimDetail.claimNumber == claimNumber));
        }

        static response1 Map(string body, string partyCode)
        {
            ClaimHistoryRes res = new ClaimHistoryRes();
            // The mapper reports success as a bool, and a body from the data file must map without
            // failure.
            Assert.True(new getclaimToClaimHistoryMap().mapGetClaimtoClaimHisres(body, 0, 1, ref res, partyCode));
            return res.Response.Single();
        }

        [Fact]
        public void CashlessClaimMapsAmountDatesCodesRequirementsAndFollowUp()
        {
            // With no party code, Client_Code is read from the claim itself, "P1001" here.
            response1 record = Map(ClaimBody("CLM1001"), null);

            Assert.Equal("CLM1001", record.Claim_Number);
            Assert.Equal("85000", record.Claim_Amount);
            Assert.Equal("Cashless", record.ClaimType);
            Assert.Equal("05/03/2026", record.Intimation_Date);
            Assert.Equal("K35.8", record.ICD_Code);
            Assert.Equal("P1001", record.Client_Code);
            RequirementsArr requirement = Assert.Single(record.requirementsArrs);
            Assert.Equal("Discharge summary", requirement.requirementDetail);
            Assert.Equal("NR", requirement.requirementStatus);
            Assert.Equal("15/03/2026 08:30:00", record.followUpDate);
        }

        [Fact]
        public void ReimbursementClaimTakesAdmissionDateExpectedAmountAndGivenParty()
        {
            response1 record = Map(ClaimBody("CLM1002"), "P9999");

            Assert.Equal("Reimbursement", record.ClaimType);
            // For a reimbursement claim the intimation date follows the admission date. The next
            // test confirms this by clearing the admission date, which empties both fields.
            Assert.Equal("12/05/2026", record.Intimation_Date);
            // The expected amount fills Claim_Amount, and the given party code "P9999" replaces
            // the claim's own code.
            Assert.Equal("42000", record.Claim_Amount);
            Assert.Equal("P9999", record.Client_Code);
        }

        [Fact]
        public void NullAdmissionDateAndOnlyBatchFollowUpsLeaveThoseFieldsEmpty()
        {
            getClaimRes claim = serializer.Deserialize<getClaimRes>(ClaimBody("CLM1002"));
            // Single requires the claim to have exactly one such attribute. Its value is set to
            // null rather than removed.
            claim.claimDetail.claimdetailAttribute.Single(a => a.name == "Date of Admission").value = null;
            // The claim must have exactly one follow-up. Marking it as made by "BATCHUSER" leaves
            // only batch follow-ups, which the mapper passes over.
            claim.claimDetail.claimFollowUp.Single().createdBy = "BATCHUSER";

            response1 record = Map(serializer.Serialize(claim), null);
            // Missing values come out as "" rather than null.
            Assert.Equal("", record.Date_Of_Admission);
            Assert.Equal("", record.Intimation_Date);
            Assert.Equal("", record.followUpDate);
        }

        [Fact]
        public void ResponseCodeOtherThan200GivesItsCodeAndAnEmptyRecord()
        {
            ClaimHistoryRes res = new ClaimHistoryRes();
            // The hand-written body has only a response block and no claimDetail. The return value
            // is not checked here, only what lands in the history.
            new getclaimToClaimHistoryMap().mapGetClaimtoClaimHisres(
                "{\"response\":{\"responseCode\":\"404\",\"responseMessage\":\"Claim not found\"}}", 0, 1, ref res, null);

            ResponseObj status = Assert.Single(res.ResponseObj);
            Assert.Equal("404", status.Code);
            Assert.Equal("Claim not found", status.Message);
            response1 record = Assert.Single(res.Response);
            Assert.Equal("", record.Claim_Number);
            Assert.Equal("", record.Status);
            Assert.Equal("", record.Claim_Amount);
            Assert.Equal("", record.followUpDate);
        }

        [Fact]
        public void CallsOnOneHistoryAppendInOrder()
        {
            ClaimHistoryRes res = new ClaimHistoryRes();
            getclaimToClaimHistoryMap mapper = new getclaimToClaimHistoryMap();
            // Index 0 and 1 of a count of 2 on the same mapper and history. Each call appends one
            // status and one record, so both lists keep call order.
            mapper.mapGetClaimtoClaimHisres(ClaimBody("CLM1002"), 0, 2, ref res, null);
            mapper.mapGetClaimtoClaimHisres(ClaimBody("CLM2001"), 1, 2, ref res, null);

            Assert.Equal(new[] { "200", "200" }, res.ResponseObj.Select(r => r.Code));
            Assert.Equal(new[] { "CLM1002", "CLM2001" }, res.Response.Select(r => r.Claim_Number));
        }
    }
}
