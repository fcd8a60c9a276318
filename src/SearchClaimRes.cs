/*
 * Data shapes for the claim and party search calls: request bodies, search results with name/value
 * detail lists, and a party claim list result. The getClaim response shapes sit in another file of
 * this namespace. Every property is a public get/set, so these classes can be filled by JSON
 * deserialization or serialized as request bodies.
 */
using DorriRix;
using System.Collections.Generic;

namespace DorriRix
{
    /// <summary>
    /// The lowercase name makes this a different type from Response. Here messages is an untyped
    /// object, not a string.
    /// </summary>
    public class response
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public object messages { get; set; }
    }

    public class SearchClaimRes
    {
        public List<SearchEntityDetail> searchEntityDetail { get; set; }
        /// <summary>
        /// Typed as Response from the getClaim shapes, so messages here binds as a string, not as
        /// an object.
        /// </summary>
        public Response response { get; set; }
        public int count { get; set; }
        /// <summary>
        /// The count is a typed integer, while resultCount is left as an untyped object.
        /// </summary>
        public object resultCount { get; set; }
    }

    public class SearchEntityDetail
    {
        public string policyNumber { get; set; }
        public string proposalNumber { get; set; }
        public string statusCode { get; set; }
        public string statusCodeDescription { get; set; }
        public string inceptionDate { get; set; }
        public string expiryDate { get; set; }
        public string productCode { get; set; }
        /// <summary>
        /// Extra result fields come as name/value pairs instead of named properties.
        /// </summary>
        public List<SearchResult> searchResult { get; set; }
    }

    public class SearchResult
    {
        public string name { get; set; }
        public string value { get; set; }
    }

    public class SearchPartyClaimListReq
    {
        public string partyCode { get; set; }
    }
    public class SearchClaimListReqMap
    {
        public bool mapsearchClaimList()
        {
            return (true);
        }
    }
    public class advanceSearch
    {
        public string name { get; set; }
        public string value { get; set; }
    }

    /// <summary>
    /// All dates and codes are plain strings, so no format check happens on this side. Extra
    /// criteria go into advanceSearch as name/value pairs.
    /// </summary>
    public class SearchClaimReq
    {
        public List<advanceSearch> advanceSearch { get; set; }
        public string claimNumber { get; set; }
        public string claimReceivedFromDate { get; set; }
        public string claimReceivedToDate { get; set; }
        public string claimStatus { get; set; }
        public string policyNumber { get; set; }
        public string primaryDiagnosis { get; set; }
        public string product { get; set; }
        public string typeofClaim { get; set; }
    }
    /// <summary>
    /// Fields for one entity in a party's claim list, with both an entityNumber and a policyNo.
    /// </summary>
    public class FetchEntityList
    {
        public string entityNumber { get; set; }
        public string relatedStake { get; set; }
        public string entityStatus { get; set; }
        public string productName { get; set; }
        public string commencementDate { get; set; }
        public string expireDate { get; set; }
        
        public string policyNo { get; set; }
    }

    public class searchPartyClaimListRes
    {
        public string partyCode { get; set; }
        public string flag { get; set; }
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        /// <summary>
        /// Errors come as a list of plain strings, separate from the single response code and
        /// message.
        /// </summary>
        public List<string> errors { get; set; }
        public List<FetchEntityList> fetchEntityList { get; set; }
    }
}
