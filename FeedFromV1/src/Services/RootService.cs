using System.Text;
using Microsoft.AspNetCore.WebUtilities;
using Serilog;
using Newtonsoft.Json;

namespace FeedFromV1.Services;

/// <summary>
/// Provides methods for changing root status, creating heat events and forwarding XML messages.
/// This class interacts with an HTTP client to send requests to the upstream service and handle responses.
/// </summary>
public class RootService
{
    private HttpClient Client { get; }

    /// <summary>
    /// RootService constructor
    /// </summary>
    public RootService(IHttpClientFactory httpClientFactory)
    {
        // The relative paths used below resolve against the base address configured for this named
        // client.
        Client = httpClientFactory.CreateClient("SYTENEX-REF-API");
    }
    
    /// <summary>
    /// Changes the status of a root
    /// </summary>
    public async Task<APIResponse> ChangeRootStatus(Dictionary<string, dynamic> model)
    {
        Dictionary<string, string> body = new Dictionary<string, string>();
        // Each value is bound at runtime from the dynamic entry, so a missing key throws
        // KeyNotFoundException and a non-string value fails the conversion to string.
        body.Add("timestamp", model["Timestamp"]);
        body.Add("heatName", model["Heat"]);
        body.Add("rootName", model["Root"]);
        body.Add("locationName", model["Location"]);
        body.Add("stateName", model["State"]);
        // Both "comments" and "stateComments" carry the StateComments value.
        body.Add("comments", model["StateComments"]);
        body.Add("needsAttention", model["NeedsAttention"]);
        body.Add("supervisorInstructions", model["SupervisorInstructions"]);
        body.Add("stateComments", model["StateComments"]);
        body.Add("operatorComments", model["OperatorComments"]);
        body.Add("attentionComments", model["AttentionComments"]);
        body.Add("LadleOpenTime", model["LadleOpenTime"]);
        body.Add("LadleCloseTime", model["LadleCloseTime"]);
        body.Add("FreeOpen", model["FreeOpen"]);
        
        // The body is an empty form and every field travels in the query string built below.
        HttpContent? content = new FormUrlEncodedContent([]);
        content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
        
        // Values are URL-encoded into the query, so a timestamp such as "2024-01-01 10:00" is sent
        // as "2024-01-01%2010%3A00".
        var requestUrl = QueryHelpers.AddQueryString("/Ladle/status", body);
        var response = await Client.PatchAsync(requestUrl, content);
        
        await using var responseStream = await response.Content.ReadAsStreamAsync();
        // Deserializing to object yields a JsonElement whose ToString returns the response text.
        // An empty or non-JSON body leaves data null; the status is still returned. A JSON null
        // body becomes "NULL".
        object? data = null;
        try
        {
            data = await System.Text.Json.JsonSerializer.DeserializeAsync<object>(responseStream)
                          ?? "NULL";
        }
        catch (System.Text.Json.JsonException)
        {
        }
        
        APIResponse apiResponse = new APIResponse();
        apiResponse.Success = response.IsSuccessStatusCode;
        apiResponse.StatusCode = ((int)response.StatusCode);
        if (data != null) apiResponse.Data = data.ToString();
        return apiResponse;
    }

    /// <summary>
    /// Creates a heat event
    /// </summary>
    public async Task<APIResponse> CreateHeatEvent(Dictionary<string, dynamic> model)
    {
        Dictionary<string, string> body = new Dictionary<string, string>();
        // heatId is always sent as "0".
        body.Add("heatId", "0");
        body.Add("eafName", model["Root"]);
        body.Add("heatName", model["Heat"]);
        body.Add("timeStamp", model["Timestamp"]);
        
        HttpContent? content = new FormUrlEncodedContent([]);
        content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
        
        var requestUrl = QueryHelpers.AddQueryString("/Heat/eaf-start", body);
        var response = await Client.PatchAsync(requestUrl, content);
        
        await using var responseStream = await response.Content.ReadAsStreamAsync();
        // Unlike ChangeRootStatus, a JSON null body is left null here and mapped to an empty
        // string below.
        object? data = null;
        try
        {
            data = (await System.Text.Json.JsonSerializer.DeserializeAsync<object>(responseStream));
        }
        catch (System.Text.Json.JsonException)
        {
            // An empty or non-JSON body leaves data null; the status is still returned.
        }
        
        APIResponse apiResponse = new APIResponse();
        apiResponse.Success = response.IsSuccessStatusCode;
        apiResponse.StatusCode = ((int)response.StatusCode);
        apiResponse.Data = data?.ToString() ?? "";
        return apiResponse;
    }

    /// <summary>
    /// Sends XML content in JSON format to an external service via HTTP POST.
    /// </summary>
    /// <param name="xmlContent">The XML content to be sent to the external service as part of the request payload.</param>
    /// <returns>A task representing the asynchronous operation, containing an APIResponse object with the success status,
    /// HTTP status code, and response data from the external service.</returns>
    public async Task<APIResponse> SendXML(string xmlContent)
    {
        // Serializing the XML as a JSON string value escapes its quotes and control characters, so
        // the markup arrives unchanged inside "message".
        string jsonPayload = JsonConvert.SerializeObject(new Dictionary<string, string>
        {
            { "message", xmlContent }
        });

        HttpContent? content = new StringContent(jsonPayload, Encoding.UTF8, "application/json");
    
        var response = await Client.PostAsync("/broker/message", content);
    
        await using var responseStream = await response.Content.ReadAsStreamAsync();
        object? data = null;
        try
        {
            data = await System.Text.Json.JsonSerializer.DeserializeAsync<object>(responseStream);
        }
        catch (System.Text.Json.JsonException)
        {
            // An empty or non-JSON body leaves data null; the status is still returned.
        }
        
        APIResponse apiResponse = new APIResponse();
        apiResponse.Success = response.IsSuccessStatusCode;
        // The status code is recorded whether or not the call succeeded, so callers can tell
        // failures apart.
        apiResponse.StatusCode = ((int)response.StatusCode);
        apiResponse.Data = data?.ToString() ?? "";
        return apiResponse;
    }
}
