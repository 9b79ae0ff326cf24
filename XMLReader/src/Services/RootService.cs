/*
 * Sends plant and broker updates to a remote HTTP API and wraps each reply in an APIResponse
 * holding the success flag, the numeric status and the body as text. Every call goes through one
 * named HttpClient with relative paths. The two PATCH calls put all their data in the query string
 * and send an empty form body. The two POST calls send JSON built with Newtonsoft. Transport
 * failures from the client are not caught and reach the caller.
 */
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using XMLReader.Models;
using Microsoft.AspNetCore.WebUtilities;

namespace XMLReader.Services
{
    public class RootService
    {
        /// <summary>
        /// Relative paths such as "/Ladle/status" only resolve if this named client has a base
        /// address set.
        /// </summary>
        private HttpClient Client { get; }

        public RootService(IHttpClientFactory httpClientFactory)
        {
            Client = httpClientFactory.CreateClient("SYTENEX-REF-API");
        }

        public async Task<APIResponse> ChangeRootStatus(Dictionary<string, dynamic> model)
        {
            // Each value comes from a dynamic lookup, so a missing key throws
            // KeyNotFoundException, and a value that isn't a string fails at runtime when it is
            // added to this string dictionary. StateComments is sent twice, as "comments" and as
            // "stateComments".
            var queryParams = new Dictionary<string, string>
            {
                { "timestamp", model["Timestamp"] },
                { "heatName", model["Heat"] },
                { "rootName", model["Root"] },
                { "locationName", model["Location"] },
                { "stateName", model["State"] },
                { "comments", model["StateComments"] },
                { "needsAttention", model["NeedsAttention"] },
                { "supervisorInstructions", model["SupervisorInstructions"] },
                { "stateComments", model["StateComments"] },
                { "operatorComments", model["OperatorComments"] },
                { "attentionComments", model["AttentionComments"] },
                { "LadleOpenTime", model["LadleOpenTime"] },
                { "LadleCloseTime", model["LadleCloseTime"] },
                { "FreeOpen", model["FreeOpen"] }
            };

            // The body is empty; the server reads everything from the query string.
            var httpContent = new FormUrlEncodedContent(new Dictionary<string, string>());
            httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
            // AddQueryString URL-encodes keys and values and appends them in the dictionary's
            // order.
            string requestUrl = QueryHelpers.AddQueryString("/Ladle/status", queryParams);

            var response = await Client.PatchAsync(requestUrl, httpContent);
            using var responseStream = await response.Content.ReadAsStreamAsync();
            // The body is parsed as JSON even on error statuses; an empty or non-JSON body leaves
            // the data null and the status is still returned. A parsed value is a JsonElement, and
            // its ToString gives the JSON text.
            object data = null;
            try
            {
                // A body that is the JSON literal null deserializes to null, which becomes the
                // string "NULL". So a body of null gives Data "NULL" here, while CreateHeatEvent
                // and SendXML give "" for the same body.
                data = await JsonSerializer.DeserializeAsync<Object>(responseStream) ?? "NULL";
            }
            catch (JsonException)
            {
            }
            var returnObject = new APIResponse
            {
                Success = response.IsSuccessStatusCode,
                StatusCode = (int)response.StatusCode,
            };
            // If data is null, Data is left as APIResponse sets it.
            if (data != null)
            {
                returnObject.Data = data.ToString();
            }
            return returnObject;
        }

        public async Task<APIResponse> CreateHeatEvent(Dictionary<string, dynamic> model)
        {
            // heatId is always sent as "0", and the Root entry is sent as eafName.
            var queryParams = new Dictionary<string, string>
            {
                { "heatId", "0" },
                { "eafName", model["Root"] },
                { "heatName", model["Heat"] },
                { "timeStamp", model["Timestamp"] }
            };

            var httpContent = new FormUrlEncodedContent(new Dictionary<string, string>());
            httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
            string requestUrl = QueryHelpers.AddQueryString("/Heat/eaf-start", queryParams);

            var response = await Client.PatchAsync(requestUrl, httpContent);
            using var responseStream = await response.Content.ReadAsStreamAsync();
            object data = null;
            try
            {
                data = await JsonSerializer.DeserializeAsync<Object>(responseStream);
            }
            catch (JsonException)
            {
                // An empty or non-JSON body leaves data null; the status is still returned.
            }
            return new APIResponse
            {
                Success = response.IsSuccessStatusCode,
                StatusCode = (int)response.StatusCode,
                Data = data?.ToString() ?? "",
            };
        }

        public async Task<APIResponse> SendSourceStatus(string sourceId, string sourceName, bool isReadable, string lastError, int loopSeconds)
        {
            // The anonymous type's property names come from the parameter names, so the JSON keys
            // are sourceId, sourceName, isReadable, lastError and loopSeconds. With Newtonsoft's
            // default settings, a null lastError is written as null rather than left out.
            var payload = new
            {
                sourceId,
                sourceName,
                isReadable,
                lastError,
                loopSeconds,
            };

            var json = Newtonsoft.Json.JsonConvert.SerializeObject(payload);
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            var response = await Client.PostAsync("/broker/source-status", content);

            // Unlike the other calls, the body is returned as raw text without any JSON parsing.
            return new APIResponse
            {
                Success = response.IsSuccessStatusCode,
                StatusCode = (int)response.StatusCode,
                Data = await response.Content.ReadAsStringAsync()
            };
        }

        public async Task<APIResponse> SendXML(string xmlContent, string sourceId)
        {
            // The XML is sent as a JSON string value under "message", so the serializer escapes
            // its quotes and line breaks.
            var payload = new Dictionary<string, string>
            {
                { "message", xmlContent },
                { "sourceId", sourceId }
            };

            var json = Newtonsoft.Json.JsonConvert.SerializeObject(payload);
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            var response = await Client.PostAsync("/broker/message", content);

            using var responseStream = await response.Content.ReadAsStreamAsync();
            object data = null;
            try
            {
                data = await JsonSerializer.DeserializeAsync<Object>(responseStream);
            }
            catch (JsonException)
            {
                // An empty or non-JSON body leaves data null; the status is still returned.
            }

            return new APIResponse
            {
                Success = response.IsSuccessStatusCode,
                StatusCode = (int)response.StatusCode,
                Data = data?.ToString() ?? ""
            };
        }
    }

}
