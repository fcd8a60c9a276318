using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Web.Script.Serialization;
using ClaimService;
using DorriRix;
using Xunit;

namespace DorriRix.Tests
{
    // Runs the library's HTTP calls against the claims-service stand-in on a free loopback port.
    public class ApiRequestTests : IDisposable
    {
        static readonly JavaScriptSerializer serializer = new JavaScriptSerializer();
        /// <summary>
        /// The field initializer runs before the constructor body, so the port is chosen before the
        /// service is created with this URL.
        /// </summary>
        readonly string baseUrl = "http://127.0.0.1:" + FreePort() + "/";
        readonly ClaimServiceStub service;

        public ApiRequestTests()
        {
            service = new ClaimServiceStub(baseUrl, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "claims.json"));
            service.Start();
        }

        public void Dispose()
        {
            service.Stop();
        }

        /// <summary>
        /// Binding to port 0 lets the system pick a free loopback port. The probe is then stopped
        /// so that HttpListener can take the port.
        /// </summary>
        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// For the reply "200_{...}" and status "200" this checks the prefix "200_" and returns
        /// "{...}". Any other prefix fails the test.
        /// </summary>
        static string Body(string reply, string status)
        {
            Assert.StartsWith(status + "_", reply);
            return reply.Substring(status.Length + 1);
        }

        [Fact]
        public void GetClaimReturnsTheStoredClaim()
        {
            string text = "";
            Assert.True(new getClaimAPIRequest().callgetApi(baseUrl + "claim/CLM1001", ref text));
            Assert.Equal(MapperTests.ClaimBody("CLM1001"), text);
        }

        [Fact]
        public void SearchByPolicyNumberReturnsOnlyItsClaims()
        {
            string text = "";
            string request = serializer.Serialize(new SearchClaimReq { policyNumber = "POL-500" });
            // Each call has to release its connection, or the third waits for a free one until it times out.
            for (int call = 0; call < 3; call++)
                Assert.True(new SearchClaimAPIRequest().callsearchclaimApi(baseUrl + "claim/search", request, ref text));

            SearchClaimRes res = serializer.Deserialize<SearchClaimRes>(Body(text, "200"));
            Assert.Equal(new[] { "CLM1001", "CLM1002" }, res.searchEntityDetail.Select(d => d.searchResult.Single().value));
            Assert.All(res.searchEntityDetail, d => Assert.Equal("POL-500", d.policyNumber));
        }

        [Fact]
        public void PartyClaimListReturnsEveryClaimOfTheParty()
        {
            string text = "";
            string request = serializer.Serialize(new SearchPartyClaimListReq { partyCode = "P1001" });
            // Repeats the call three times, as in the search test, so that a connection that is
            // not released shows up as a timeout.
            for (int call = 0; call < 3; call++)
                Assert.True(new SearchClaimListAPIRequest().callsearchclaimlistApi(baseUrl + "party/claimlist", request, ref text));

            searchPartyClaimListRes res = serializer.Deserialize<searchPartyClaimListRes>(Body(text, "200"));
            Assert.Equal("200", res.responseCode);
            Assert.Equal(new[] { "CLM1001", "CLM1002" }, res.fetchEntityList.Select(e => e.entityNumber));
        }

        [Fact]
        public void FailedCallsReturnFalseWithTheExceptionMessage()
        {
            string text = "";
            Assert.False(new SearchClaimAPIRequest().callsearchclaimApi(baseUrl + "unknown", "{}", ref text));
            Assert.Contains("404", text);

            // After Stop the listener is closed, so the request cannot connect, and the call must
            // still return false with a message.
            service.Stop();
            text = "";
            Assert.False(new getClaimAPIRequest().callgetApi(baseUrl + "claim/CLM1001", ref text));
            Assert.NotEqual("", text);
        }
    }
}
