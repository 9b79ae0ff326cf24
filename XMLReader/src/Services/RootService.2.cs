/*
 * Sends plant events to a named HTTP API and wraps each reply in an APIResponse. ChangeRootStatus
 * and CreateHeatEvent copy entries from a string-keyed dictionary into query parameters and PATCH
 * them with an empty form body. SendSourceStatus and SendXML serialize their arguments into JSON
 * and POST them to broker endpoints. Every method records the success flag and numeric status, but
 * body handling differs: three try to parse the reply as JSON and keep its text, while
 * SendSourceStatus keeps the raw text.
 */
using Microsoft.AspNetCore.WebUtilities;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using System.Text.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using XMLReader.Models;

namespace XMLReader.Services
{
    public class RootService
    {
        /// <summary>
        /// Created once in the constructor and reused by every request method.
        /// </summary>
        private HttpClient Client { get; }

        public RootService(IHttpClientFactory httpClientFactory)
        {
            // Base address and handlers come from the "SYTENEX-REF-API" named client registration; the
            // relative paths below depend on it.
            Client = httpClientFactory.CreateClient("SYTENEX-REF-API");
        }

        /// <summary>
        /// The model must hold every key read below, or a KeyNotFoundException is thrown before any
        /// request is sent. Because the values are dynamic, each Add is bound at runtime, so any
        /// value that is not a string at runtime fails there.
        /// </summary>
        public async Task<APIResponse> ChangeRootStatus(Dictionary<string, dynamic> model)
        {
            var queryParams = new Dictionary<string, string>();
            queryParams.Add("timestamp", model["Timestamp"]);
            queryParams.Add("heatName", model["Heat"]);
            queryParams.Add("rootName", model["Root"]);
            queryParams.Add("locationName", model["Location"]);
            queryParams.Add("stateName", model["State"]);
            // StateComments is sent twice, under "comments" here and under "stateComments" below.
            queryParams.Add("comments", model["StateComments"]);
            queryParams.Add("needsAttention", model["NeedsAttention"]);
            queryParams.Add("supervisorInstructions", model["SupervisorInstructions"]);
            queryParams.Add("stateComments", model["StateComments"]);
            queryParams.Add("operatorComments", model["OperatorComments"]);
            queryParams.Add("attentionComments", model["AttentionComments"]);

            // These three parameter names are sent exactly as written, with a leading capital.
            queryParams.Add("LadleOpenTime", model["LadleOpenTime"]);
            queryParams.Add("LadleCloseTime", model["LadleCloseTime"]);
            queryParams.Add("FreeOpen", model["FreeOpen"]);

            // The body is empty and all data travels in the query string, for example
            // /Ladle/status?timestamp=...&heatName=..., with values URL-encoded by AddQueryString.
            var data = new FormUrlEncodedContent(new Dictionary<string, string>());

            data.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");

            var methodUrl = QueryHelpers.AddQueryString("/Ladle/status", queryParams);
            HttpResponseMessage response = await Client.PatchAsync(methodUrl, data);

            using var responseStream = await response.Content.ReadAsStreamAsync();
            // An empty or non-JSON body leaves the data null; the status is still returned.
            dynamic finalResponseData = null;
            try
            {
                // A body holding the JSON literal null deserializes to null, so Data becomes the
                // string "NULL". Any other JSON yields an element whose ToString gives its text.
                finalResponseData = await System.Text.Json.JsonSerializer.DeserializeAsync<dynamic>(responseStream) ?? "NULL";
            }
            catch (System.Text.Json.JsonException)
            {
            }

            var apir = new APIResponse();
            apir.Success = response.IsSuccessStatusCode;
            apir.StatusCode = (int)response.StatusCode;
            // When parsing failed, Data keeps the default from APIResponse, unlike the other
            // methods, which set an empty string.
            if (finalResponseData != null)
            {
                apir.Data = finalResponseData.ToString();
            }

            return apir;
        }

        public async Task<APIResponse> CreateHeatEvent(Dictionary<string, dynamic> model)
        {
            var queryParams = new Dictionary<string, string>();
            // heatId is always sent as "0", and eafName takes the model's Root value.
            queryParams.Add("heatId", "0");
            queryParams.Add("eafName", model["Root"]);
            queryParams.Add("heatName", model["Heat"]);
            queryParams.Add("timeStamp", model["Timestamp"]);

            var data = new FormUrlEncodedContent(new Dictionary<string, string>());

            data.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");

            var methodUrl = QueryHelpers.AddQueryString("/Heat/eaf-start", queryParams);
            HttpResponseMessage response = await Client.PatchAsync(methodUrl, data);

            using var responseStream = await response.Content.ReadAsStreamAsync();
            dynamic finalResponseData = null;
            try
            {
                finalResponseData = await System.Text.Json.JsonSerializer.DeserializeAsync<dynamic>(responseStream);
            }
            catch (System.Text.Json.JsonException)
            {
                // An empty or non-JSON body leaves the data null; the status is still returned.
            }

            var apir = new APIResponse();
            apir.Success = response.IsSuccessStatusCode;
            apir.StatusCode = (int)response.StatusCode;
            apir.Data = finalResponseData != null ? finalResponseData.ToString() : "";
            return apir;
        }

        public async Task<APIResponse> SendSourceStatus(
        string sourceId,
        string sourceName,
        bool isReadable,
        string lastError,
        int loopSeconds)
        {
            // With default settings, Newtonsoft keeps the declared property names, giving a body
            // such as
            // {"SourceId":"a","SourceName":"b","IsReadable":true,"LastError":null,"LoopSeconds":30}.
            string json = JsonConvert.SerializeObject(new
            {
                SourceId = sourceId,
                SourceName = sourceName,
                IsReadable = isReadable,
                LastError = lastError,
                LoopSeconds = loopSeconds
            });

            HttpContent c = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await Client.PostAsync("/broker/source-status", c);

            var apir = new APIResponse();
            apir.Success = response.IsSuccessStatusCode;
            apir.StatusCode = (int)response.StatusCode;
            // The reply is stored as-is without any JSON parsing, so an empty body gives an empty
            // string.
            apir.Data = await response.Content.ReadAsStringAsync();
            return apir;
        }


        public async Task<APIResponse> SendXML(string xmlContent, string sourceId)
        {
            // The XML becomes a JSON string value, so the serializer escapes its quotes and
            // backslashes. The property names are lower-case here, unlike in SendSourceStatus.
            string json = JsonConvert.SerializeObject(new
            {
                message = xmlContent,
                sourceId = sourceId
            });

            HttpContent c = new StringContent(json, Encoding.UTF8, "application/json");      

            var response = await Client.PostAsync("/broker/message", c);


            using var responseStream = await response.Content.ReadAsStreamAsync();
            dynamic finalResponseData = null;
            try
            {
                finalResponseData = await System.Text.Json.JsonSerializer.DeserializeAsync<dynamic>(responseStream);
            }
            catch (System.Text.Json.JsonException)
            {
                // An empty or non-JSON body leaves the data null; the status is still returned.
            }

            var apir = new APIResponse();
            apir.Success = response.IsSuccessStatusCode;
            apir.StatusCode = (int)response.StatusCode;
            // An empty or unparseable reply gives an empty string rather than null.
            apir.Data = finalResponseData != null ? finalResponseData.ToString() : "";
            return apir;
        }
    }
}
