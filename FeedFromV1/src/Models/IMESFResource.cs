/*
 * Contract for timestamped items that each send one API request.
 */
using System;
using System.Threading.Tasks;

namespace FeedFromV1.Models
{
    public interface IMESFResource
    {
        DateTime GetTimestampUtc();

        Task<APIResponse> SendRequest();
    }
}
