// A namespace FeedFromLogsService imports but never takes a type from.
namespace FeedFromV1.Models.Root { }
