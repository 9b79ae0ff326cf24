/*
 * Pairs an API resource with its timestamp; XmlService builds these from files' last-write times.
 */
using System;

namespace FeedFromV1.Models;

public class QueueElement
{

    public System.DateTime timestamp { get; set; }
    public IMESFResource Resource { get; set; }

    public QueueElement(DateTime timestamp, IMESFResource resource)
    {
        this.timestamp = timestamp;
        this.Resource = resource;
    }
}
