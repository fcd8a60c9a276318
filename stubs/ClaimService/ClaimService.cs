// Stands in for the claims service, an outside server that can't be had here. It serves the claims
// of a JSON data file (a list of get-claim bodies) on HttpListener, through the library's own classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using DorriRix;

namespace ClaimService
{
    public class ClaimServiceStub
    {
        readonly JavaScriptSerializer serializer = new JavaScriptSerializer { MaxJsonLength = Int32.MaxValue };
        readonly HttpListener listener = new HttpListener();
        readonly List<getClaimRes> claims;
        readonly string basePath;

        public ClaimServiceStub(string prefix, string dataFile)
        {
            claims = serializer.Deserialize<List<getClaimRes>>(File.ReadAllText(dataFile));
            basePath = new Uri(prefix).AbsolutePath;
            listener.Prefixes.Add(prefix);
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // the listener was stopped
                }
                Handle(context);
            }
        }

        void Handle(HttpListenerContext context)
        {
            string route = context.Request.Url.AbsolutePath.Substring(basePath.Length);
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            int status = 200;
            object reply;
            try
            {
                if (context.Request.HttpMethod == "GET" && route.StartsWith("claim/"))
                    reply = GetClaim(Uri.UnescapeDataString(route.Substring("claim/".Length)));
                else if (context.Request.HttpMethod == "POST" && route == "claim/search")
                    reply = Search(serializer.Deserialize<SearchClaimReq>(body));
                else if (context.Request.HttpMethod == "POST" && route == "party/claimlist")
                    reply = ClaimList(serializer.Deserialize<SearchPartyClaimListReq>(body));
                else
                {
                    status = 404;
                    reply = new Response { responseCode = "404", responseMessage = "No route " + route };
                }
            }
            catch (Exception ex)
            {
                status = 400;
                reply = new Response { responseCode = "400", responseMessage = "Body is not a valid request: " + ex.Message };
            }
            byte[] bytes = Encoding.UTF8.GetBytes(serializer.Serialize(reply));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        getClaimRes GetClaim(string claimNumber)
        {
            getClaimRes claim = claims.FirstOrDefault(c => c.claimDetail.claimNumber == claimNumber);
            return claim ?? new getClaimRes { response = new Response { responseCode = "404", responseMessage = "Claim " + claimNumber + " not found" } };
        }

        SearchClaimRes Search(SearchClaimReq request)
        {
            List<SearchEntityDetail> found = claims
                .Select(c => c.claimDetail)
                .Where(d => Matches(request.claimNumber, d.claimNumber)
                    && Matches(request.policyNumber, d.pol_policy_number)
                    && Matches(request.claimStatus, d.status))
                .Select(d => new SearchEntityDetail
                {
                    policyNumber = d.pol_policy_number,
                    statusCode = d.status,
                    productCode = Attribute(d, "Product Name"),
                    inceptionDate = Attribute(d, "Policy Start Date"),
                    expiryDate = Attribute(d, "Policy Expiry Date"),
                    searchResult = new List<SearchResult> { new SearchResult { name = "claimNumber", value = d.claimNumber } }
                })
                .ToList();
            return new SearchClaimRes
            {
                searchEntityDetail = found,
                count = found.Count,
                resultCount = found.Count,
                response = new Response { responseCode = "200", responseMessage = "Success" }
            };
        }

        searchPartyClaimListRes ClaimList(SearchPartyClaimListReq request)
        {
            searchPartyClaimListRes res = new searchPartyClaimListRes
            {
                partyCode = request.partyCode,
                errors = new List<string>(),
                fetchEntityList = new List<FetchEntityList>()
            };
            if (string.IsNullOrEmpty(request.partyCode))
            {
                res.responseCode = "400";
                res.responseMessage = "Failure";
                res.errors.Add("partyCode is required");
                return res;
            }
            res.responseCode = "200";
            res.responseMessage = "Success";
            foreach (ClaimDetail d in claims.Select(c => c.claimDetail))
                foreach (Relations relation in d.relations.Where(r => r.role == "POLICY-HOL" && r.party.partyCode == request.partyCode))
                    res.fetchEntityList.Add(new FetchEntityList
                    {
                        entityNumber = d.claimNumber,
                        relatedStake = relation.role,
                        entityStatus = d.status,
                        productName = Attribute(d, "Product Name"),
                        commencementDate = Attribute(d, "Policy Start Date"),
                        expireDate = Attribute(d, "Policy Expiry Date"),
                        policyNo = d.pol_policy_number
                    });
            return res;
        }

        static bool Matches(string wanted, string value)
        {
            return string.IsNullOrEmpty(wanted) || wanted == value;
        }

        static string Attribute(ClaimDetail detail, string name)
        {
            return detail.claimdetailAttribute.Where(a => a.name == name).Select(a => a.value).LastOrDefault();
        }

        // Arguments: the listen prefix (for example http://127.0.0.1:5080/) and the data file.
        static void Main(string[] args)
        {
            new ClaimServiceStub(args[0], args[1]).Start();
            Console.WriteLine("Claims service stand-in listening on " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
