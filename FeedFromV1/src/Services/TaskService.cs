/*
 * Sends task-group and task data to an HTTP API through a named client and wraps each reply in an
 * APIResponse. CreateTGIs posts task-group fields as JSON and, when the reply reports success,
 * stores the returned id under the message's LogId in a per-instance map. PerformTask looks that
 * id up by TaskGroupLogId to build its query string, so a successful CreateTGIs for the same log
 * must come first on the same instance. Both methods parse the reply body when it is JSON and
 * return the HTTP status either way.
 */
using System.Text;
using System.Text.Json;
using FeedFromV1.Services;
using Microsoft.AspNetCore.WebUtilities;
using Newtonsoft.Json;

namespace FeedFromV1.Services;

public class TaskService
{
    private HttpClient _httpClient;
    /// <summary>
    /// Maps a LogId to the id taken from a successful CreateTGIs reply; the first id stored for a
    /// LogId is kept and later ones are ignored.
    /// </summary>
    private Dictionary<string, string> logsTgis;

    public TaskService(IHttpClientFactory clientFactory)
    {
        _httpClient = clientFactory.CreateClient("SYTENEX-REF-API");
        logsTgis = new Dictionary<string, string>();
    }

    public async Task<APIResponse> CreateTGIs(Dictionary<string, dynamic> message)
    {
        Dictionary<string, string> jsonData = new Dictionary<string, string>();
        // Each key read here must be present in message or the indexer throws, and its value must
        // be a string at runtime for this dynamic Add to bind.
        jsonData.Add("timestamp", message["Timestamp"]);
        jsonData.Add("taskGroup", message["TaskGroup"]);
        jsonData.Add("rootName", message["Root"]);
        jsonData.Add("heatName", message["HeatName"]);
        jsonData.Add("description", message["Description"]);
        jsonData.Add("sourceEventId", message["SourceEventId"]);
        //POST
        string jsonString = JsonConvert.SerializeObject(jsonData);
        var content = new StringContent(jsonString, Encoding.UTF8, "application/json");
        var response = await _httpClient.PostAsync("/task-group-instance/by-names", content);
        var responseStream = await response.Content.ReadAsStreamAsync();
        try
        {
            Dictionary<string, object>? data = null;
            try
            {
                data = await System.Text.Json.JsonSerializer.DeserializeAsync<Dictionary<string, object>>(responseStream);
            }
            catch (System.Text.Json.JsonException)
            {
                // An empty or non-JSON body leaves data null; the status is still returned.
            }
            if (data != null)
            {
                // A JSON true, or the string "True", prints as "True" here. A reply without a
                // success member throws KeyNotFoundException.
                if (data["success"] != null && data["success"].ToString() == "True")
                {
                    var logId = message["LogId"];
                    // The result member holds an object whose own result member is the id. For
                    // example, {"success":true,"result":{"result":"42"}} stores "42" under the
                    // LogId.
                    var result = data["result"].ToString();
                    var deserializedObject = JsonConvert.DeserializeObject<Dictionary<string, string>>(result);
                    var tgiId = deserializedObject["result"];
                    if (!logsTgis.ContainsKey(logId))
                    {
                        logsTgis.Add(logId, tgiId);
                    }
                }
            }
            var apiResponse = new APIResponse();
            // Success follows the HTTP status only, not the body's success flag.
            apiResponse.Success = response.IsSuccessStatusCode;
            apiResponse.StatusCode = (int)response.StatusCode;
            if (data != null)
            {
                apiResponse.Data = Helpers.DumpDictionary(data);
            }
            return apiResponse;
        }
        finally
        {
            if (responseStream != null)
            {
                responseStream.Dispose();
            }
        }
    }

    public async Task<APIResponse> PerformTask(Dictionary<string, dynamic> message)
    {
        //PATCH
        Dictionary<string, string> jsonData = new Dictionary<string, string>();
        jsonData.Add("PerformTime", message["StartTime"]);
        jsonData.Add("Comments", message["Comments"]);
        jsonData.Add("OperatorsNames", message["PerformedBy"]);
        jsonData.Add("PartName", message["Name"]);

        var content = new FormUrlEncodedContent(jsonData);
        content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");


        // ComponentType names the component unless it is null or empty; then TaskName is used.
        string? name = string.IsNullOrEmpty(message["ComponentType"]) ? message["TaskName"] : message["ComponentType"];

        // The form body was already encoded from the earlier map, so reusing the variable for
        // query parameters leaves that body unchanged.
        jsonData = new Dictionary<string, string>();
        // Throws KeyNotFoundException if no successful CreateTGIs stored this TaskGroupLogId.
        jsonData.Add("tgiId", logsTgis[message["TaskGroupLogId"]]);
        jsonData.Add("componentTypeName", name);

        // Both values are URL-encoded and appended. For example, tgiId 42 and name "Pump A" give
        // /Task/by-names?tgiId=42&componentTypeName=Pump%20A.
        var task_url = QueryHelpers.AddQueryString("/Task/by-names", jsonData);

        var response = await _httpClient.PatchAsync(task_url, content);

        var responseStream = await response.Content.ReadAsStreamAsync();
        try
        {
            Object? data = null;
            try
            {
                data = await System.Text.Json.JsonSerializer.DeserializeAsync<Object>(responseStream);
            }
            catch (System.Text.Json.JsonException)
            {
                // An empty or non-JSON body leaves data null; the status is still returned.
            }
            var apiResponse = new APIResponse();
            apiResponse.Success = response.IsSuccessStatusCode;
            apiResponse.StatusCode = (int)response.StatusCode;
            if (data != null)
            {
                // The parsed value is a JsonElement, so an object or array reply comes back as its
                // raw JSON text.
                apiResponse.Data = data.ToString();
            }
            return apiResponse;
        }
        finally
        {
            if (responseStream != null)
            {
                responseStream.Dispose();
            }
        }
    }
}
