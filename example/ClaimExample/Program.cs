// The library's example. Usage: ClaimExample.exe <service base URL> history <partyCode>
//                                              | claim <claimNumber>...
//                                              | search name=value...
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using DorriRix;
using Newtonsoft.Json;
using PELLARO_GetClaimToClaimHIsResLib;

namespace ClaimExample
{
    class Program
    {
        /// <summary>
        /// One serializer builds every request body and reads every reply in all three commands.
        /// </summary>
        static readonly JavaScriptSerializer serializer = new JavaScriptSerializer();

        static int Main(string[] args)
        {
            string baseUrl = args[0].TrimEnd('/') + "/";
            string reply = "";
            switch (args[1])
            {
                case "history":
                    SearchPartyClaimListReq listRequest = new SearchPartyClaimListReq { partyCode = args[2] };
                    if (!new SearchClaimListAPIRequest().callsearchclaimlistApi(baseUrl + "party/claimlist", serializer.Serialize(listRequest), ref reply))
                        return Fail(reply);
                    // The reply has the form status, underscore, body. For "200_{...}" the
                    // underscore is at index 3 and the body starts at 4; with no underscore
                    // IndexOf gives -1, so the whole text is read.
                    searchPartyClaimListRes list = serializer.Deserialize<searchPartyClaimListRes>(reply.Substring(reply.IndexOf('_') + 1));
                    return PrintHistory(baseUrl, list.fetchEntityList.Select(e => e.entityNumber).ToList(), args[2]);
                case "claim":
                    // Claim numbers come straight from the arguments, and no party code is passed,
                    // so the mapper takes the client code from each claim.
                    return PrintHistory(baseUrl, args.Skip(2).ToList(), null);
                case "search":
                    // Each argument is split at its first '=' only, so "remarks=a=b" gives the
                    // name "remarks" and the value "a=b".
                    Dictionary<string, object> pairs = args.Skip(2).Select(a => a.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => (object)p[1]);
                    // ConvertToType sets each SearchClaimReq property whose name matches a
                    // dictionary key.
                    SearchClaimReq searchRequest = serializer.ConvertToType<SearchClaimReq>(pairs);
                    if (!new SearchClaimAPIRequest().callsearchclaimApi(baseUrl + "claim/search", serializer.Serialize(searchRequest), ref reply))
                        return Fail(reply);
                    int split = reply.IndexOf('_');
                    Console.WriteLine("HTTP " + reply.Substring(0, split));
                    foreach (SearchEntityDetail detail in serializer.Deserialize<SearchClaimRes>(reply.Substring(split + 1)).searchEntityDetail)
                        Console.WriteLine(string.Join(" ", detail.policyNumber, detail.statusCode, detail.productCode, detail.inceptionDate, detail.expiryDate,
                            string.Join(",", detail.searchResult.Select(r => r.name + "=" + r.value))));
                    return 0;
            }
            return Fail("Unknown command " + args[1]);
        }

        /// <summary>
        /// Each claim is fetched in turn and mapped into one shared history, with its index and the
        /// total count. The first failed call ends the run with exit code 1, and nothing of the
        /// partial history is printed.
        /// </summary>
        static int PrintHistory(string baseUrl, List<string> claimNumbers, string partyCode)
        {
            ClaimHistoryRes history = new ClaimHistoryRes();
            getclaimToClaimHistoryMap mapper = new getclaimToClaimHistoryMap();
            for (int i = 0; i < claimNumbers.Count; i++)
            {
                string body = "";
                // Escaping keeps a claim number as one path segment: "A/1" becomes "A%2F1".
                if (!new getClaimAPIRequest().callgetApi(baseUrl + "claim/" + Uri.EscapeDataString(claimNumbers[i]), ref body))
                    return Fail(body);
                mapper.mapGetClaimtoClaimHisres(body, i, claimNumbers.Count, ref history, partyCode);
            }
            Console.WriteLine(JsonConvert.SerializeObject(history, Formatting.Indented));
            return 0;
        }

        /// <summary>
        /// Writes the message to standard error and gives 1, which Main returns as the exit code.
        /// </summary>
        static int Fail(string message)
        {
            Console.Error.WriteLine(message);
            return 1;
        }
    }
}
